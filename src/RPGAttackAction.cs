/*
 * Attack action that only sets source, targets and sprite state; all of its behaviour comes from
 * RPGCharacterAction.
 */
using UnityEngine;
using System.Collections.Generic;

public class RPGAttackAction:RPGCharacterAction {

	//Constructor
	public RPGAttackAction(RPGCharacterController _source, List<RPGCharacterController> _target, RPGSpriteStates _animationID){
		AssignParameters (_source,_target,_animationID);
	}
}
