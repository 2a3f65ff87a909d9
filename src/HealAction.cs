/*
 * Runs a heal ability for a campaign character as a chain of sprite-animation and UI callbacks. Do
 * picks one of two paths. The plain heal waits for the effect frame to heal allies and for the
 * animation end to finish. The limit break plays two animation stages, a skill popup, a white fade
 * and an optional video before healing. Both paths meet in OnEffectHandler, which heals every
 * character on the source's side, and each handler removes its own listener so that a later use
 * starts clean.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class HealAction : CampaignAction
{
    /// <summary>
    /// Heal amount for the current target; it is recomputed in OnEffectHandler and replaced inside
    /// the loop for some targets.
    /// </summary>
    int heal;
    /// <summary>
    /// Characters on the source's side as fetched at the last effect frame.
    /// </summary>
    List<CampaignCharacterController> targets;

    public HealAction(string name, string limitBreakName, string description, string actionString, int cooldown, int initialCooldown, int chargeIncrease, int initialWeight, int weightIncrease, int resetWeight, string attribute) : base(name, limitBreakName, description, actionString, cooldown, initialCooldown, chargeIncrease, initialWeight, weightIncrease, resetWeight, attribute) { }

    public override void Do()
    {
        // Logs the cooldown before and after base.Do, so any change made by the base call shows in
        // the console.
        Debug.Log(m_Source.gameObject.name + " heal cooldown " + m_Cooldown + " heal current cooldown " + m_CurrentCooldown);
        base.Do();
        Debug.Log(m_Source.gameObject.name + " heal current cooldown " + m_CurrentCooldown);
        PrintActionString();

        // SET ACTION AS LIMIT BREAK
        if (m_Source.CharacterData.Charge >= m_Source.CharacterData.MaxCharge && IsUltimateUnlocked() && limitBreakMode)
        {
            // A limit break needs full charge, an Int of at least 7 and limitBreakMode on;
            // otherwise the plain heal below runs.
            isLimitBreak = true;
            CampaignController.Instance.banterSystem.PlayGenericBanter("ultimate_heal");
            m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.LIMITBREAK_HEAL1);
            // The chain continues in LimitBreakHeal1Done, and the return keeps the plain-heal
            // listeners from being registered for this use.
            m_Source.characterSpriteController.OnAnimationEndEvent.AddListener(LimitBreakHeal1Done);
            return;
        }

        isLimitBreak = false;
        
        // The squire plays the HEAL state; any other source reuses ATTACK as its healing
        // animation.
        if (m_Source == CampaignController.Instance.squire)
        {
            m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.HEAL);
        }else
        {
            m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.ATTACK);
        }
        // The effect frame applies the heal, and the following animation end ends the action.
        m_Source.characterSpriteController.OnEffectEvent.AddListener(OnEffectHandler);
        m_Source.characterSpriteController.OnAnimationEndEvent.AddListener(OnAnimationEndHandler);
    }

    // Limit Break
    // **************************************************
    void LimitBreakHeal1Done(int animID)
    {
        // The animation-end event passes the finished state's ID. Ends of other states are
        // ignored, and the listener stays registered until LIMITBREAK_HEAL1 finishes.
        if (animID != (int)CampaignSpriteStates.LIMITBREAK_HEAL1) return;

        // deregister
        m_Source.characterSpriteController.OnAnimationEndEvent.RemoveListener(LimitBreakHeal1Done);

        // pop show ultimate icon and charge animation
        BELRENEXSingletonBase<PopupService>.Instance.ShowCampaignPreLevel3Skill(CampaignPreLevel3Skill.CharacterPortrait.Squire, CampaignPreLevel3Skill.BGColor.Green, OnChargeAnimationEndhandler);
    }

    /// <summary>
    /// Called by the popup when its charge animation ends; the LIMITBREAK_HEAL2 effect frame then
    /// starts the fade.
    /// </summary>
    void OnChargeAnimationEndhandler()
    {
        m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.LIMITBREAK_HEAL2);
        m_Source.characterSpriteController.OnEffectEvent.AddListener(OnEffectPlayVideo);
    }

    void OnEffectPlayVideo()
    {
        // play video if it is ennabled
        m_Source.characterSpriteController.OnEffectEvent.RemoveListener(OnEffectPlayVideo);
        // Fades to white over 1 second, then OnFadeInEnd runs.
        CampaignController.Instance.CampaignUIController.Fade(Color.white, true, OnFadeInEnd, 1f);
    }
    void OnFadeInEnd()
    {
        // showAction hides the campaign canvas while the video plays; hideAction shows it again
        // and fades back from white, which leads to OnFadeOutEnd.
        BELRENEXAction showAction = new BELRENEXAction((object[] param) =>
        {
            CampaignController.Instance.CampaignUIController.GetComponent<Canvas>().enabled = false;
        });
        BELRENEXAction hideAction = new BELRENEXAction((object[] param) =>
        {
            CampaignController.Instance.CampaignUIController.GetComponent<Canvas>().enabled = true;
            CampaignController.Instance.CampaignUIController.Fade(Color.white, false, OnFadeOutEnd, 1f);
        });
        
        // A SkipVideo pref of 0, or an unset one since GetInt returns 0 by default, plays the
        // video. Any other value runs hideAction at once and skips straight to the fade-out.
        if (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "SkipVideo") == 0)
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowVideoPopup("heal", true, false, showAction, hideAction);
        }
        else
        {
            hideAction.Invoke();
        }
    }
    /// <summary>
    /// Heals only after the fade clears, then ends the action in the same call, because the
    /// limit-break path registers no animation-end listener.
    /// </summary>
    void OnFadeOutEnd()
    {
        CampaignController.Instance.banterSystem.PlayGenericBanter("after_ultimate_heal");
        OnEffectHandler();
        End();
    }
    // **************************************************

    void OnEffectHandler()
    {
        // Unhooked first so that later effect events do not heal again.
        m_Source.characterSpriteController.OnEffectEvent.RemoveListener(OnEffectHandler);
        // Charge is added on both paths; a limit break then resets it to 0 after the loop.
        m_Source.AddCharge(m_ChargeIncrease);
        // The base amount is 1 + Int, so Int 6 gives 7. Squire and knight targets take
        // LEUtilities.GetHeal for their character instead.
        heal = GetHealAmount();
        targets = CampaignController.Instance.GetCharactersOfSide(m_Source.BattleSide);
        foreach (CampaignCharacterController t in targets)
        {
            if (t == CampaignController.Instance.squire)
            {
                heal = LEUtilities.GetHeal(CampaignCharacter.SQUIRE);
            }
            else if (t == CampaignController.Instance.knight)
            {
                heal = LEUtilities.GetHeal(CampaignCharacter.HUGH);
            }
            if (isLimitBreak)
            {
                // A limit break doubles the heal and gives each target a ResistanceUp stat buff
                // with duration 3 and value 10.
                heal *= 2;
                Effect e = new Effect();
                e.effectType = (int)EffectType.StatBuff;
                e.stat = (int)StatusEffect.ResistanceUp;
                e.sourceID = m_Source.EntityID;
                e.duration = 3;
                e.value1 = 10;
                e.displayNumberType = 1;
                t.ApplyStatusEffect(e);

                if (m_Source.CharacterData.Int == 8)
                {
                    e.value1 = 15;
                }
                else if (m_Source.CharacterData.Int == 9)
                {
                    e.value1 = 20;
                }
                else if (m_Source.CharacterData.Int == 10)
                {
                    e.value1 = 25;
                }
            }
            t.Heal(heal);
        }

        if (isLimitBreak)
        {
            m_Source.SetCharge(0);
        }
        // Refreshes the campaign UI once, after all targets are healed.
        CampaignController.Instance.UpdateUI();
    }
    
    public int GetHealAmount()
    {
        return 1 + m_Source.CharacterData.Int;
    }

    /// <summary>
    /// Ends on the first animation end after Do, whatever its ID.
    /// </summary>
    void OnAnimationEndHandler(int animID)
    {
        m_Source.characterSpriteController.OnAnimationEndEvent.RemoveListener(OnAnimationEndHandler);
        End();
    }

    /// <summary>
    /// The heal limit break unlocks at an Int of 7 or more.
    /// </summary>
    public override bool IsUltimateUnlocked()
    {
        if (m_Source.CharacterData.Int >= 7)
        {
            return true;
        }
        return false;
    }
    
    public override bool IsReady(bool isLimitBreak = false)
    {
        return base.IsReady(isLimitBreak);
    }
}
