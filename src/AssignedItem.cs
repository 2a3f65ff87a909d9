/*
 * Serializable record of one farmable item at a location. Assign fills it from a FarmableItem and
 * picks the concrete item to give.
 */
using UnityEngine;

[System.Serializable]
public class AssignedItem
{
	public string ItemName = "Item";

	public string ClickItemID = "";

	public string ClassID = "";

	public ItemObject assignedObject;

	public string offAnimation = "";

	public string noneDialogue = "";

	public string getDialogue = "";

	public bool itemAvailable = true;

	public void Assign(FarmableItem item)
	{
		ItemName = item.itemName;
		ClickItemID = item.clickItemID;
		ClassID = item.classId.ToString();

		int highestArc = DataContainerBase<GirlsDataContainer>.Instance.GetHightestArcNumber();
		// The item is chosen from the item's class and the highest arc number reached, so the tier
		// given follows story progress. The quantity is always 1.
		Item targetItem = ItemObject.GetItemWithClassAndTier(int.Parse(ClassID), highestArc);
		assignedObject = new ItemObject(targetItem.id, 1);

		itemAvailable = item.itemAvailable;
		offAnimation = item.spineOffAnimation;

		noneDialogue = item.noneDialogue;
		getDialogue = item.obtainedItemDialogue;
	}
}
