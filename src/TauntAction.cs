/*
 * Makes the source taunt. Every ally except the source gains Protected, and the source stays out
 * front in ENDURE until the campaign's action queue clears, then jumps back. A plain taunt jumps
 * in, plays TAUNT1 and TAUNT2, and applies the status at TAUNT1's effect frame. A limit break
 * plays a skill popup, a one-second endure, a limit-break jump, a white fade and an optional
 * video, then applies a stronger status and adds Bravado to the source. On both paths
 * OnEffectHandler registers this action as pending and listens for the queue-cleared event, and
 * OnJumpOutEndHandler removes it from pending once the jump back ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class TauntAction : CampaignAction
{
    public TauntAction(string name, string limitBreakName, string description, string actionString, int cooldown, int initialCooldown, int chargeIncrease, int initialWeight, int weightIncrease,int resetWeight, string attribute) : base(name,limitBreakName, description, actionString, cooldown, initialCooldown, chargeIncrease, initialWeight, weightIncrease, resetWeight, attribute) { }
    public override void Do()
    {
        base.Do();
        PrintActionString();
        
        // SET ACTION AS LIMIT BREAK
        if (m_Source.CharacterData.Charge >= m_Source.CharacterData.MaxCharge && IsUltimateUnlocked() && limitBreakMode)
        {
            // A limit break needs full charge, a Str of at least 7 and limitBreakMode on; the
            // popup callback takes over from here.
            isLimitBreak = true;
            CampaignController.Instance.banterSystem.PlayGenericBanter("ultimate_taunt");
            m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.ENDURE);
            BELRENEXSingletonBase<PopupService>.Instance.ShowCampaignPreLevel3Skill(CampaignPreLevel3Skill.CharacterPortrait.Squire, CampaignPreLevel3Skill.BGColor.Blue, OnChargeAnimationEndhandler);
            return;
        }
        
        isLimitBreak = false;
        // Plain taunt: the source jumps forward and continues in OnJumpInEndHandler.
        m_Source.UIController.JumpIn();
        m_Source.UIController.OnAnimationEndEvent.AddListener(OnJumpInEndHandler);
    }
    void OnJumpInEndHandler(int animID)
    {
        // Ends of other animations are ignored, and the listener stays until JUMP ends.
        if(animID == (int)CampaignSpriteStates.JUMP)
        {
            m_Source.UIController.OnAnimationEndEvent.RemoveListener(OnJumpInEndHandler);
            
            // execute this when it is a taunt action on a limit break mode
            if (isLimitBreak)
            {
                m_Source.UIController.ChangeState(CampaignSpriteStates.CHARGE);
                CampaignController.Instance.CampaignUIController.Fade(Color.white, true, OnFadeInEnd, 1f);
                return;
            }

            // The effect frame of TAUNT1 applies Protected.
            m_Source.UIController.ChangeState(CampaignSpriteStates.TAUNT1);
            m_Source.UIController.OnEffectEvent.AddListener(OnEffectHandler);
        }
    }

    void OnChargeAnimationEndhandler()
    {
        m_Source.StartCoroutine(ChargeAndJump());
    }
    IEnumerator ChargeAndJump()
    {
        // Holds ENDURE for one second, then starts LIMITBREAK_JUMP and the white fade together.
        float endureDuration = 1f;
        float time = 0;
        m_Source.UIController.ChangeState(CampaignSpriteStates.ENDURE);
        time = 0;
        while (time < endureDuration)
        {
            time += Time.deltaTime;
            yield return null;
        }
        time = 0;
        m_Source.UIController.ChangeState(CampaignSpriteStates.LIMITBREAK_JUMP);

        m_Source.UIController.OnAnimationEndEvent.AddListener(LimitBreakJumpDone);
        CampaignController.Instance.CampaignUIController.Fade(Color.white, true, OnFadeInEnd, 1f);
    }

    void LimitBreakJumpDone(int animID)
    {
        if (animID != (int)CampaignSpriteStates.LIMITBREAK_JUMP) return;
        
        // deregister
        m_Source.UIController.OnAnimationEndEvent.RemoveListener(LimitBreakJumpDone);

        // Once the limit-break jump ends, the UI controller is moved 4 units right.
        m_Source.UIController.transform.position += new Vector3(4, 0, 0);
    }
    
    void OnFadeInEnd()
    {
        BELRENEXAction showAction = new BELRENEXAction((object[] param) =>
        {
            CampaignController.Instance.CampaignUIController.GetComponent<Canvas>().enabled = false;
        });
        BELRENEXAction hideAction = new BELRENEXAction((object[] param) =>
        {
            CampaignController.Instance.CampaignUIController.GetComponent<Canvas>().enabled = true;
            CampaignController.Instance.CampaignUIController.Fade(Color.white, false, OnFadeOutEnd, 1f);
        });
        
        // Same video gate as the other limit breaks: a SkipVideo of 0 or unset plays the "taunt"
        // video, and any other value runs hideAction at once.
        if (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "SkipVideo") == 0)
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowVideoPopup("taunt", true, false, showAction, hideAction);
        }
        else
        {
            hideAction.Invoke();
        }
    }

    void OnFadeOutEnd()
    {
        // Applies the taunt after the fade, then ends; the source stays pending until the action
        // queue clears.
        OnEffectHandler();
        End();
    }

    void OnEffectHandler()
    {
        m_Source.UIController.OnEffectEvent.RemoveListener(OnEffectHandler);
        List<CampaignCharacterController> targets = CampaignController.Instance.GetCharactersOfSide(m_Source.BattleSide);
        // The source is left out, so only its allies are protected.
        targets.Remove(m_Source);
        foreach (CampaignCharacterController t in targets)
        {
            Effect e = new Effect();
            e.effectType = (int)EffectType.Status;
            e.stat = (int)StatusEffect.Protected;
            e.sourceID = m_Source.EntityID;
            // Protected carries value1 1; a limit break also sets value2 to 1 and gives the source
            // Bravado.
            e.value1 = 1;

            if (isLimitBreak)
            {
                e.value2 = 1;
                Effect s = new Effect();
                s.effectType = (int)EffectType.Status;
                s.stat = (int)StatusEffect.Bravado;
                s.sourceID = m_Source.EntityID;
                m_Source.ApplyStatusEffect(s);
            }

            t.ApplyStatusEffect(e);
        }

        if (isLimitBreak)
        {
            // A limit break empties the charge; a plain taunt adds charge.
            m_Source.SetCharge(0);
        }
        
        else
        {
            m_Source.AddCharge(m_ChargeIncrease);
        }
        
        CampaignController.Instance.UpdateUI();

        // lock source into endure until all actions in queue are done, then take damage
        CampaignController.Instance.AddPendingAction(this);
        // The action is registered as pending, and the queue-cleared event triggers the jump back.
        CampaignController.Instance.OnActionsQueueClearedEvent.AddListener(OnActionsQueueClearedEventHandler);
        
        // The source's animation end drives the HURT handling and the TAUNT1 to TAUNT2 to End
        // sequence.
        m_Source.characterSpriteController.OnAnimationEndEvent.AddListener(OnAnimationEndHandler);
    }
    void OnAnimationEndHandler(int animID)
    {
        if(animID == (int)CampaignSpriteStates.HURT)
        {
            Debug.Log("HurtCallback");
            // On HURT, a source above 1 HP returns to ENDURE. At 1 HP or less, it stops waiting
            // for the queue, drops Bravado and jumps back early.
            if (m_Source.CharacterData.HP > 1)
            {
                m_Source.UIController.ChangeState(CampaignSpriteStates.ENDURE);
            }
            else
            {
                // only deregister yourself
                CampaignController.Instance.RemovePendingAction(this);
                
                CampaignController.Instance.OnActionsQueueClearedEvent.RemoveListener(OnActionsQueueClearedEventHandler);
                m_Source.characterSpriteController.OnAnimationEndEvent.RemoveListener(OnAnimationEndHandler);
                StatusEffectObject bravado = m_Source.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Bravado);
                if (bravado != null)
                {
                    m_Source.CharacterData.CharacterActiveStatusEffects.RemoveStatusEffect(bravado);
                }
                
                m_Source.UIController.JumpBack();
                m_Source.UIController.OnAnimationEndEvent.AddListener(OnJumpOutEndHandler);
            }
        }
        else
        {
            // do not do animation if it is limit breaker
            if (!isLimitBreak)
            {
                // Plain taunt only: TAUNT1 leads into TAUNT2, and the end of TAUNT2 ends the
                // action while the source remains pending.
                if (animID == (int)CampaignSpriteStates.TAUNT1)
                {
                    m_Source.UIController.ChangeState(CampaignSpriteStates.TAUNT2);
                }
                else if (animID == (int)CampaignSpriteStates.TAUNT2)
                {
                    End();
                }
            }
        }
    }
    
    void OnJumpOutEndHandler(int animID)
    {
        if(animID == (int)CampaignSpriteStates.JUMP)
        {
            // Keyed on limitBreakMode, so the after-ultimate banter depends on the mode and not on
            // whether this use was a limit break.
            if (limitBreakMode)
            {
                Debug.Log("Test");
                CampaignController.Instance.banterSystem.PlayGenericBanter("after_ultimate_taunt");
            }
            m_Source.UIController.OnAnimationEndEvent.RemoveListener(OnJumpOutEndHandler);
            m_Source.UIController.ChangeState(CampaignSpriteStates.IDLE);
            // Last step of both paths: the source is idle again and this action is no longer
            // pending.
            CampaignController.Instance.RemovePendingAction(this);
        }
    }

    void OnActionsQueueClearedEventHandler()
    {
        
        Debug.Log("Queue empty");
        // Unhooks itself and the HURT handler, removes Bravado if present and starts the jump
        // back.
        CampaignController.Instance.OnActionsQueueClearedEvent.RemoveListener(OnActionsQueueClearedEventHandler);
        m_Source.characterSpriteController.OnAnimationEndEvent.RemoveListener(OnAnimationEndHandler);

        StatusEffectObject bravado = m_Source.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Bravado);
        if (bravado != null)
        {
            m_Source.CharacterData.CharacterActiveStatusEffects.RemoveStatusEffect(bravado);
        }
                
        m_Source.UIController.JumpBack();
        m_Source.UIController.OnAnimationEndEvent.AddListener(OnJumpOutEndHandler);
    }

    public override bool IsUltimateUnlocked()
    {
        if (m_Source.CharacterData.Str >= 7)
        {
            return true;
        }
        return false;
    }

    public override bool IsReady(bool isLimitBreak = false)
    {
        // Ready only with a cooldown of 0 or less. A limit break then needs a Str of 7 or more,
        // and a plain taunt needs HP above 1, so a source at 1 HP cannot taunt. base.IsReady is
        // not called.
        if (m_CurrentCooldown <= 0)
        {
            if (isLimitBreak)
            {
                if (IsUltimateUnlocked())
                {
                    return true;
                }
            }
            else
            {
                if (m_Source.CharacterData.HP > 1)
                {
                    return true;
                }
            }
        }

        return false;
    }
}
