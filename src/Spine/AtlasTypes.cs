/*
 * Declares the texture loader contract, wrap modes and transform mode flags.
 */
using System;

namespace Spine {
	public interface TextureLoader {
		void Load (AtlasPage page, string path);
		void Unload (Object texture);
	}

	public enum TextureWrap {
		MirroredRepeat,
		ClampToEdge,
		Repeat,
	}

	[Flags]
	public enum TransformMode {
		Normal = 0,
		/// <summary>
		/// OnlyTranslation (7) sets bits 1, 2 and 4, and NoScaleOrReflection (6) sets bits 2 and 4.
		/// </summary>
		OnlyTranslation = 7, NoRotationOrReflection = 1, NoScale = 2, NoScaleOrReflection = 6
	}
}
