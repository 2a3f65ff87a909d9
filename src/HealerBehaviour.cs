/*
 * Chooses a healer's action as the first entry in its action list that qualifies: a ready barrier,
 * a ready heal when an ally is hurt enough, or any attack. The list order therefore sets the
 * priority.
 */
using System.Collections.Generic;
using UnityEngine;

public class HealerBehaviour : IMobBehavior
{
	CampaignCharacterController character;

	public void Initialize(CampaignCharacterController character){
		this.character = character;
	}

	public CampaignAction GetAction(){
		if(character.actions.Count <= 0)
			return null;

		List<CampaignCharacterController> allies = CampaignController.Instance.GetCharactersOfSide(character.BattleSide);
		foreach (CampaignAction a in character.actions)
		{
			if (a is BarrierAction && a.IsReady()) {
				return a;
			}

			if (a is HealAction && a.IsReady()) {
				HealAction action = a as HealAction;
				if (allies.Count > 1) {
					foreach (CampaignCharacterController b in allies) {
						// With GetHealAmount() of 40, an ally missing more than 20 HP qualifies.
						if ((b.CharacterData.MaxHP - b.CharacterData.HP) > action.GetHealAmount ()/2) {
							return a;
						}
					}
				}
			}

			if (a is AttackAction) {
				return a;
			}
				
		}
		
		return null;
	}
		
	public void EndTurnUpdate(){
		
	}
}
