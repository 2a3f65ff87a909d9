/*
 * Base for bundle-loading components; Refresh and RemoveSprite do nothing here.
 */
using UnityEngine;
public class AssetBundleVariantBase : MonoBehaviour
{
	[HideInInspector]
	public bool isSpawned;

	public virtual void Refresh()
	{

	}

	public virtual void RemoveSprite()
	{

	}
}
