/*
 * Drives one combatant in a campaign battle: it wraps a CampaignCharacterData for the numbers and
 * a CharacterSpriteController for visuals and sound. Incoming damage goes through ReceiveDamage,
 * which applies status modifiers, updates HP and starts the hurt animation. The outcome events
 * (death, low HP, critical hit) are raised only when that animation's end is reported back through
 * OnAnimationEndEvent. Multi-hit attacks reuse the same path from a coroutine. Status effect
 * changes reach the visuals through handlers that Start subscribes to on the character data's
 * effect list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Events;

public class CampaignCharacterController : MonoBehaviour {

	/// <summary>
	/// Backing fields exposed by the properties below, kept serialized so they can be set in the
	/// Inspector.
	/// </summary>
	[SerializeField] protected int _EntityID;
	[SerializeField] protected BattleSide _BattleSide;
	[SerializeField] protected CampaignCharacterData _CharacterData;
	/// <summary>
	/// Passed to targets by Attack so they can choose the impact sound and particle for this
	/// attacker.
	/// </summary>
	[SerializeField] public HitType m_hitType;

    public int selectActionChance = 0;
    public bool hideHP = false;
    public bool fadeOnDeath = true;
    public CharacterSpriteController characterSpriteController;
    public FieldPosition fieldPosition;
    public IMobBehavior mobBehavior;
    public EnemyType m_enemyType;
    public bool hpTextUnknown = false;
    public List<CampaignAction> actions = new List<CampaignAction>();

    protected CampaignAction currentCampaignAction;
    /// <summary>
    /// The hurt-animation listener still waiting for its HURT end, kept so a newer hit can
    /// unsubscribe it before adding its own.
    /// </summary>
    private UnityAction<int> activeHurtCallback;

    // Events
    [HideInInspector]
    public UnityIntEvent OnStatusEffectAppliedEvent = new UnityIntEvent();
    [HideInInspector]
    public UnityEvent OnChargeChangedEvent = new UnityEvent();

    public event BELRENEXAction DamageReceivedEvent;
    public event BELRENEXAction DamageRecievedAnimationEndEvent;
    public event BELRENEXAction CriticalHitEvent;
    public event BELRENEXAction LowHPReachedEvent;
    public event BELRENEXAction AttackDoneEvent;
    public event BELRENEXAction HealedEvent;
    public event BELRENEXAction OnDeathEvent;

    // Properties
    public int EntityID {
		get { return _EntityID; }
		set { _EntityID = value; } 
	}

	public BattleSide BattleSide {
		get { return _BattleSide; }
		set { _BattleSide = value; } 
	}

	public CampaignCharacterData CharacterData {
		get { return _CharacterData; }
		set { _CharacterData = value; }
	}

    public bool IsAlive {
		// Delegates to the data object, so CharacterData must be assigned before this is read.
		get { return CharacterData.IsAlive; }
	}

	public virtual void Initialize() {
		if (characterSpriteController == null) {
			// Falls back to a child search when nothing was wired in the Inspector, the same lazy
			// lookup that OnEnable and UIController use.
			characterSpriteController = GetComponentInChildren<CharacterSpriteController>(); 
		}

        // Passing false asks for IDLE without forcing an animator reset.
        characterSpriteController.ChangeState(CampaignSpriteStates.IDLE, false);
    }

    protected virtual void OnEnable() {
        if (characterSpriteController == null) {
            characterSpriteController = GetComponentInChildren<CharacterSpriteController>();
        }
    }

    protected virtual void OnDisable() {

    }

    // Use this for initialization
    void Start () {
		// The handlers only drive visuals; they do not change any battle numbers.
		_CharacterData.CharacterActiveStatusEffects.EffectApplied += OnEffectAppliedHandler;
		_CharacterData.CharacterActiveStatusEffects.EffectRemoved += OnEffectRemovedHandler;
	} 

	// Update is called once per frame
	void Update () {
	}

	public void InitializeBehavior() {
		// Hands this controller to the behavior; GetAction depends on mobBehavior being set and
		// initialized first.
		mobBehavior.Initialize(this);
	}

	public CharacterSpriteController UIController {
		get { 
			if (characterSpriteController == null) {
				characterSpriteController = GetComponentInChildren<CharacterSpriteController>();
			}

			return characterSpriteController;
		}
	}

    public CampaignAction CurrentCampaignAction {
        get { return currentCampaignAction; }
        set { currentCampaignAction = value; }
    }

    /// <summary>
    /// Gets the action.
    /// </summary>
    /// <returns>The action.</returns>
    public CampaignAction GetAction() {
		return mobBehavior.GetAction();
	}

	/// <summary>
	/// Gets the target.
	/// </summary>
	/// <returns>The target.</returns>
	public CampaignCharacterController GetTarget() {
		// Uses the opposite side's list only to find out whether any target exists. A player-side
		// character gets the first entry, while any other side always gets the controller's
		// knight, but only when that list is non-empty.
		BattleSide side = GetOppositeSide ();
		List<CampaignCharacterController> targetCharacters = CampaignController.Instance.GetCharactersOfSide (side, this);
		CampaignCharacterController targetCharacter = null;
		if (targetCharacters == null || (targetCharacters != null && targetCharacters.Count == 0)) {
			return null;
		} else {
			targetCharacter = targetCharacters [0]; 
		}

		if (BattleSide == global::BattleSide.PLAYER) {
			return targetCharacter;
		} else {
			return CampaignController.Instance.knight;
		}

	}

	/// <summary>
	/// Gets the opposite side.
	/// </summary>
	/// <returns>The opposite side.</returns>
	public BattleSide GetOppositeSide() {
		if (BattleSide == global::BattleSide.PLAYER) {
			return global::BattleSide.ENEMY;
		} else {
			return global::BattleSide.PLAYER;
		}
	}

    /// <summary>
    /// Heal the specified value.
    /// </summary>
    /// <param name="value">Value.</param>
    public void Heal(int value) {
		// Adds the raw value; any capping at MaxHP would have to happen inside CharacterData.
		CharacterData.HP += value;
        characterSpriteController.SpawnParticle("fxHealBeam", -1, false);
		BELRENEXSingletonBase<SoundService>.Instance.PlaySFX ("SFX_cam_heal", true);

        if (HealedEvent != null)
        {
            HealedEvent(this, value);
        }
    }

    /// <summary>
    /// Attack the specified target and damage.
    /// </summary>
    /// <param name="target">Target.</param>
    /// <param name="damage">Damage.</param>
    public void Attack(CampaignCharacterController target, int damage) {
		// AttackDoneEvent is raised from ReceiveDamage's callback, which runs synchronously after
		// the damage is applied and not after the hurt animation. It does not run if the target is
		// invulnerable or already dead.
		target.ReceiveDamage (damage, m_hitType, this,() => {
            if (AttackDoneEvent != null) {
                AttackDoneEvent();
            }
        });
	}

	/// <summary>
	/// Attack the specified target, damage, hitCount and duration.
	/// </summary>
	/// <param name="target">Target.</param>
	/// <param name="damage">Damage.</param>
	/// <param name="hitCount">Hit count.</param>
	/// <param name="duration">Duration.</param>
	public void Attack(CampaignCharacterController target, int damage, int hitCount, float duration) {
		// Here AttackDoneEvent waits until the coroutine has delivered every hit.
		target.ReceiveMutlipleHits (damage, hitCount, duration, m_hitType, () => {
            if (AttackDoneEvent != null) {
                AttackDoneEvent();
            }
        });
	}

	/// <summary>
	/// Receives the damage.
	/// </summary>
	/// <param name="damage">Damage.</param>
	/// <param name="hitType">Hit type.</param>
	public void ReceiveDamage(int damage, HitType hitType = HitType.None, CampaignCharacterController sourceCharacter = null, UnityAction callback = null) {
        // Invulnerability is checked first, so nothing else happens: no sound, no HP change and no
        // callback. Only the animation-end event fires, which lets sequences waiting on it
        // continue.
        if (CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Invulnerable) != null) {
            Debug.Log("has Invulnerable");
            if (DamageRecievedAnimationEndEvent != null) {
                DamageRecievedAnimationEndEvent();
            }

            return;
        }

        // Play SFX According to the HitType
        switch (hitType) {
            case HitType.LightPound:
                BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("SFX_cam_poring_impact", true);
                break;
            case HitType.HeavyPound:
                BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("SFX_cam_poringboss_impact", true);
                break;
            case HitType.Slash:
                BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("SFX_cam_poringslash_2", true);
                break;
        }

        // Barrier scales damage by value1, truncated to int: a value1 of 0.5 turns 15 damage into
        // 7. The crit and low-HP checks below use this reduced number.
        StatusEffectObject barrier = CharacterData.CharacterActiveStatusEffects.FindStatusEffectObject(StatusEffect.Barrier);
        if (barrier != null)
        {
            Debug.Log("attack: has barrier");
            damage = (int)( damage * barrier.value1);
            
        }

        // A character that is already dead takes no damage, and neither the callback nor
        // DamageReceivedEvent is raised.
        if (CharacterData.IsAlive) {
            characterSpriteController.SpawnHitParticle(hitType);

            // Check for Critical HIT
            bool criticalhit = ((float)damage / CharacterData.MaxHP) >= 0.20f;
            // Check for LOW HP
            bool lowHPReached = false;
            // True only when this hit crosses the 25% line. With MaxHP 100, going from HP 30 to 20
            // on a 10-damage hit qualifies. Starting at HP 25 does not qualify, nor does ending at
            // exactly 25.
            if ((CharacterData.HP > CharacterData.MaxHP * 0.25f) && (CharacterData.HP - damage < CharacterData.MaxHP * 0.25f) ) {
                lowHPReached = true;
            }

            // Process the damage
            CharacterData.Damage(damage);

            // Enable hurt animation
            UIController.ChangeState (CampaignSpriteStates.HURT, true);
            // Blink
            UIController.BlinkSprite(new Color(1f, 0.4509804f, 0.4509804f), 5.0f, 1);
         
            // A second hit before the first HURT animation ends drops the earlier listener, so the
            // earlier hit's death, low-HP or crit outcome is never raised; only the latest hit's
            // closure is evaluated.
            if (activeHurtCallback != null) {
                UIController.OnAnimationEndEvent.RemoveListener(activeHurtCallback);
            }
            UnityAction<int> hurtCallback = null;
            // Ignores the end of any other animation and waits for HURT. The outcomes are
            // exclusive and checked in this order: death, then low HP, then critical hit (damage
            // of at least 20% of MaxHP, e.g. 20 of 100).
            hurtCallback = delegate(int animID) {
                if (animID == (int)CampaignSpriteStates.HURT) {

                    if (DamageRecievedAnimationEndEvent != null) {
                        DamageRecievedAnimationEndEvent();
                    }

                    // Unsubscribes itself so later HURT animations do not raise these events
                    // again.
                    UIController.OnAnimationEndEvent.RemoveListener(hurtCallback);
                    activeHurtCallback = null;

                    // Check if dead.
                    if (CharacterData.IsDead) {
                        InvokeOnDeath();

                        // Remove all particles and play KO animation.
                        UIController.RemoveAllParticles();
                        UIController.ChangeState(CampaignSpriteStates.KO, false);

                        // The fade is deferred until the KO animation ends; see
                        // OnDeathAnimationEndHandler.
                        UIController.OnAnimationEndEvent.AddListener(OnDeathAnimationEndHandler);
                    }
                    else if(lowHPReached) {
                        // Invoke event when LOW HP
                        if (LowHPReachedEvent != null) {
                            LowHPReachedEvent();
                        }
                    }
                    else if (criticalhit) {
                        // Invoke event when CRITICAL HIT
                        if (CriticalHitEvent != null) {
                            CriticalHitEvent(this);
                        }
                    }
                }
            };
            UIController.OnAnimationEndEvent.AddListener(hurtCallback);
            activeHurtCallback = hurtCallback;

            // Execute callback
            if (callback != null) {
                // Runs right after HP changes, before the hurt animation has played.
                callback();
            }

            // Event
            if (DamageReceivedEvent != null) {
                DamageReceivedEvent(this, damage, sourceCharacter);
            }
        }
	}

    public void OnDeathAnimationEndHandler(int animID) {
        // Waits for the KO animation in particular and removes itself, so the fade starts only
        // once.
        if (animID == (int)CampaignSpriteStates.KO) {
            UIController.OnAnimationEndEvent.RemoveListener(OnDeathAnimationEndHandler);
            if (fadeOnDeath) {
                UIController.FadeSprite();
            }
        }
    }

    /// <summary>
    /// Receives the specified damage spread over hitCount hits within duration.
    /// </summary>
    /// <param name="damage">Damage.</param>
    /// <param name="hitCount">Hit count.</param>
    /// <param name="duration">Duration.</param>
    /// <param name="hitType">Hit type.</param>
    /// <param name="callback">Callback.</param>
    public void ReceiveMutlipleHits(int damage, int hitCount, float duration, HitType hitType = HitType.None, UnityAction callback = null) {
		StartCoroutine(ReceiveMutlipleHitsTask(damage, hitCount, duration, hitType, callback));
	}

	private IEnumerator ReceiveMutlipleHitsTask(int damage, int hitCount, float duration, HitType hitType = HitType.None, UnityAction callback = null) {
		// Splits damage into equal integer hits and puts the remainder on the last one: 10 damage
		// over 3 hits gives 3, 3 and 4. hitCount must be at least 1 because it is a divisor.
		int dmgRemainder = damage % hitCount;
		int dmg = damage / hitCount;

		for (int i = 1; i <= hitCount; i++) {
			if (i == hitCount) {
				// Hits carry no source character or callback, so DamageReceivedEvent reports a
				// null source for each one.
				ReceiveDamage (dmg + dmgRemainder, hitType);
				yield return null;
			} else {
				ReceiveDamage (dmg, hitType);
				// Spaces the hits evenly, e.g. duration 0.9 over 3 hits waits 0.3 s after each of
				// the first two. Only one frame passes after the last hit.
				yield return new WaitForSeconds (duration / (float)hitCount);
			}
		}

		// Execute callback
		if (callback != null) {
			callback();
		}

        // Raised once more after every hit, on top of any raised by each hit's own hurt animation.
        if (DamageRecievedAnimationEndEvent != null) {
            DamageRecievedAnimationEndEvent();
        }
    }

	/// <summary>
	/// Applies the status effect.
	/// </summary>
	/// <param name="statusEffect">Status effect.</param>
	public void ApplyStatusEffect( Effect statusEffect ) {
		
		// The event fires only when the data layer reports that the effect was applied.
		if ( _CharacterData.CharacterActiveStatusEffects.ApplyStatusEffect (statusEffect) ) {
            if (OnStatusEffectAppliedEvent != null) {
                OnStatusEffectAppliedEvent.Invoke(statusEffect.stat);
            }
        }
	}

    /// <summary>
    /// Removes the status effect.
    /// </summary>
    /// <param name="statusEffect">Status effect.</param>
    public void RemoveStatusEffect(StatusEffectObject statusEffect) {
        _CharacterData.CharacterActiveStatusEffects.RemoveStatusEffect(statusEffect);
    }

    public void AddCharge(int charge) {
        _CharacterData.AddCharge(charge);

        if (OnChargeChangedEvent != null) {
            OnChargeChangedEvent.Invoke();
        }
    }

    public void SetCharge(int charge) {
        _CharacterData.SetCharge(charge);

        if (OnChargeChangedEvent != null) {
            OnChargeChangedEvent.Invoke();
        }
    }

    /// <summary>
    /// Raises the effect applied handler event.
    /// </summary>
    /// <param name="statusEffect">Status effect.</param>
    private void OnEffectAppliedHandler( StatusEffect statusEffect ) {
        // Only Barrier, Bravado and Invulnerable have visuals here; every other effect is
        // deliberately a no-op.
        switch (statusEffect) {
			case StatusEffect.Barrier:
                characterSpriteController.SpawnEffectAnimation("Barrier");
                break;
            case StatusEffect.Bravado:
              characterSpriteController.SpawnEffectAnimation("SquireStand");
                break;
            case StatusEffect.Invulnerable:
                characterSpriteController.SpawnParticle("fxArmor");
                break;
            case StatusEffect.Ferocity:
            case StatusEffect.NA:
            case StatusEffect.ATK:
            case StatusEffect.DEF:
            case StatusEffect.ATK_DEF:
            case StatusEffect.SPD:
            case StatusEffect.Sleep:
            case StatusEffect.Stun:
            case StatusEffect.AttackDown:
            case StatusEffect.DefenseDown:
            case StatusEffect.SpeedDown:
            case StatusEffect.OnHit:
            case StatusEffect.Poison:
            case StatusEffect.Wear:
            case StatusEffect.Dispell:
            case StatusEffect.Confusion:
            case StatusEffect.Taunt:
            case StatusEffect.hp:
            case StatusEffect.dp:
            case StatusEffect.sta:
            default:
                break;
        }
	}

    /// <summary>
    /// Raises the effect removed handler event.
    /// </summary>
    /// <param name="statusEffect">Status effect.</param>
    private void OnEffectRemovedHandler( StatusEffect statusEffect ) {
        if (statusEffect == StatusEffect.Invulnerable) {
            // Mirrors the fxArmor particle spawned for Invulnerable in OnEffectAppliedHandler.
            characterSpriteController.RemoveParticle("fxArmor");
        }

    }

    private void InvokeOnDeath() {
        if (OnDeathEvent != null) {
            OnDeathEvent(this);
        }
    }
}
