/*
 * Shields the source's whole side. `Do` starts the ABILITY animation. The sprite's effect event
 * gives every character on that side a Barrier status. The next animation end after that finishes
 * the action. `IsReady` refuses while any ally still has a Barrier, so shields are not recast over
 * live ones.
 */
using UnityEngine;

public class BarrierAction : CampaignAction
{
    public BarrierAction(string name, string limitBreakName, string description, string actionString, int cooldown, int initialCooldown, int chargeIncrease, int initialWeight, int weightIncrease, int resetWeight, string attribute)
        : base(name, limitBreakName, description, actionString, cooldown, initialCooldown, chargeIncrease, initialWeight, weightIncrease, resetWeight, attribute)
    {       

    }

    public override void Do()
    {
        base.Do();
        // No target is set, so any "$t" in the action string stays as written.
        PrintActionString();

        m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.ABILITY);
        //listen to the effect envent from the sprite controller
        m_Source.characterSpriteController.OnEffectEvent.AddListener(OnEffectHandler);
    }

    void OnEffectHandler()
    {
        m_Source.characterSpriteController.OnEffectEvent.RemoveListener(OnEffectHandler);
        //loop party members of the source and apply shield effect        
        foreach (CampaignCharacterController c in CampaignController.Instance.GetCharactersOfSide(m_Source.BattleSide))
        {
            // Each ally gets its own new effect object.
            Effect effect = new Effect();
            effect.effectType = (int)EffectType.Status;
            effect.stat = (int)StatusEffect.Barrier;
            effect.value1 = .5f;
            effect.duration = 100;
            c.ApplyStatusEffect(effect);
        }

        CampaignController.Instance.UpdateUI();

        // Registered only after the shields are applied, so `End` cannot fire before the barrier
        // exists.
        m_Source.characterSpriteController.OnAnimationEndEvent.AddListener(OnAnimationEndHandler);
    }

    /// <summary>
    /// Any animation ID ends the action; no state is filtered.
    /// </summary>
    void OnAnimationEndHandler(int animID)
    {
        m_Source.characterSpriteController.OnAnimationEndEvent.RemoveListener(OnAnimationEndHandler);
        End();
    }

    /// <summary>
    /// Ignores `isLimitBreak`. It is ready when the cooldown has run out and no character on the
    /// source's side carries a Barrier.
    /// </summary>
    public override bool IsReady(bool isLimitBreak = false)
    {
        //if a shield is still around dont use barrier
        bool shielded = false;
        foreach (CampaignCharacterController c in CampaignController.Instance.GetCharactersOfSide(m_Source.BattleSide))
        {
            if (c.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Barrier) != null)
            {
                shielded = true;
                break;
            }
        }

        if (m_CurrentCooldown <= 0 && !shielded)
        {
            return true;
        }
        return false;
    }
}
