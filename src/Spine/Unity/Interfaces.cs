/*
 * Defines interfaces that let components expose their skeleton data, skeleton, animation state or
 * renderer to each other. It also defines delegates called during bone updates and mesh
 * generation.
 */
using UnityEngine;

namespace Spine.Unity {
	public  interface IHasSkeletonDataAsset {
		SkeletonDataAsset SkeletonDataAsset { get; }
	}

	public  interface IHasSkeletonComponent {
		ISkeletonComponent SkeletonComponent { get; }
	}

	public  interface IAnimationStateComponent {
		AnimationState AnimationState { get; }
	}

	public  interface ISkeletonComponent {
		SkeletonDataAsset SkeletonDataAsset { get; }
		Skeleton Skeleton { get; }
	}

	public  interface IHasSkeletonRenderer {
		SkeletonRenderer SkeletonRenderer { get; }
	}

	/// <summary>
	/// The animated component is passed in, so one handler can serve several skeletons.
	/// </summary>
	public delegate void UpdateBonesDelegate (ISkeletonAnimation animated);

	public  interface ISkeletonAnimation {
		event UpdateBonesDelegate UpdateLocal;
		event UpdateBonesDelegate UpdateWorld;
		event UpdateBonesDelegate UpdateComplete;

		Skeleton Skeleton { get; }
	}

	/// <summary>
	/// The struct is passed by value, so handlers share the same arrays but cannot replace them for
	/// the caller.
	/// </summary>
	public struct MeshGeneratorBuffers {
		public int vertexCount;
		public Vector3[] vertexBuffer;
		public Vector2[] uvBuffer;
		public Color32[] colorBuffer;
		public MeshGenerator meshGenerator;
	}

	public delegate void MeshGeneratorDelegate (MeshGeneratorBuffers buffers);
}
