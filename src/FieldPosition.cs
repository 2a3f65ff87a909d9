/*
 * Wraps a scene slot transform together with the controller assigned to it. SortingOrder reads the
 * Canvas on the slot and returns 0 when there is none.
 */
using UnityEngine;

[System.Serializable]
public class FieldPosition
{
	[SerializeField]
	Transform slot;
	CampaignCharacterController assignedCharacterController = null;

	public CampaignCharacterController AssignedCharacterController
	{
		get
		{
			return assignedCharacterController;
		}

		set
		{
			assignedCharacterController = value;
		}
	}

	public Transform Slot
	{
		get
		{
			return slot;
		}
	}

	public int SortingOrder
	{
		get
		{
			Canvas canvas = slot.GetComponent<Canvas>();
			if (canvas != null)
				return canvas.sortingOrder;
			else
				return 0;
		}
	}
}
