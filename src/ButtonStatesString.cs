/*
 * Holds the asset names for a button's normal, highlight and disabled looks, loads the matching
 * sprites from the asset service, and packs them into a Unity SpriteState. LoadSprites must run
 * first, or the getters and ToSpriteState return nothing.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class ButtonStatesString
{
	public string normalSpriteName;

	public string highlightSpriteName;

	public string disableSpriteName;

	/// <summary>
	/// These are private and not marked for serialization, so they stay null until LoadSprites
	/// fills them.
	/// </summary>
	private Sprite normalSprite;

	private Sprite highlightSprite;

	private Sprite disableSprite;

	public Sprite NormalSprite
	{
		get { return normalSprite; }
	}

	public Sprite HighlightSprite
	{
		get { return highlightSprite; }
	}

	public Sprite DisableSprite
	{
		get { return disableSprite; }
	}

	public void LoadSprites()
	{
		if (BELRENEXSingletonBase<AssetService>.Instance != null)
		{
			// Only the normal name is checked for an empty string. An empty name keeps the
			// previously loaded normal sprite.
			if (normalSpriteName != "")
			{
				normalSprite = 
					BELRENEXSingletonBase<AssetService>
						.Instance.GetRegularAsset<Sprite>(
						AssetBundleConstants.SPRITENV_ASSETS, 
						normalSpriteName,
						false, 
						AssetUse.DEFAULT);
			}

			highlightSprite = 
				BELRENEXSingletonBase<AssetService>
					.Instance
					.GetRegularAsset<Sprite>(
					AssetBundleConstants.SPRITENV_ASSETS, 
					highlightSpriteName,
					false, 
					AssetUse.DEFAULT);

			disableSprite = 
				BELRENEXSingletonBase<AssetService>
					.Instance.GetRegularAsset<Sprite>(
					AssetBundleConstants.SPRITENV_ASSETS,
					disableSpriteName,
					false, 
					AssetUse.DEFAULT);
		}
	}

	public SpriteState ToSpriteState()
	{
		SpriteState newSpriteState = new SpriteState();
		newSpriteState.disabledSprite = DisableSprite;
		// Pressed and selected reuse the highlight sprite, so hover, press and selection all show
		// one look.
		newSpriteState.highlightedSprite = 
			newSpriteState.pressedSprite = HighlightSprite;
		newSpriteState.selectedSprite = highlightSprite;

		return newSpriteState;
	}
}
