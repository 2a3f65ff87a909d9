/*
 * Cheers the knight. The source jumps in and plays a cheer animation chosen by ultimate state or
 * Cha. At the effect frame it applies Cheered to the knight and ends the action straight away. It
 * stays pending with the controller until the knight's next attack finishes, then jumps out.
 * `AttackAction` reads Cheered as a damage multiplier (`value1`), and `value2` as the ultimate
 * flag.
 */
using UnityEngine;
using UnityEngine.Events;

public class CheerAction : CampaignAction
{
    public CheerAction(string name, string limitBreakName, string description, string actionString, int cooldown, int initialCooldown, int chargeIncrease, int initialWeight, int weightIncrease, int resetWeight, string attribute)
        : base(name, limitBreakName, description, actionString, cooldown, initialCooldown, chargeIncrease, initialWeight, weightIncrease, resetWeight, attribute)
    {
    }

    public override void Do()
    {
        base.Do();
        // The target is always the knight, whatever was selected.
        m_Target = CampaignController.Instance.knight;
        PrintActionString();

        // An ultimate needs full charge, Cha of 7 or more, and `limitBreakMode`. `forcedUltimate`
        // overrides all three.
        if (m_Source.CharacterData.Charge >= m_Source.CharacterData.MaxCharge && this.IsUltimateUnlocked() && limitBreakMode)
        {
            isLimitBreak = true;
        }
        else
        {
            isLimitBreak = false;
        }
        if (forcedUltimate)
        {
            isLimitBreak = true;
        }

        // Both branches play the same JUMP_IN animation; the ultimate only adds a banter attempt.
        if (isLimitBreak)
        {            
            CampaignController.Instance.banterSystem.PlayGenericBanter("ultimate_cheer");
            this.m_Source.UIController.ChangeState(CampaignSpriteStates.JUMP_IN, false);
            this.m_Source.UIController.OnAnimationEndEvent.AddListener(OnJumpInEndHandler);
        }
        else
        {            
            this.m_Source.UIController.ChangeState(CampaignSpriteStates.JUMP_IN, false);
            this.m_Source.UIController.OnAnimationEndEvent.AddListener(OnJumpInEndHandler);
        }
    }

    void OnJumpInEndHandler(int animID)
    {
        if (animID == (int)CampaignSpriteStates.JUMP_IN)
        {
            this.m_Source.UIController.OnAnimationEndEvent.RemoveListener(OnJumpInEndHandler);

            if (isLimitBreak)
            {
                this.m_Source.UIController.ChangeState(CampaignSpriteStates.CHEER3);
            }
            else if (this.m_Source.CharacterData.Cha >= 0 && this.m_Source.CharacterData.Cha <= 5)
            {
                this.m_Source.UIController.ChangeState(CampaignSpriteStates.CHEER1);
            }
            else if (this.m_Source.CharacterData.Cha >= 6)
            {
                this.m_Source.UIController.ChangeState(CampaignSpriteStates.CHEER2);
            }

            this.m_Source.UIController.OnEffectEvent.AddListener(OnEffectHandler);
        }
    }

    void OnEffectHandler()
    {
        this.m_Source.UIController.OnEffectEvent.RemoveListener(OnEffectHandler);

        Effect effect = new Effect();
        effect.effectType = (int)EffectType.Status;
        effect.stat = (int)StatusEffect.Cheered;
        effect.sourceID = m_Source.EntityID;

        // The ultimate doubles the knight's damage and marks it for the full ultimate attack, then
        // empties the charge. A normal cheer keeps the multiplier at 1 and adds charge instead.
        if (isLimitBreak)
        {
            effect.value1 = 2;
            effect.value2 = 1;
            m_Source.SetCharge(0);
        }
        else
        {
            effect.value1 = 1;
            m_Source.AddCharge(m_ChargeIncrease);
        }

        m_Target.ApplyStatusEffect(effect);

        CampaignController.Instance.UpdateUI();

        CampaignController.Instance.knight.characterSpriteController.SpawnParticle("fxBuffRed", -1, false);

        BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("SFX_cam_cheer_hughpowerup");

        // The jump-out waits for the knight's next completed attack.
        m_Target.AttackDoneEvent += OnAttackDoneHandler;

        // Registered as pending before `End`, so the turn can continue to the knight's attack
        // while the cheering character stays on screen.
        CampaignController.Instance.AddPendingAction(this);


        End();
    }

    void OnAttackDoneHandler(params object[] param)
    {
        m_Target.AttackDoneEvent  -= OnAttackDoneHandler;
        this.m_Source.UIController.ChangeState(CampaignSpriteStates.JUMP_OUT, false);
        this.m_Source.UIController.OnAnimationEndEvent.AddListener(OnJumpOutEndHandler);
    }

    /// <summary>
    /// The pending entry is removed only after JUMP_OUT finishes. The idle state is then set on
    /// `characterSpriteController`, not on `UIController`.
    /// </summary>
    void OnJumpOutEndHandler(int animID)
    {
        Debug.Log("jump out end");
        if (animID == (int)CampaignSpriteStates.JUMP_OUT)
        {
            this.m_Source.UIController.OnAnimationEndEvent.RemoveListener(OnJumpOutEndHandler);
            CampaignController.Instance.RemovePendingAction(this);
            this.m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.IDLE);
        }
    }

    /// <summary>
    /// Unlocked purely by Cha of 7 or more; charge is checked separately in `Do`.
    /// </summary>
    public override bool IsUltimateUnlocked()
    {
        if (this.m_Source.CharacterData.Cha >= 7)
        {
            return true;
        }
        return false;
    }
}
