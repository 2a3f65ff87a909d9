/*
 * Steals gold for the source character. It strips Barrier from opposing characters, takes a random
 * share of the gold pots on the field and credits the total when the loot animation ends. Do
 * either plays the plain LOOT animation or, in limit-break mode, a three-stage chain of
 * animations, a skill popup, a white fade and an optional video before the same loot step. loot
 * and targetHasBarrier are reset in Do, filled in OnEffectHandler, and read by
 * OnAnimationEndHandler and by End, which passes targetHasBarrier to OnActionCompleteEvent.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class LootAction : CampaignAction
{
    /// <summary>
    /// Gold gathered in this use; reset to 0 in Do.
    /// </summary>
    int loot;
    /// <summary>
    /// Set when any opposing character lost a Barrier in this use; passed on with the gold and in
    /// the completion event.
    /// </summary>
    bool targetHasBarrier;

    public LootAction(string name, string limitBreakName, string description, string actionString, int cooldown, int initialCooldown, int chargeIncrease, int initialWeight, int weightIncrease, int resetWeight, string attribute) : base(name, limitBreakName, description, actionString, cooldown, initialCooldown, chargeIncrease, initialWeight, weightIncrease, resetWeight, attribute) { }

    public override void Do()
    {
        base.Do();
        loot = 0;
        targetHasBarrier = false;
        
        // SET ACTION AS LIMIT BREAK
        if (m_Source.CharacterData.Charge >= m_Source.CharacterData.MaxCharge && IsUltimateUnlocked() && limitBreakMode)
        {
            // A limit break needs full charge, Str, Int and Cha all at 7 or more, and
            // limitBreakMode on.
            isLimitBreak = true;
            CampaignController.Instance.banterSystem.PlayGenericBanter("ultimate_loot");
            m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.LIMITBREAK_LOOT1);
            m_Source.characterSpriteController.OnAnimationEndEvent.AddListener(OnLimitBreakLoot1Done);
            return;
        }
        
        isLimitBreak = false;
        m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.LOOT);
        m_Source.characterSpriteController.OnEffectEvent.AddListener(OnEffectHandler);
        m_Source.characterSpriteController.OnAnimationEndEvent.AddListener(OnAnimationEndHandler);
    }

    void OnLimitBreakLoot1Done(int animID)
    {
        // This handler does not check animID, so it proceeds on the first animation end after
        // LIMITBREAK_LOOT1 starts.
        m_Source.characterSpriteController.OnAnimationEndEvent.RemoveListener(OnLimitBreakLoot1Done);

        BELRENEXSingletonBase<PopupService>.Instance.ShowCampaignPreLevel3Skill(CampaignPreLevel3Skill.CharacterPortrait.Squire, CampaignPreLevel3Skill.BGColor.Yellow, OnChargeAnimationEndhandler);
    }

    void OnChargeAnimationEndhandler()
    {
        // Popup callback: the effect frame of LIMITBREAK_LOOT2 starts the fade.
        m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.LIMITBREAK_LOOT2);
        m_Source.characterSpriteController.OnEffectEvent.AddListener(OnLimitBreakLoot2EffectHandler);
    }
    void OnLimitBreakLoot2EffectHandler()
    {
        m_Source.characterSpriteController.OnEffectEvent.RemoveListener(OnLimitBreakLoot2EffectHandler);
        // play video if it is ennabled
        CampaignController.Instance.CampaignUIController.Fade(Color.white, true, OnFadeInEnd, 1f);
    }

    void OnFadeInEnd()
    {
        // Same video gate as the other limit breaks. A SkipVideo of 0 or unset plays the "loot"
        // video with the canvas hidden; otherwise hideAction runs at once to fade back.
        BELRENEXAction showAction = new BELRENEXAction((object[] param) =>
        {
            CampaignController.Instance.CampaignUIController.GetComponent<Canvas>().enabled = false;
        });
        BELRENEXAction hideAction = new BELRENEXAction((object[] param) =>
        {
            CampaignController.Instance.CampaignUIController.GetComponent<Canvas>().enabled = true;
            CampaignController.Instance.CampaignUIController.Fade(Color.white, false, OnFadeOutEnd, 1f);
        });
        
        if (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "SkipVideo") == 0)
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowVideoPopup("loot", true, false, showAction, hideAction);
        }
        else
        {
            hideAction.Invoke();
        }
    }

    void OnFadeOutEnd()
    {
        // After the fade, LIMITBREAK_LOOT3 drives the shared effect and animation-end handlers, so
        // both loot paths finish the same way.
        m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.LIMITBREAK_LOOT3);
        m_Source.characterSpriteController.OnEffectEvent.AddListener(OnEffectHandler);
        m_Source.characterSpriteController.OnAnimationEndEvent.AddListener(OnAnimationEndHandler);
    }
    void OnEffectHandler()
    {
        m_Source.characterSpriteController.OnEffectEvent.RemoveListener(OnEffectHandler);
        // Opponents with a Barrier lose it, their BarrierAction cooldown becomes 2, they are
        // dropped from the turn sequence and they play HURT. Opponents without one are only
        // logged.
        List<CampaignCharacterController> targets = CampaignController.Instance.GetCharactersOfSide(m_Source.GetOppositeSide());
        StatusEffectObject barrier = null; 
        foreach (CampaignCharacterController t in targets)
        {
            barrier = t.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Barrier);
            if (barrier != null)
            {
                targetHasBarrier = true;
                t.RemoveStatusEffect(barrier);

                foreach (CampaignAction action in t.actions)
                {
                    if (action is BarrierAction)
                    {
                        // Only the first BarrierAction in the list is changed.
                        action.CurrentCooldown = 2;
                        break;
                    }
                }

                for (int i = 0; i < CampaignController.Instance.characterTurnSequence.Count; i++)
                {
                    if (CampaignController.Instance.characterTurnSequence[i] == t)
                    {
                        // Remove drops the first matching entry; the loop only checks that one
                        // exists.
                        CampaignController.Instance.characterTurnSequence.Remove(t);
                        break;
                    }
                }
                
                t.characterSpriteController.ChangeState(CampaignSpriteStates.HURT);
            }
            else
            {
                Debug.Log("no barrier");
            }
        }

        // Distinct pots to collect in this use.
        List<GoldPot> uniqueGolds = new List<GoldPot>();
        // pick a few bags at random
        int num = 0;

        // With more than 3 pots, 30% are taken (50% on a limit break), rounded down: 10 pots give
        // 3, or 5 on a limit break, and 4 pots give 1. With 1 to 3 pots, exactly one is taken at
        // random; with none, loot stays 0.
        if (CampaignController.Instance.goldpots.Count > 3)
        {
            float percent = 0.3f;
            if (isLimitBreak)
            {
                percent = 0.5f;
            }

            num =(int) (CampaignController.Instance.goldpots.Count * percent);
            for (int i = 0; i < num; i++)
            {
                int n = UnityEngine.Random.Range(0, CampaignController.Instance.goldpots.Count);
                if (!uniqueGolds.Contains(CampaignController.Instance.goldpots[n]))
                {
                    uniqueGolds.Add(CampaignController.Instance.goldpots[n]);
                }
                else
                {
                    // A repeated pick retries the same slot. The loop ends once num distinct pots
                    // are chosen, which is possible because num is below the pot count.
                    i--;
                }
            }
        }
        else if (CampaignController.Instance.goldpots.Count> 0)
        {
            int n = UnityEngine.Random.Range(0, CampaignController.Instance.goldpots.Count);
            uniqueGolds.Add(CampaignController.Instance.goldpots[n]);
        }
        
       

        foreach (GoldPot gold in  uniqueGolds)
        {
            loot += gold.gold;
            // Each taken pot leaves goldpots and its animation moves it toward the source's
            // sprite.
            CampaignController.Instance.goldpots.Remove(gold);
            gold.goldPotAnimationController.CollectPot(Source.characterSpriteController .characterSpriteRenderer.transform);
        }
        
        if (isLimitBreak)
        {
            // A limit break doubles the gold and empties the charge; a plain loot adds charge
            // instead.
            loot *= 2;
            m_Source.SetCharge(0);
        }
        else
        {
            m_Source.AddCharge(m_ChargeIncrease);
        }
    }

    void OnAnimationEndHandler(int animId)
    {
        m_Source.characterSpriteController.OnAnimationEndEvent.RemoveListener(OnAnimationEndHandler);
        // Gold is credited only here, at the animation end, together with whether a barrier was
        // broken, and is then shown as a yellow floating number.
        CampaignController.Instance.AddGold(loot,targetHasBarrier);
        CampaignController.Instance.CampaignUIController.SpawnInfoParticle(m_Source, loot.ToString(), Color.yellow,3, 0);
        
        BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("SFX_cam_loot_cash");
        m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.IDLE);
        CampaignController.Instance.UpdateUI();
        CampaignController.Instance.OnLoot();
        // Keyed on limitBreakMode rather than isLimitBreak.
        if (limitBreakMode)
        {
            CampaignController.Instance.banterSystem.PlayGenericBanter("after_ultimate_loot");
        }
        
        End();
    }

    public override bool IsUltimateUnlocked()
    {
        if (m_Source.CharacterData.Str >= 7 && m_Source.CharacterData.Int >= 7 && m_Source.CharacterData.Cha >= 7)
        {
            return true;
        }
        return false;
    }

    public override bool IsReady(bool isLimitBreak = false)
    {
        return base.IsReady(isLimitBreak);
    }

    public override void End()
    {
        // Replaces the base End: clears forcedUltimate and sends both this action and
        // targetHasBarrier in the event payload.
        forcedUltimate = false;
        OnActionCompleteEvent.Invoke(new object[] { this, targetHasBarrier });
    }
}
