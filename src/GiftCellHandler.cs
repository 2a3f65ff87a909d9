/*
 * One row of the gift list: Init fills it from an ItemObject, and OnClick hands that same item
 * back to the GiftController that built the row.
 */
using UnityEngine;
using UnityEngine.UI;
using ObriTro;


public class GiftCellHandler : MonoBehaviour
{
	public Image giftImage;
	public Text giftDesc, giftName, quantity;
	public Selectable button;

	private GiftController giftController;
	private ItemObject giftItem;
	public GameObject starObj;

	/// <summary>
	/// Init must run before OnClick, which relies on the stored controller and item. A tier of 0 or
	/// more spawns tier+1 stars (tier 2 gives three), a negative tier spawns none, and an empty
	/// image name falls back to the "error" sprite.
	/// </summary>
	public void Init(GiftController controller, ItemObject gift)
	{
		giftController = controller;
		giftItem = gift;
		if(gift.GetItem().tier >= 0)
		{
			SpawnTier(gift.GetItem().tier+1);
		}
		giftImage.sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.ITEMS, (string.IsNullOrEmpty(gift.GetItem().image))? "error":gift.GetItem().image);
		giftName.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText("ITEM_"+gift.ItemID);
		giftDesc.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText("ITEM_DESC_"+gift.ItemID);
		quantity.text = "x" + gift.Quantity;
	}

	public void OnClick()
	{
		giftController.GiftGirl(giftItem);
	}

	/// <summary>
	/// Each star is a clone of the starObj template placed under the template's own parent and
	/// switched on; the template itself is left as it is.
	/// </summary>
	private void SpawnTier(int times)
	{
			for(int i = 0; i < times; i++){
				GameObject newStar = GameObject.Instantiate(starObj, starObj.transform.parent);
				newStar.SetActive(true);
			}	
	}
}
