/*
 * Resolves an attack in two phases. `Do` picks the target, computes damage and starts an
 * animation. `OnAttackHandler` applies the hits when that animation ends. `OnEndHandler` ends the
 * action once the target's damage animation finishes. Cheer, protect, ferocity and bravado
 * statuses are read in `Do` and kept in fields so the later handlers can use them. When the knight
 * attacks under an ultimate cheer, control runs through a popup, a white fade and an optional
 * video before the same hit logic runs.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;

public class AttackAction : CampaignAction
{
    /// <summary>
    /// Set in `Do` and read by the animation handlers. These values describe only the attack
    /// currently in progress.
    /// </summary>
    StatusEffectObject cheerStatus;   
    StatusEffectObject protectStatus;
    StatusEffectObject bravadoStatus;

    public AttackAction(string name, string limitBreakName, string description, string actionString, int cooldown, int initialCooldown, int chargeIncrease, int initialWeight, int weightIncrease, int resetWeight, string attribute)
        : base(name, limitBreakName, description, actionString, cooldown, initialCooldown, chargeIncrease, initialWeight, weightIncrease, resetWeight, attribute)
    {
        
    }

    public override void Do()
    {
        // `base.Do` resets the cooldown and registers this as the source's current action before
        // targeting starts.
        base.Do();
        m_Target = m_Source.GetTarget();

        cheerStatus = m_Source.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Cheered);
        protectStatus = m_Target.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Protected);        

        // The knight's damage comes from `LEUtilities.GetAtk` rather than from its character data.
        int damage = m_Source.CharacterData.Atk;
        if (m_Source == CampaignController.Instance.knight)
        {
            damage = LEUtilities.GetAtk(null);
        }

        if (cheerStatus != null)
        {
            // The Cheered multiplier is truncated to int. For example, 15 attack times a `value1`
            // of 2 gives 30. `CheerAction` sets `value1` to 2 for its ultimate and 1 otherwise.
            damage = (int)(damage * cheerStatus.value1);
        }

        //retarget to the protector if there is one
        if (protectStatus != null)
        {
            CampaignCharacterController tProtector = CampaignController.Instance.FindCharacter(protectStatus.sourceID);

            //if protector have health or override had been enabled
            if (tProtector.CharacterData.HP > 1 || protectStatus.value2 == 1)
            {
                m_Target = tProtector;
            }
            else
            {
                protectStatus = null;
            }
        }

        // Ferocity grows only while the same target is hit repeatedly. The first hit creates the
        // effect without doubling. The second hit doubles once (×2) and the third doubles twice
        // (×4). Each hit also resets the duration to 5.
        if (m_Attribute == "stack")
        {
            StatusEffectObject seo = m_Source.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Ferocity);
            if (seo != null)
            {
                Debug.Log("Has Damage Stack");
                //check if we target the stacking again
                if (m_Target.EntityID == seo.targetID)
                {
                    for (int i = 0; i < seo.value1; i++)
                    {
                        damage *= 2;
                    }
                    seo.value1++;
                    seo.stacks++;
                    seo.duration = 5;
                }
                //else remove and reset stack
                else
                {
                    // Switching targets resets the stack. `CreateDamageStackEffect` reads
                    // `m_Target`, so it must run after the protector retargeting above.
                    m_Source.RemoveStatusEffect(seo);
                    m_Source.ApplyStatusEffect(CreateDamageStackEffect());
                }

            }
            else
            {
                m_Source.ApplyStatusEffect(CreateDamageStackEffect());
            }
        }


        // Holds the damage before protection. Protection scaling is applied later, in
        // `OnAttackHandler`.
        damageDone = damage;

        PrintActionString();

        //play charge animation when cheered
        if (cheerStatus != null)
        {
            if (m_Source == CampaignController.Instance.knight)
            {
                if (cheerStatus.value2 == 1)
                {
                    m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.CHARGE);
                    BELRENEXSingletonBase<PopupService>.Instance.ShowCampaignPreLevel3Skill(CampaignPreLevel3Skill.CharacterPortrait.Knight, CampaignPreLevel3Skill.BGColor.Red, OnChargeAnimationEndhandler);

                }
                else
                {
                    m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.ATTACK2);
                    m_Source.characterSpriteController.OnAnimationEndEvent.AddListener(OnAttackHandler);
                }
            }
            else
            {
                m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.ATTACK);
                m_Source.characterSpriteController.OnAnimationEndEvent.AddListener(OnAttackHandler);
            }
        }
        else
        {
            m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.ATTACK);
            m_Source.characterSpriteController.OnAnimationEndEvent.AddListener(OnAttackHandler);
        }
        
    }


    /// <summary>
    /// A new stack always starts at `value1` 1 and duration 5, is tied to the current target, and
    /// shows no floating number.
    /// </summary>
    public Effect CreateDamageStackEffect()
    {
        Effect effect = new Effect();
        effect.effectType = (int)EffectType.Status;
        effect.stat = (int)StatusEffect.Ferocity;
        effect.value1 = 1;
        effect.stacks = 1;
        effect.duration = 5;
        effect.displayNumberType = (int)StatusEffectObject.DisplayNumberType.None;

        effect.targetID = m_Target.EntityID;
        effect.sourceID = m_Source.EntityID;
        return effect;
    }

    /// <summary>
    /// The listener fires on every animation end, so it filters for ATTACK and ATTACK2 and removes
    /// itself to run only once. The ultimate path calls it directly with ATTACK.
    /// </summary>
    void OnAttackHandler(int anim)
    {
        if(anim == (int)CampaignSpriteStates.ATTACK || anim == (int)CampaignSpriteStates.ATTACK2)
        {
            m_Source.characterSpriteController.OnAnimationEndEvent.RemoveListener(OnAttackHandler);

            // Charge is added before any hits land.
            m_Source.AddCharge(m_ChargeIncrease);

            // Completion waits for the target's damage animation. This hooks only `m_Target`, even
            // when a cheered attack hits the whole side; it is hooked before the hit, since an
            // invulnerable target reports the end at once.
            m_Target.DamageRecievedAnimationEndEvent += OnEndHandler;

            //attack all enemy is attacker cheered
            if (cheerStatus != null)
            {
                // A cheered attack hits every character on the opposite side with the same damage,
                // ignoring bravado and protection. With `value2` > 0, the damage lands as 10 hits
                // spread over one second.
                List<CampaignCharacterController> characters = CampaignController.Instance.GetCharactersOfSide(m_Source.GetOppositeSide(), m_Source);
                if (cheerStatus.value2 > 0)
                {
                    foreach(CampaignCharacterController c in characters)
                    {
                        m_Source.Attack(c, damageDone, 10, 1f);
                    }
                }
                else
                {
                    foreach(CampaignCharacterController c in characters)
                    {
                        m_Source.Attack(c, damageDone);
                    }
                }
                
            }
            else
            {
                bravadoStatus = m_Target.CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Bravado);
                if (bravadoStatus != null)
                {
                    Debug.Log("bravado " + damageDone);
                    m_Target.Heal(damageDone);
                    m_Source.Attack(m_Target, 0);
                }
                else
                {
                    if (protectStatus != null)
                    {
                        damageDone = (int)(protectStatus.value1 * damageDone);
                        // The protector always survives with at least 1 HP. For example, with
                        // `value1` 0.5, 30 damage becomes 15; if the protector has 10 HP, it is
                        // capped at 9.
                        if (damageDone >= m_Target.CharacterData.HP)
                        {
                            damageDone = m_Target.CharacterData.HP - 1;
                        }
                    }
                    Debug.Log("no bravado " + damageDone);
                    m_Source.Attack(m_Target, damageDone);
                }
            }
        }
    }

    /// <summary>
    /// Unsubscribes first, so `End` fires once per attack.
    /// </summary>
    void OnEndHandler(params object[] param)
    {
        m_Target.DamageRecievedAnimationEndEvent -= OnEndHandler;
        CampaignController.Instance.UpdateUI();
        End();
    }

    /// <summary>
    /// After the pre-skill popup, the CHARGEJUMP sprite plays and the screen fades to white over 1
    /// second before the video step.
    /// </summary>
    void OnChargeAnimationEndhandler()
    {
        m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.CHARGEJUMP);
        CampaignController.Instance.CampaignUIController.Fade(Color.white, true, new UnityAction(OnChargeJumpAnimationEnd), 1.0f);
    }

    /// <summary>
    /// The first callback hides the campaign canvas during the video. The second restores it,
    /// disables controls, hooks a one-shot attack-done handler, and then runs the normal hit logic.
    /// </summary>
    void OnChargeJumpAnimationEnd()
    {
        BELRENEXAction preffectCallback = new BELRENEXAction((param) => {
            CampaignController.Instance.CampaignUIController.GetComponent<Canvas>().enabled = false;
        });

        BELRENEXAction postEffectCallback = new BELRENEXAction((param) => {

            CampaignController.Instance.CampaignUIController.GetComponent<Canvas>().enabled = true;

            CampaignController.Instance.SetControlsActive(false);
            // Declared before it is assigned so the lambda can refer to itself and unsubscribe.
            BELRENEXAction cheeredAttackDoneCallback = null;
            cheeredAttackDoneCallback     = new BELRENEXAction((param2) =>
            {
                m_Source.AttackDoneEvent -= cheeredAttackDoneCallback;

                m_Source.characterSpriteController.ChangeState(CampaignSpriteStates.IDLE);
                // After the ultimate hits, the sprite returns to idle, the screen fades back from
                // white, and the "after_ultimate_attack" banter is attempted.
                CampaignController.Instance.CampaignUIController.Fade(Color.white, false,  delegate() {
                    CampaignController.Instance.banterSystem.PlayGenericBanter("after_ultimate_attack");
                }, 1.0f);

            });

            m_Source.AttackDoneEvent += cheeredAttackDoneCallback;

            OnAttackHandler((int)CampaignSpriteStates.ATTACK);
        });
        
        // `GetInt` returns 0 for a missing key, so the video plays unless the skip preference has
        // been set to a non-zero value.
        if (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "SkipVideo") == 0)
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowVideoPopup("cheer", true, false, preffectCallback, postEffectCallback);
        }
        else
        {
            postEffectCallback.Invoke();
        }
    }
}
