/*
 * Drives a boss that shields itself while allies live. Initialize applies invulnerability if any
 * other living character shares its side. GetAction uses the same summon-first weighted draw as
 * the other boss and counts each summon it returns. EndTurnUpdate lifts the shield once at least
 * three summons have been chosen and no ally is alive. Initialize must run before the other two,
 * which use the stored character.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Boss2Behavior : IMobBehavior
{
	private CampaignCharacterController character;

	/// <summary>
	/// Counts summons returned by GetAction, whether or not they were carried out; it is never
	/// reset.
	/// </summary>
	private int summonSkillUsed;

	public void Initialize(CampaignCharacterController character)
	{
		this.character = character;
		int livingAllies = 0;
		foreach (FieldPosition sidePosition in CampaignController.Instance.GetSidePositions(character.BattleSide))
		{
			// Skips its own slot, empty slots and dead occupants, so only living allies are
			// counted.
			if (!(sidePosition.AssignedCharacterController != character) || !(sidePosition.AssignedCharacterController != null) || !sidePosition.AssignedCharacterController.IsAlive)
			{
				continue;
			}
			livingAllies++;
		}
		StatusEffectObject statusEffectObject = character.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Invulnerable);
		// The shield is applied only here; later summons never reapply it, and an existing
		// Invulnerable effect is left alone.
		if (livingAllies > 0 && statusEffectObject == null)
		{
			Effect effect = new Effect();
			effect.effectType = (int)EffectType.Status;
			effect.stat = (int)StatusEffect.Invulnerable;
			effect.value1 = 1f;
			effect.duration = 999;
			effect.sourceID = character.EntityID;
			character.ApplyStatusEffect(effect);
		}
	}

	public CampaignAction GetAction()
	{
		if (character.actions.Count <= 0)
		{
			return null;
		}
		CampaignAction result = null;
		List<CampaignAction> list = new List<CampaignAction>();
		int totalWeight = 0;
		List<FieldPosition> sidePositions = CampaignController.Instance.GetSidePositions(character.BattleSide);
		foreach (CampaignAction action in character.actions)
		{
			if (!action.IsReady(false))
			{
				continue;
			}
			if (action is SummonAction)
			{
				SummonAction summonAction = action as SummonAction;
				int emptySlots = 0;
				foreach (FieldPosition item in sidePositions)
				{
					if (item.AssignedCharacterController != character && (item.AssignedCharacterController == null || !item.AssignedCharacterController.IsAlive))
					{
						emptySlots++;
					}
				}
				if (summonAction.MobIDs() != null && emptySlots >= summonAction.MobIDs().Length)
				{
					summonSkillUsed++;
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
		if (list.Count == 1)
		{
			return list[0];
		}
		// The draw falls in [0, totalWeight); if every weight is zero the range yields 0, no
		// interval matches, and null is returned after all weights are raised.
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
		int livingAllies = 0;
		foreach (FieldPosition sidePosition in CampaignController.Instance.GetSidePositions(character.BattleSide))
		{
			if (!(sidePosition.AssignedCharacterController != character) || !(sidePosition.AssignedCharacterController != null) || !sidePosition.AssignedCharacterController.IsAlive)
			{
				continue;
			}
			livingAllies++;
		}
		StatusEffectObject statusEffectObject = character.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Invulnerable);
		// Example: once a third summon has been chosen and every ally is dead at the end of a
		// turn, the shield is removed; with only two summons it stays even if all allies are dead.
		if (summonSkillUsed >= 3 && livingAllies == 0 && statusEffectObject != null)
		{
			character.CharacterData.CharacterActiveStatusEffects.RemoveStatusEffect(statusEffectObject);
		}
	}
}
