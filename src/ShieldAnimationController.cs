/*
 * Plays a character's barrier animation. Init subscribes to the character's damage and
 * status-removal events. A hit plays state 1 while the character lives and the break state 2
 * otherwise, and removal of the Barrier effect also breaks it. AnimationEnd destroys the object,
 * and OnDestroy then unsubscribes.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShieldAnimationController : MonoBehaviour
{
	[SerializeField] Animator animator;
	[SerializeField] GameObject breakParticle;
	[SerializeField] List<AnimationSpriteLoader> spriteLoaders = new List<AnimationSpriteLoader>();

	CampaignCharacterController character;

	public void Init (CampaignCharacterController character)
	{
		// Without a character nothing is subscribed, which matches the null check in OnDestroy.
		if (character == null)
			return;

		this.character = character;
		this.character.DamageReceivedEvent += OnHurtHandler;
		this.character.CharacterData.CharacterActiveStatusEffects.EffectRemoved += OnStatusRemoved;

		BELRENEXSingletonBase<SoundService>.Instance.PlaySFX ("BarrierAppearSFX");       
        
		foreach (AnimationSpriteLoader l in spriteLoaders) {
			l.LoadSprites ();
		}
	}
	
    public void OnHurtHandler(params object[] param)
    {
        animator.SetTrigger("Reset");
        // Expects the damaged character as the first argument.
        if ((param[0] as CampaignCharacterController).CharacterData.IsAlive)
        {
            BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("ShieldHitSFX");
			animator.SetInteger("State", 1);
        }
        else
        {
			if (breakParticle != null) {
				breakParticle.SetActive (true);
			}
            BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("BarrierBreakSFX");
			animator.SetInteger("State", 2);
        }
    }

    public void OnStatusRemoved(StatusEffect statusEffect)
    {
        if (statusEffect == StatusEffect.Barrier)
        {
			if (breakParticle != null) {
				breakParticle.SetActive (true);
			}

			BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("BarrierBreakSFX");
			animator.SetInteger("State", 2);
        }

    }

	public void AnimationEnd()
	{
		Destroy (gameObject);
	}

	void OnDestroy () {
		if (character == null)
			return;

		// Unsubscribing keeps the character's events from holding handlers of a destroyed
		// component.
		character.DamageReceivedEvent -= OnHurtHandler;
		character.CharacterData.CharacterActiveStatusEffects.EffectRemoved -= OnStatusRemoved;
	}
}
