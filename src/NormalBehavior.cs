/*
 * Picks a mob's action by a weighted random draw over its ready actions, then raises the weight of
 * every action not picked so it becomes likelier next turn. A Cheered character goes for its
 * attack instead.
 */
using System.Collections.Generic;
using UnityEngine;

public class NormalBehavior : IMobBehavior
{
	CampaignCharacterController character;

	public void Initialize(CampaignCharacterController character){
		this.character = character;
	}

	#region IMobBehavior implementation

	public CampaignAction GetAction(){
		if(character.actions.Count <= 0)
			return null;

		if (character.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Cheered) != null)
			return character.actions.Find(a => a is AttackAction);

		CampaignAction actionToReturn = null;
		List<CampaignAction> c = new List<CampaignAction> ();

		// get total weight of all actions that are ready
		int totalWeight = 0;
		foreach (CampaignAction action in character.actions)
		{
			if(action.IsReady())
			{
				totalWeight += action.CurrentSelectWeight;
				c.Add (action);
			}
		}

		if(c.Count == 0)
			return null;
		else if (c.Count == 1)
			return c[0];

		int selection = UnityEngine.Random.Range (0, totalWeight);
		int accumulator = 0;
		for (int i = 0; i < c.Count; i++) {
			int min = accumulator;
			accumulator += c[i].CurrentSelectWeight;
			if (selection >= min && selection < accumulator) {
				actionToReturn = c [i];
				// The picked action drops back to ResetSelectionWeight, and the loop below adds
				// WeightIncrease to every other action, ready or not. For example, with weights 4
				// and 6 and an increase of 2, picking the second raises the first to 6.
				c [i].CurrentSelectWeight = c [i].ResetSelectionWeight;
			}
		}

		// update all weights not chosen action
		foreach (CampaignAction action in character.actions)
		{
			if (action != actionToReturn) {
				action.CurrentSelectWeight += action.WeightIncrease;
			}
		}

		return actionToReturn;
	}

	public void EndTurnUpdate ()
	{
		
	}

	#endregion
}
