/*
 * Heals every character on the source's side by a fixed 10 when the ABILITY animation reaches its
 * effect frame, then ends the action at the next animation end.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HealAllAction : CampaignAction
{
    public HealAllAction(string name, string limitBreakName, string description, string actionString, int cooldown, int chargeIncrease, int initialWeight, int weightIncrease,int resetWeight, string attribute) : base(name, limitBreakName, description, actionString, cooldown, chargeIncrease, chargeIncrease, initialWeight, weightIncrease, resetWeight, attribute) {  }

    public override void Do()
    {
        base.Do();
        PrintActionString();

        m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.ABILITY);
        m_Source.characterSpriteController.OnEffectEvent.AddListener(OnEffectHandler);
    }

    void OnEffectHandler()
    {
        m_Source.characterSpriteController.OnEffectEvent.RemoveListener(OnEffectHandler);
        List<CampaignCharacterController> targets = CampaignController.Instance.GetCharactersOfSide(m_Source.BattleSide);
        foreach (CampaignCharacterController t in targets)
        {
            t.Heal(10);
        }
        CampaignController.Instance.UpdateUI();
        // The animation-end listener is added only after the heal, so End cannot run before the
        // effect frame. It reacts to the first animation end after that, whatever its ID.
        m_Source.characterSpriteController.OnAnimationEndEvent.AddListener(OnAnimationEndHandler);
    }

    void OnAnimationEndHandler(int animID)
    {
        m_Source.characterSpriteController.OnAnimationEndEvent.RemoveListener(OnAnimationEndHandler);
        End();
    }
}
