/*
 * Plays the stand animation tied to a character's Bravado effect. When that effect is removed it
 * switches to state 1. AnimationEnd then destroys the object, and OnDestroy unsubscribes from the
 * effect event.
 */
using UnityEngine;

public class SquireStandAnimationController : MonoBehaviour
{
	[SerializeField] Animator animator;

	CampaignCharacterController character;

	public void Init (CampaignCharacterController character)
	{
		if (character == null)
			return;

		this.character = character;
		this.character.CharacterData.CharacterActiveStatusEffects.EffectRemoved += OnStatusRemoved;
	}
	
    public void OnStatusRemoved(StatusEffect statusEffect)
    {
        if (statusEffect == StatusEffect.Bravado)
        {
			animator.SetInteger("State", 1);
        }
    }

	public void AnimationEnd()
	{
		Destroy (gameObject);
	}

	void OnDestroy () {
		if (character == null)
			return;

		character.CharacterData.CharacterActiveStatusEffects.EffectRemoved -= OnStatusRemoved;
	}
}
