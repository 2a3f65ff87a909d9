/*
 * Concrete UnityEvent type carrying an integer together with a campaign character controller.
 */
using UnityEngine;
using UnityEngine.Events;

public class CharacterAnimationEvent : UnityEvent<int, CampaignCharacterController> { }
