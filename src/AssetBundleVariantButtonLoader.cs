/*
 * When enabled, this sets a Button's pressed, highlighted, selected and disabled sprites, and its
 * target Image's normal sprite, from the named bundle. This happens unless isSpawned is true.
 * LoadButtonSprites stores new names and calls Refresh, which clears isSpawned and reruns the
 * enable logic. An empty name leaves its state sprite unset.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssetBundleVariantButtonLoader : AssetBundleVariantBase
{
	public string bundle;
	public string normal;
	public string pressed;
	public string highlight;
	public string disabled;

	void OnEnable()
	{
		if (!isSpawned)
		{
			// Nothing in this class sets isSpawned to true, so every enable reloads the sprites
			// here.
			GetComponent<Button>().spriteState = CreateState();
			if (!string.IsNullOrEmpty(normal))
			{
				(GetComponent<Button>().targetGraphic as Image).sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(bundle, normal);
			}
		}
	}

	public override void Refresh()
	{
		isSpawned = false;
		OnEnable();
	}

	public void LoadButtonSprites(string bun, string nor, string pre, string hig, string dis)
	{
		bundle = bun;
		normal = nor;
		pressed = pre;
		highlight = hig;
		disabled = dis;

		Refresh();
	}

	SpriteState CreateState()
	{
		SpriteState state = new SpriteState();

		if (!string.IsNullOrEmpty(pressed))
		{
			state.pressedSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(bundle, pressed);
		}
		if (!string.IsNullOrEmpty(highlight))
		{
			// One asset serves as both the highlighted and the selected sprite.
			Sprite tmpSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(bundle, highlight);
			state.highlightedSprite = tmpSprite;
			state.selectedSprite = tmpSprite;
		}
		if (!string.IsNullOrEmpty(disabled))
		{
			state.disabledSprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(bundle, disabled);
		}

		return state;
	}
}
