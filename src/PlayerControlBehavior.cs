/*
 * Hands back the action the player currently has selected in CampaignController and keeps no
 * state.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerControlBehavior : IMobBehavior {

	public void Initialize (CampaignCharacterController character)
	{
	}
		
	public CampaignAction GetAction ()
	{
		return CampaignController.Instance.SelectedAction;
	}

	public void EndTurnUpdate ()
	{
		
	}
}
