/*
 * Shows a battle character's state and lands hits from its current action. ChangeSpriteToState
 * uses the state's integer value both as the index into unitSprites and as the animator's State
 * parameter. SpawnHitParticle walks the targets of the parent controller's action, then applies
 * and clears each target's pending damage through DamageTarget.
 */
using UnityEngine;

public class BattleCharacterUIController : MonoBehaviour {
	
	public SpriteRenderer mainSprite;
	public RPGSpriteStates spriteState;
	public Sprite[] unitSprites;
    public Sprite[] unitAnimations;
    public Animator animatorPlayer;
	public GameObject particleSystem;
	
	void Start () {
		
	}
	
	void Update () {
		
	}
	
	/// <summary>
	/// Changes the sprite to state.
	/// </summary>
	/// <param name="newState">New state.</param>
	public void ChangeSpriteToState(RPGSpriteStates newState){
		mainSprite.sprite = unitSprites [(int)newState];
		spriteState = newState;
        if (animatorPlayer == null)
        {
            animatorPlayer = GetComponent<Animator>();
        }

        animatorPlayer.SetInteger("State", (int)newState);
    }

    /// <summary>
    /// Applies the pending damage to each target of the current action.
    /// </summary>
    public void SpawnHitParticle(){
		foreach(RPGCharacterController target in GetComponentInParent<RPGCharacterController>().CharacterAction.target){
			DamageTarget(target.GetComponentInParent<RPGCharacterController>().PendingDamage, target);
			// Clearing it keeps a later call from applying the same damage twice.
			target.GetComponentInParent<RPGCharacterController>().PendingDamage = 0;
		}
	}

	/// <summary>
	/// Damages the target.
	/// </summary>
	/// <param name="source_damage">Source_damage.</param>
	/// <param name="target">Target.</param>
	public void DamageTarget(float source_damage, RPGCharacterController target){
		// Defense is subtracted first: 10 damage against 4 defense removes 6 HP and shows HURT
		// with a particle, while 3 damage shows DEFEND and leaves HP unchanged. A knocked-out
		// target is left untouched in both cases.
		float source_damageDiff = source_damage - target.rpgCharacterData.Defense;
		if (source_damageDiff <= 0 && target.UIController.spriteState != RPGSpriteStates.KO) {
			target.CharacterAction = GetComponentInParent<RPGCharacterController>().CharacterAction;
			target.UIController.ChangeSpriteToState(RPGSpriteStates.DEFEND);
			return;
		}
		if (target.UIController.spriteState != RPGSpriteStates.KO) {
			target.rpgCharacterData.HP = target.rpgCharacterData.HP - source_damageDiff;
			Instantiate(particleSystem, target.UIController.gameObject.transform);
			target.CharacterAction = GetComponentInParent<RPGCharacterController>().CharacterAction;
			target.UIController.ChangeSpriteToState(RPGSpriteStates.HURT);
		}
	}
}
