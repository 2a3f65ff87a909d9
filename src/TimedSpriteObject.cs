/*
 * Picks a sprite name for the current time of day and shows it. It uses an attached variant loader
 * if there is one, or loads the sprite straight into targetImage; an empty name falls back to the
 * base's parameterless load.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimedSpriteObject : TimedLocationObject
{
	public string morningSpriteName;

	public string afternoonSpriteName;

	public string eveningSpriteName;

	/// <summary>
	/// Any read of the target name through this property gets the morning sprite.
	/// </summary>
	protected override string TargetSpriteName
	{
		get { return morningSpriteName; }
	}

	public override void LoadSprite(DayStatuses timeOfDay)
	{
		string targetSpriteName = "";

		switch (timeOfDay)
		{
			case DayStatuses.MORNING:
				targetSpriteName = morningSpriteName;
				break;
			case DayStatuses.AFTERNOON:
				targetSpriteName = afternoonSpriteName;
				break;
			case DayStatuses.EVENING:
				targetSpriteName = eveningSpriteName;
				break;
		}

		if (string.IsNullOrEmpty(targetSpriteName))
		{
			LoadSprite();
		}
		else
		{
			// Check if AssetBundle Sprite Variant Loader is attached
			AssetBundleVariantSpriteLoader assetBundleVariantLoader =
				GetComponent<AssetBundleVariantSpriteLoader>();

			// The loader path reads from SPRITE_ASSETS, the direct path from SPRITENV_ASSETS.
			if (assetBundleVariantLoader)
			{
				assetBundleVariantLoader.LoadSprite(
					AssetBundleConstants.SPRITE_ASSETS,
					targetSpriteName
				);
			}
			else
			{
				if (targetImage)
				{
					targetImage.sprite = BELRENEXSingletonBase<AssetService>.Instance.
					GetRegularAsset<Sprite>(
						AssetBundleConstants.SPRITENV_ASSETS,
						targetSpriteName,
						false,
						AssetUse.DEFAULT);
				}
			}
		}
	}
}
