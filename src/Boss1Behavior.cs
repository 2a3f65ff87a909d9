/*
 * Chooses a boss's action each turn. A ready summon that fits the free slots on its side wins
 * outright. Otherwise a weighted random draw runs over the other ready actions, the winner's
 * weight is reset and every other action's weight grows, so skipped moves become likelier.
 * Initialize must run first to set the character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Boss1Behavior : IMobBehavior
{
	private CampaignCharacterController character;

	public void Initialize(CampaignCharacterController character)
	{
		this.character = character;
	}

	public CampaignAction GetAction()
	{
		if (character.actions.Count <= 0)
		{
			return null;
		}
		CampaignAction result = null;
		CampaignController.Instance.GetCharactersOfSide(character.BattleSide, null);
		List<CampaignAction> list = new List<CampaignAction>();
		int totalWeight = 0;
		foreach (CampaignAction action in character.actions)
		{
			if (!action.IsReady(false))
			{
				continue;
			}
			if (action is SummonAction)
			{
				SummonAction summonAction = action as SummonAction;
				List<FieldPosition> sidePositions = CampaignController.Instance.GetSidePositions(character.BattleSide);
				int emptySlots = 0;
				foreach (FieldPosition item in sidePositions)
				{
					// Free means not the boss's own slot and either empty or holding a dead
					// character.
					if (item.AssignedCharacterController != character && (item.AssignedCharacterController == null || !item.AssignedCharacterController.IsAlive))
					{
						emptySlots++;
					}
				}
				// One free slot is needed per mob ID; the first summon that fits returns at once
				// and leaves all weights unchanged.
				if (summonAction.MobIDs() != null && emptySlots >= summonAction.MobIDs().Length)
				{
					return action;
				}
				continue;
			}
			totalWeight += action.CurrentSelectWeight;
			list.Add(action);
		}
		if (list.Count == 0)
		{
			return null;
		}
		// A single candidate is returned without any weight change.
		if (list.Count == 1)
		{
			return list[0];
		}
		// Example: weights 100 and 50 give a total of 150; a draw of 120 skips [0,100) and lands
		// in [100,150), picking the second action.
		int selection = UnityEngine.Random.Range(0, totalWeight);
		int accumulator = 0;
		for (int i = 0; i < list.Count; i++)
		{
			int min = accumulator;
			accumulator += list[i].CurrentSelectWeight;
			if (selection >= min && selection < accumulator)
			{
				result = list[i];
				list[i].CurrentSelectWeight = list[i].ResetSelectionWeight;
			}
		}
		foreach (CampaignAction action2 in character.actions)
		{
			if (action2 != result)
			{
				action2.CurrentSelectWeight += action2.WeightIncrease;
			}
		}
		return result;
	}

	public void EndTurnUpdate()
	{
	}
}
