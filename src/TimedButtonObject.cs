/*
 * Swaps a button's sprites to match the morning, afternoon or evening setting. It goes through an
 * attached variant loader if there is one; otherwise it loads the sprites itself and writes them
 * to the button's Image and SpriteState. OnEnable applies the town controller's current time of
 * day, and TimedLocationObjectHolder.Init can apply another status later.
 */
using UnityEngine;
using UnityEngine.UI;

public class TimedButtonObject : TimedLocationObject
{
	[SerializeField]
	protected Button targetButton;

	public ButtonStatesString morningButtonStatesConfig;

	public ButtonStatesString afternoonButtonStatesConfig;

	public ButtonStatesString eveningButtonStatesConfig;

	public Button TargetButton
	{
		get { return targetButton; }
	}

	private void OnEnable()
	{
		// Falls back to MORNING when no town controller instance exists.
		DayStatuses currentTOD = DayStatuses.MORNING;

		if (BELRENEXSingletonBase<TownController>.Instance != null)
		{
			currentTOD = BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime.DayStatus;
		}

		LoadSprite(currentTOD);
	}

	public override void LoadSprite(DayStatuses timeOfDay)
	{
		ButtonStatesString selectedSetting = null;

		// Any other status leaves selectedSetting null, and the fallback branch then changes
		// nothing.
		switch (timeOfDay)
		{
			case DayStatuses.MORNING:
				selectedSetting = morningButtonStatesConfig;
				break;
			case DayStatuses.AFTERNOON:
				selectedSetting = afternoonButtonStatesConfig;
				break;
			case DayStatuses.EVENING:
				selectedSetting = eveningButtonStatesConfig;
				break;
		}

		// Check if AssetBundle Button Variant Loader is attached
		AssetBundleVariantButtonLoader assetBundleVariantLoader =
			GetComponent<AssetBundleVariantButtonLoader>();
		
		if (assetBundleVariantLoader && selectedSetting != null)
		{
			// The highlight name goes into two argument positions. This path reads from
			// SPRITE_ASSETS, while LoadSprites reads from SPRITENV_ASSETS.
			assetBundleVariantLoader.
				LoadButtonSprites(
					AssetBundleConstants.SPRITE_ASSETS,
					selectedSetting.normalSpriteName,
					selectedSetting.highlightSpriteName,
					selectedSetting.highlightSpriteName,
					selectedSetting.disableSpriteName
				);
		}
		else
		{
			if (selectedSetting != null)
			{
				selectedSetting.LoadSprites();
				SpriteState newSpriteState = selectedSetting.ToSpriteState();

				// A missing normal sprite keeps whatever image the button already shows instead of
				// blanking it.
				if (selectedSetting.NormalSprite != null)
				{
					(targetButton.targetGraphic as Image).sprite = selectedSetting.NormalSprite;
				}

				targetButton.spriteState = newSpriteState;
			}
		}
	}

	public override void RemoveImage()
	{
		base.RemoveImage();
		// Clears the button's own graphic after the base has run. The as-cast expects the target
		// graphic to be an Image.
		if (targetButton != null)
		{
			(targetButton.targetGraphic as Image).sprite = null;
		}
	}
}
