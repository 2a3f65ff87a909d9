/*
 * A clickable town item. On click it shows a bottom dialogue naming its assigned item and hides
 * itself. The dialogue closes itself through its completion callback.
 */
using UnityEngine;

public class TownClickableItemButton : MonoBehaviour
{
	public ItemObject assignedObject;

	public ItemObject[] posibbleObjects;

	public float noneChance = 0.3f;

	public void AssignObject(int itemID, int quantity = 1)
	{
		assignedObject = new ItemObject(itemID, quantity);
	}

	public void OnClick()
	{
		TownSayDialogue townSayDialogue = BELRENEXSingletonBase<TownController>.Instance.townSayDialogue;
		townSayDialogue.SetLeaveButton(false);
		townSayDialogue.SetPosition(HelperSide.BOTTOM);
		townSayDialogue.SetActive(isActive: true);
		townSayDialogue.TownShowUI();
		townSayDialogue.SetNullCharacter();
		townSayDialogue.SetContinueIndicator(true);
		townSayDialogue.SetNextMaskActive(true);
		townSayDialogue.Say("Got " + assignedObject.GetItem().name + " dessss", true, true, false, true, null, "", delegate
		{
			townSayDialogue.SetActive(isActive: false);
		}, 60f);
		// The object hides right away, before the dialogue is dismissed. assignedObject must
		// already be set through AssignObject or the inspector.
		base.gameObject.SetActive(value: false);
	}
}
