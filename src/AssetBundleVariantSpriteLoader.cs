/*
 * When enabled, this assigns a sprite from the named bundle to the object's SpriteRenderer, or to
 * its UI Image when there is no renderer. The image name is replaced by overrideImageName when
 * checkCondition is a key in the player's animPrefsList. For a SpriteRenderer, the object is also
 * rescaled for the texture quality setting. LoadSprite sets the bundle and image and calls
 * Refresh, which clears isSpawned and reruns this logic.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;

public class AssetBundleVariantSpriteLoader : AssetBundleVariantBase
{
	public string bundle;

	/// <summary>
	/// Starting at 5, whose factor is 1, means the first rescale divides by nothing.
	/// </summary>
	private int previousTLevel = 5;

	public string imageName;
	private string currentSprite = "";

	public string checkCondition;
	public string overrideImageName;

	void OnEnable()
	{
		string imageToWorkWith = imageName;
		if(!string.IsNullOrEmpty(checkCondition))
		{
			if(DataContainerBase<PlayerDataContainer>.Instance.animPrefsList.ContainsKey(checkCondition))
			{
				imageToWorkWith = overrideImageName;
				if(isSpawned)
				{
					isSpawned = false;
				}
			}
		}
		if (!isSpawned && !string.IsNullOrEmpty(bundle) && !string.IsNullOrEmpty(imageToWorkWith))
		{
			SpriteRenderer spr = GetComponent<SpriteRenderer>();
			if(spr)
			{
				spr.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(bundle, imageToWorkWith);
				// With no saved preference, level 3 is used, which doubles the scale.
				ScaleAsset(PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "TextureQualityLevel", 3));
			}
			else
			{
				Image img = GetComponent<Image>();
				if(img)
				{
					img.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(bundle, imageToWorkWith);
				}
				else
				{
					// Without a renderer or image, isSpawned stays false, so a later enable tries
					// again.
					return;
				}
			}
			
			currentSprite = imageName;
			isSpawned = true;
		}
	}

	private void ScaleAsset(int tLevel)
	{
		List<GameObject> tmpList = new List<GameObject>();

		// Children are moved to the parent while rescaling; SetParent keeps world transforms by
		// default, so their world size is unchanged when they are reattached.
		while (transform.childCount > 0)
		{
			Transform childTransform = transform.GetChild(0);
			childTransform.SetParent(gameObject.transform.parent);
			tmpList.Add(childTransform.gameObject);
		}

		Vector3 tmpScale = GetComponent<Transform>().localScale;
		// This undoes the previous factor before applying the new one. E.g. previous level 3 with
		// scale 2 gives 1, and then level 0 gives 4.
		tmpScale /= (previousTLevel == 3 ? 2f : (previousTLevel == 0 ? 4f : 1f));
		switch (tLevel)
		{
			case 3:
				{
					tmpScale.x *= 2;
					tmpScale.y *= 2;
					tmpScale.z *= 2;
				}
				break;
			case 0:
				{
					tmpScale.x *= 4;
					tmpScale.y *= 4;
					tmpScale.z *= 4;
				}
				break;
			case 5:
			default:
				{
				}
				break;
		}
		GetComponent<Transform>().localScale = tmpScale;

		foreach(GameObject tmpObj in tmpList)
		{
			tmpObj.transform.SetParent(gameObject.transform);
		}
		// Remembered so the next call can undo this level's factor.
		previousTLevel = tLevel;
	}

	public override void Refresh()
	{
		isSpawned = false;
		OnEnable();
	}

	public void LoadSprite(string bun, string img)
	{
		bundle = bun;
		imageName = img;
	
		Refresh();
	}

	public override void RemoveSprite()
	{
		SpriteRenderer spr = GetComponent<SpriteRenderer>();
		if(spr)
		{
			// isSpawned is left unchanged, so only Refresh or LoadSprite reloads the sprite
			// afterwards.
			spr.sprite = null;
		}
		else
		{
			Image img = GetComponent<Image>();
			if(img)
			{
				img.sprite = null;
			}
		}
	}
}
