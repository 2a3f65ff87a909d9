/*
 * Picks the boss's next action each turn. A ready summon is returned at once when the boss's side
 * has a free or dead slot; otherwise one ready action is drawn at random by weight. Weights carry
 * over between calls, so actions passed over grow more likely over time.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class Boss3Behavior : IMobBehavior {
	
	CampaignCharacterController character;

	public void Initialize (CampaignCharacterController character)
	{
		this.character = character;
	}

	public CampaignAction GetAction ()
	{
		if(character.actions.Count <= 0)
			return null;

		CampaignAction actionToReturn = null;
		List<CampaignCharacterController> s = CampaignController.Instance.GetCharactersOfSide (character.BattleSide);
		List<CampaignAction> c = new List<CampaignAction> ();

		// get total weight of all actions that are ready
		int totalWeight = 0;
		foreach (CampaignAction action in character.actions)
		{
			if(action.IsReady())
			{
				// Summons stay out of the weighted pool, and returning here also skips the weight
				// updates below.
				if(action is SummonAction){
					SummonAction action2 = action as SummonAction;
					List<FieldPosition> emptyPositions = CampaignController.Instance.GetSidePositions (character.BattleSide);
					int emptySlots = 0;
					foreach (FieldPosition f in emptyPositions) {
						// A slot counts as free when it belongs to someone other than the boss and
						// is either empty or holds a dead character.
						if (f.AssignedCharacterController != character) {
							if(f.AssignedCharacterController == null || f.AssignedCharacterController.IsAlive == false)
							{
								emptySlots ++;
							}
						}
					}
					if (emptySlots > 0 && action2.MobIDs() != null) {
						return action;
					}
				} else {
					totalWeight += action.CurrentSelectWeight;
					c.Add (action);
				}
			}
		}

		if(c.Count == 0)
			return null;
		else if (c.Count == 1)
			return c[0];

		// Ready weights 3, 5 and 2 give a roll from 0 to 9. A roll of 4 falls in the second
		// interval, 3 to 7, so that action is picked and reset.
		int selection = UnityEngine.Random.Range (0, totalWeight);
		int accumulator = 0;
		for (int i = 0; i < c.Count; i++) {
			int min = accumulator;
			accumulator += c[i].CurrentSelectWeight;
			if (selection >= min && selection < accumulator) {
				actionToReturn = c [i];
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
}
