/*
 * When enabled, this builds a Spine skeleton data asset from an atlas, skeleton bytes and
 * textures, and assigns it to the SkeletonRenderer and SkeletonAnimation on the same object. If
 * checkCondition is a key in the player's animPrefsList, overrideImageName replaces imageName.
 * Modded atlas text, bytes and textures from ModdedCGUtils take precedence over bundle assets. The
 * bundle assets come from "<bundle>_config" for atlas and skeleton and "<bundle>_tex" for
 * textures. isSpawned and currentSpine stop the same skeleton being rebuilt; Refresh clears both.
 */
using UnityEngine;
using System.Collections.Generic;
using Spine.Unity;
using Spine.Unity.Modules;

[System.Serializable]
public class SpineAnimationMixData
{
	public string fromAnimation;
	public string toAnimation;
	public float mixDuration;
}
public class AssetBundleVariantSpineLoader : AssetBundleVariantBase
{
	[SerializeField]
	public string bundle;

	[SerializeField]
	private string imageName;

	[SerializeField]
	private Color color = Color.white;
	[SerializeField]
	private int textureCount = 1;

	[SerializeField]
	private string OverrideShaderName;

	[SerializeField]
	private string checkCondition;
	[SerializeField]
	private string overrideImageName;

	[SerializeField]
	private List<SpineAnimationMixData> mixData;
	/// <summary>
	/// Name of the image whose skeleton is currently built; an empty value lets any name rebuild.
	/// </summary>
	string currentSpine = "";

	void OnEnable()
	{
		string imageToWorkWith = imageName;
		if (!string.IsNullOrEmpty(checkCondition))
		{
			if (DataContainerBase<PlayerDataContainer>.Instance.animPrefsList.ContainsKey(checkCondition))
			{
				imageToWorkWith = overrideImageName;
				// Clearing isSpawned lets the override image replace an already built skeleton.
				if (isSpawned)
				{
					isSpawned = false;
				}
			}
		}
		// A rebuild needs both conditions: not spawned, and a different image name from the last
		// build.
		if (!isSpawned && currentSpine != imageToWorkWith)
		{
			int isText = 1;
			string atlasName = imageToWorkWith + ".atlas";
			string skelName = imageToWorkWith + ".skel";
			if (isText != 0)
			{
				atlasName += ".txt";
				skelName += ".bytes";
			}

			string customAtlas = "";
			// An empty result means no custom atlas, and the bundle atlas text is then used at the
			// build step.
			customAtlas = ModdedCGUtils.TryGetCustomAtlas(bundle, imageToWorkWith);

			byte[] customByte = null;
			customByte = ModdedCGUtils.TryGetCustomByte(bundle, imageToWorkWith);

			TextAsset atlasText = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<TextAsset>(bundle + "_config", imageToWorkWith + ".atlas");
			TextAsset skelText = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<TextAsset>(bundle + "_config", imageToWorkWith + ".skel");

			Texture[] textureArray = new Texture[textureCount];
			// Texture 0 uses the plain name and later ones append i+1, e.g. textureCount 3 with
			// "hero" gives "hero", "hero2", "hero3".
			for (int i = 0; i < textureCount; i++)
			{
				string actualTexName = imageToWorkWith;
				if (i >= 1)
				{
					actualTexName += (i + 1).ToString();
				}
				if (ModdedCGUtils.HasTex(bundle, actualTexName))
				{
					textureArray[i] = ModdedCGUtils.LoadTexture(bundle, actualTexName);
					textureArray[i].name = actualTexName;
					Debug.Log("Got texture " + textureArray[i].name);
				}
				else
				{
					textureArray[i] = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Texture>(bundle + "_tex", actualTexName);
				}
			}

			string shaderName = "Spine/Skeleton";
			// A blank or whitespace-only override keeps the default "Spine/Skeleton" shader.
			if (!string.IsNullOrEmpty(OverrideShaderName.Trim()))
			{
				shaderName = OverrideShaderName;
			}

			SkeletonDataAsset SDA = ManualSpineLoader.CreateSkeletonDataAsset(customAtlas != "" ? customAtlas : atlasText.text, customByte != null ? customByte : skelText.bytes, textureArray, shaderName, color, mixData);

			SkeletonRenderer TSR = GetComponent<SkeletonRenderer>();

			SkeletonAnimation SA = GetComponent<SkeletonAnimation>();

			// The new data must be assigned before ClearState and Initialize(true) so the
			// animation rebuilds from it.
			TSR.skeletonDataAsset = SDA;
			SA.ClearState();
			SA.Initialize(true);

			SlotBlendModes blend = GetComponent<SlotBlendModes>();
			if (blend != null)
			{
				// Slot blend modes are refreshed after initialization so they apply to the new
				// skeleton.
				blend.Refresh();
			}

			// Restarts the sequence's last animation on the rebuilt skeleton.
			if (GetComponent<AnimationSequence>())
			{
				GetComponent<AnimationSequence>().enabled = true;
				GetComponent<AnimationSequence>().PlayLastAnim();
			}
			currentSpine = imageToWorkWith;
			isSpawned = true;
		}
	}

	public override void Refresh()
	{
		isSpawned = false;
		currentSpine = "";
		OnEnable();
	}

	public override void RemoveSprite()
	{
		// isSpawned and currentSpine are left as they are, so a later enable with the same image
		// does not rebuild; Refresh does.
		GetComponent<SkeletonAnimation>().skeletonDataAsset = null;
		GetComponent<SkeletonAnimation>().ClearState();
		GetComponent<MeshRenderer>().materials = new Material[0];
	}
}
