using UnityEngine;
using UnityEngine.Events;
using YYMessages;

public class CharacterAnimationEvent : UnityEvent<int, CampaignCharacterController> { }
