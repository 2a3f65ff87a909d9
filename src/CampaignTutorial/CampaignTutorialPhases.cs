/*
 * Runs the late part of a scripted campaign tutorial as a chain of phase objects.
 * CampaignTutorialPhases keeps one static instance of every phase. InitTutorialPhases must run
 * before Start, because it calls InitPhaseVariables on each phase, and that is where each phase
 * sets its nextPhase and dialogue. A phase subscribes to a game or animation event in InitPhase,
 * then unsubscribes and calls EndPhase when the event arrives; many phases start nextPhase from
 * DeInitPhase. Callbacks that must wait for a later phase are parked in static slots (the floating
 * action and the pending action config) and replayed from there.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using TMPro;

namespace CampaignTutorial
{
	#region "Battle After Warning"
	/// <summary>
	/// Waits for the warning transition to start, then takes over its callback so that it runs only
	/// after the banter that follows.
	/// </summary>
	public class TutorialWaitForWarning : TutorialPhase
	{
		UnityAction prevAction;
		CampaignUIController uiController;
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			nextPhase = CampaignTutorialPhases.phase36_2;
		}
		public override void InitPhase ()
		{
			base.InitPhase();
			uiController =  CampaignController.Instance.CampaignUIController;
			uiController.WarningTransitionController.OnTransitionStartEvent.AddListener(Instance_OnWaveTransitionStartEvent);

		}
		void Instance_OnWaveTransitionStartEvent ()
		{
			Debug.Log("Instance_OnWaveTransitionStartEvent");
			uiController.WarningTransitionController.OnTransitionStartEvent.RemoveListener(Instance_OnWaveTransitionStartEvent);
			// The transition's m_Callback moves into the static floating slot and is cleared on
			// the controller. TutorialAfterWarningTransitionBanter.DeInitPhase later invokes it
			// through DoFloatingAction.
			CampaignTutorialPhases.SetFloatingAction(uiController.WarningTransitionController.m_Callback);
			uiController.WarningTransitionController.m_Callback = null;
			EndPhase();
		}
		public override void DeInitPhase ()
		{
			base.DeInitPhase();
			nextPhase.InitPhase();
		}
	}

	/// <summary>
	/// Waits for the same warning transition to finish, then hands over to the banter in phase41.
	/// </summary>
	public class TutorialWaitForWarningEnd : TutorialPhase
	{
		UnityAction prevAction;
		CampaignUIController uiController;
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			nextPhase = CampaignTutorialPhases.phase41;
		}
		public override void InitPhase ()
		{
			base.InitPhase();
			CampaignController.Instance.CampaignUIController.WarningTransitionController.OnTransitionEndEvent.AddListener(Instance_OnWaveTransitionDoneEvent);
		}
		void Instance_OnWaveTransitionDoneEvent ()
		{
			CampaignController.Instance.CampaignUIController.WarningTransitionController.OnTransitionEndEvent.RemoveListener(Instance_OnWaveTransitionDoneEvent);
			EndPhase();
		}
		public override void DeInitPhase ()
		{
			base.DeInitPhase();
			nextPhase.InitPhase();
		}
	}

	/// <summary>
	/// Plays two lines with keyboard navigation off, then releases the transition callback held by
	/// TutorialWaitForWarning.
	/// </summary>
	public class TutorialAfterWarningTransitionBanter : CampaignNarratePhase
	{
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			// Clearing an existing list keeps a repeated InitPhaseVariables call from adding the
			// lines twice. Every narrate phase here uses the same pattern.
			if(narrateDialogue != null)
				narrateDialogue.Clear();
			else
				narrateDialogue = new List<CampaignSayParams>();
			narrateDialogue.Add(new CampaignSayParams("Squire", "Uhhh… Hugh? Do you hear that?", "TUTORIALBANTERS_SQUIRE_009"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", "Crap! That sound can only mean one thing…", "TUTORIALBANTERS_HUGH_016"));
			nextPhase = CampaignTutorialPhases.phase41_2;
		}
		public override void InitPhase ()
		{
			base.InitPhase();
			InputService.Instance.isKBNavActive = false;
			CampaignController.Instance.CampaignUIController.HideReport();
		}
		public override void DeInitPhase ()
		{
			base.DeInitPhase();
			InputService.Instance.isKBNavActive = true;
			// DoFloatingAction invokes the parked callback at most once, because it clears the
			// slot afterwards. It does nothing if the slot is empty.
			CampaignTutorialPhases.DoFloatingAction();
		}
	}

	/// <summary>
	/// Waits for the next wave to start. The character list passed with the event is ignored.
	/// </summary>
	public class TutorialWaitForWaveTransition2 : TutorialPhase
	{
		UnityAction prevAction;
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			nextPhase = CampaignTutorialPhases.phase42;
		}
		public override void InitPhase ()
		{
			base.InitPhase();
			CampaignController.Instance.OnWaveStartEvent.AddListener(Instance_OnWaveTransitionDoneEvent);
		}
		void Instance_OnWaveTransitionDoneEvent (List<CampaignCharacterController> characters)
		{
			CampaignController.Instance.OnWaveStartEvent.RemoveListener(Instance_OnWaveTransitionDoneEvent);
			EndPhase();
		}
		public override void DeInitPhase ()
		{
			base.DeInitPhase();
			nextPhase.InitPhase();
		}
	}

	public class TutorialAfterMasterSpawnBanter : CampaignNarratePhase
	{
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			if(narrateDialogue != null)
				narrateDialogue.Clear();
			else
				narrateDialogue = new List<CampaignSayParams>();
			narrateDialogue.Add(new CampaignSayParams("Squire", "Hugh, you bastard! I thought you said we’re not going in deep!", "TUTORIALBANTERS_SQUIRE_010"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", "I did! That guy’s not supposed to be here!", "TUTORIALBANTERS_HUGH_017"));
			nextPhase = CampaignTutorialPhases.phase43;
		}
		public override void InitPhase ()
		{
			base.InitPhase();
			InputService.Instance.isKBNavActive = false;
			CampaignController.Instance.CampaignUIController.HideReport();
			// Keyboard navigation and battle controls stay off through the scripted attack.
			// Navigation comes back in TutorialAfterMasterAttackKnightBanter.DeInitPhase, and
			// controls come back in TutorialCheerButton2.InitPhase.
			CampaignController.Instance.SetControlsActive(false);
		}

		public override void DeInitPhase ()
		{
			base.DeInitPhase();
		}
	}

	/// <summary>
	/// Scripts the enemy in slot 2 knocking out the knight in this order: attack animation, damage,
	/// hit, then KO. The phase ends when the KO animation reports its end.
	/// </summary>
	public class TutorialMasterAttackHugh : TutorialPhase
	{
		CharacterSpriteController masterinq;
		CharacterSpriteController knight;
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			nextPhase = CampaignTutorialPhases.phase44;
		}
		public override void InitPhase ()
		{
			base.InitPhase();
			// Requires enemyPositions to have at least three entries, with an assigned character
			// in slot 2.
			masterinq = CampaignController.Instance.enemyPositions[2].AssignedCharacterController.characterSpriteController;
			masterinq.ChangeState(CampaignSpriteStates.ATTACK, false);
			masterinq.OnEffectEvent.AddListener(OnMasterinqAttackEnd);
		}

		public void OnMasterinqAttackEnd()
		{
			masterinq.OnEffectEvent.RemoveListener(OnMasterinqAttackEnd);
			CampaignCharacterController knightController = CampaignController.Instance.knight;
			// The damage is the knight's HP minus one, for example 29 when HP is 30.
			knightController.ReceiveDamage(knightController.CharacterData.HP-1, HitType.HeavyPound);
			knight = knightController.characterSpriteController;
			// Both listeners sit on the same event and filter by animation index. Index 3 switches
			// the knight to KO and index 4 ends the phase, and each listener removes itself only
			// on its own index.
			knight.OnAnimationEndEvent.AddListener(OnKnightHit);
			knight.OnAnimationEndEvent.AddListener(OnKnightKO);
		}

		public void OnKnightHit(int i)
		{
			if(i == 3)
			{
				knight.OnAnimationEndEvent.RemoveListener(OnKnightHit);
				knight.ChangeState(CampaignSpriteStates.KO, false);
			}
		}

		public void OnKnightKO(int i)
		{
			if(i == 4)
			{
				knight.OnAnimationEndEvent.RemoveListener(OnKnightKO);
				EndPhase();
			}	
		}
		public override void DeInitPhase ()
		{
			base.DeInitPhase();
			nextPhase.InitPhase();
		}
	}

	/// <summary>
	/// Four lines of dialogue. DeInitPhase turns back on the keyboard navigation that phase42
	/// switched off, and shows the report again with empty text.
	/// </summary>
	public class TutorialAfterMasterAttackKnightBanter : CampaignNarratePhase
	{
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			if(narrateDialogue != null)
				narrateDialogue.Clear();
			else
				narrateDialogue = new List<CampaignSayParams>();
			narrateDialogue.Add(new CampaignSayParams("Squire", "Hugh, stand up! We need to fight!", "TUTORIALBANTERS_SQUIRE_011"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", "I-I’m sorry, kiddo…", "TUTORIALBANTERS_HUGH_018"));
			narrateDialogue.Add(new CampaignSayParams("Squire", "Damn it! I will not die a virgin!", "TUTORIALBANTERS_SQUIRE_012"));
			narrateDialogue.Add(new CampaignSayParams("Squire", "Not today!!", "TUTORIALBANTERS_SQUIRE_013"));
			nextPhase = CampaignTutorialPhases.phase51;
		}
		public override void InitPhase ()
		{
			base.InitPhase();
			CampaignController.Instance.CampaignUIController.HideReport();
		}
		public override void DeInitPhase ()
		{
			base.DeInitPhase();
			InputService.Instance.isKBNavActive = true;
			CampaignController.Instance.CampaignUIController.ShowReport("");
		}
	}
	#endregion


	#region SECOND CHEER
	/// <summary>
	/// Forces the second cheer. Only skill button 3 can be used and focused, and pressing it queues
	/// a scripted turn for the squire and then the knight.
	/// </summary>
	public class TutorialCheerButton2 : CampaignButtonPhase
	{
		Button.ButtonClickedEvent originalEvent;
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			SetTargetButton(CampaignController.Instance.CampaignUIController.SkillButtons[3].Button);
			maskScale = new Vector2(0.17f, 0.075f);
			SetActionIndex(1);
			nextPhase = CampaignTutorialPhases.phase52;
		}
		NavStartProfile prevNavStart = new NavStartProfile();
		public override void InitPhase ()
		{
			Debug.Log("Test");
			CampaignUIController uiController = CampaignController.Instance.CampaignUIController;
			// The button's listeners are replaced by a new event that holds only DoCheerAction, so
			// the button's usual handlers do not run. The old event is kept in originalEvent.
			originalEvent = uiController.SkillButtons[3].Button.onClick;
			uiController.SkillButtons[3].Button.onClick = new Button.ButtonClickedEvent();
			uiController.SkillButtons[3].Button.onClick.AddListener(DoCheerAction);
			CampaignController.Instance.banterSystem.SetActive(true);
			base.InitPhase();
			CampaignController.Instance.squire.characterSpriteController.ChangeState(CampaignSpriteStates.CHARGE, false);
			// The input manager is shut down and rebuilt with a one-button list. Every argument of
			// the nav start profile is button 3, so navigation cannot move off it.
			CampaignController.Instance.inputManager.DeInit(true);
			uiController.SkillButtons[1].IsInteractable = false;
			uiController.SkillButtons[2].IsInteractable = false;
			uiController.SkillButtons[0].IsInteractable = false;
			List<GameObject> buttons = new List<GameObject>();
			buttons.Add(uiController.SkillButtons[3].Button.gameObject);

			NavStartProfile startProfile = new NavStartProfile(
				uiController.SkillButtons[3].Button, 
				uiController.SkillButtons[3].Button, 
				uiController.SkillButtons[3].Button, 
				uiController.SkillButtons[3].Button);
			
			// The previous profile is saved here and written back in DeInitPhase before
			// base.DeInitPhase runs.
			prevNavStart = CampaignController.Instance.inputManager.navProfile;
			CampaignController.Instance.inputManager.navProfile = startProfile;

			CampaignController.Instance.inputManager.Init(buttons, true);

			CampaignController.Instance.SelectedActionIndex = 3;
			CampaignController.Instance.SetControlsActive(true);
		}
		public override void DeInitPhase ()
		{
			CampaignController.Instance.inputManager.navProfile = prevNavStart;
			base.DeInitPhase();
			CampaignController.Instance.CampaignUIController.SkillButtons[3].IsInteractable = false;
		}

		/// <summary>
		/// Replaces the button's normal handling. It raises OnAnyButtonPressedEvent if that is set,
		/// selects the squire's fourth action, queues the squire and then the knight, and switches
		/// to resolving actions.
		/// </summary>
		void DoCheerAction ()
		{
			if(CampaignController.Instance.OnAnyButtonPressedEvent != null)
			{
				CampaignController.Instance.OnAnyButtonPressedEvent.Invoke();
			}
			CampaignController.Instance.SelectedAction = CampaignController.Instance.squire.actions[3];
			CampaignController.Instance.characterTurnSequence.Add(CampaignController.Instance.squire);
			CampaignController.Instance.characterTurnSequence.Add(CampaignController.Instance.knight);
			CampaignController.Instance.ChangeState(CampaignStates.RESOLVING_ACTIONS);
		}
	}

	/// <summary>
	/// Makes the squire's cheer an ultimate, and holds back the completion of the knight's
	/// following action until DoPendingAction is called.
	/// </summary>
	public class TutorialCheerModify2 : TutorialPhase
	{
		CampaignCharacterController targetController;
		CharacterSpriteController targetUIController;

		UnityAction preStartHandler;
		UnityOnActionComplateEvent preComplateHandler;
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			nextPhase = CampaignTutorialPhases.phase53;
		}
		public override void InitPhase ()
		{
			base.InitPhase();
			targetController = CampaignController.Instance.squire;
			targetUIController = CampaignController.Instance.squire.characterSpriteController;
			CampaignController.Instance.OnAssignCurrentAction += Instance_OnAssignCurrentAction;
			targetUIController.OnAnimationStartEvent.AddListener(JumpBackStartListener);
			targetUIController.OnAnimationEndEvent.AddListener(JumpBackEndListener);
		}

		/// <summary>
		/// Only animation index 18 matters here. Its start turns keyboard navigation off, and its
		/// end (in JumpBackEndListener) ends the phase; other indices are ignored.
		/// </summary>
		void JumpBackStartListener(int i)
		{
			if( i == 18)
			{
				targetUIController.OnAnimationStartEvent.RemoveListener(JumpBackStartListener);
				InputService.Instance.isKBNavActive = false;
			}
		}
		void JumpBackEndListener(int i)
		{
			if(i == 18)
			{
				targetUIController.OnAnimationEndEvent.RemoveListener(JumpBackEndListener);
				EndPhase();
			}
		}

		void Instance_OnAssignCurrentAction (CampaignAction currentAction)
		{
			// Any squire action that arrives before the knight's gets forcedUltimate. Once the
			// knight's action arrives the handler removes itself, so later squire actions stay
			// unchanged.
			if(currentAction.Source == targetController)
			{
				currentAction.forcedUltimate = true;
			}
			if(currentAction.Source == CampaignController.Instance.knight)
			{
				CampaignController.Instance.OnAssignCurrentAction -= Instance_OnAssignCurrentAction;

				// The knight's completion event is swapped for a new one that only calls
				// WaitForAnimationEnd. The original is kept in preComplateHandler so it can be
				// restored.
				preComplateHandler = currentAction.OnActionCompleteEvent;
				currentAction.OnActionCompleteEvent = new UnityOnActionComplateEvent();
				currentAction.OnActionCompleteEvent.AddListener(WaitForAnimationEnd);
			}
		}

		/// <summary>
		/// Expects param[0] to be the completed CampaignAction. It passes that action and its
		/// original completion event to the static pending slot, where DoPendingAction restores and
		/// invokes the event.
		/// </summary>
		public void WaitForAnimationEnd(object[] param)
		{
			CampaignAction toHandle = param[0] as CampaignAction;
			toHandle.OnActionCompleteEvent.RemoveListener(WaitForAnimationEnd);
			CampaignTutorialPhases.SetPendingActionConfig(toHandle, preComplateHandler);
		}

		public override void DeInitPhase ()
		{
			base.DeInitPhase();
			// All four skill buttons are made non-interactable before the next phase starts.
			CampaignController.Instance.CampaignUIController.SkillButtons[0].IsInteractable = false;
			CampaignController.Instance.CampaignUIController.SkillButtons[1].IsInteractable = false;
			CampaignController.Instance.CampaignUIController.SkillButtons[2].IsInteractable = false;
			CampaignController.Instance.CampaignUIController.SkillButtons[3].IsInteractable = false;
			nextPhase.InitPhase();
		}
	}

	/// <summary>
	/// Two lines of dialogue. InitPhase also turns off the banter system that TutorialCheerButton2
	/// switched on.
	/// </summary>
	public class TutorialAfterKnightSuperBanter : CampaignNarratePhase
	{
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			if(narrateDialogue != null)
				narrateDialogue.Clear();
			else
				narrateDialogue = new List<CampaignSayParams>();
			narrateDialogue.Add(new CampaignSayParams("Squire", "Hugh, you weak shit! It’s still alive!", "TUTORIALBANTERS_SQUIRE_014"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", "Shut up! I did my best, okay?!", "TUTORIALBANTERS_HUGH_019"));
			nextPhase = CampaignTutorialPhases.phase54;
		}
		public override void InitPhase ()
		{
			base.InitPhase();
			CampaignController.Instance.CampaignUIController.HideReport();
			CampaignController.Instance.banterSystem.SetActive(false);
		}
		public override void DeInitPhase ()
		{
			base.DeInitPhase();
		}
	}

	/// <summary>
	/// Scripts the enemy in slot 2 killing the squire, and plays the squire's complaint voice.
	/// </summary>
	public class TutorialMasterAttackSquire : TutorialPhase
	{
		CharacterSpriteController masterinq;
		CampaignCharacterController squire;
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			nextPhase = CampaignTutorialPhases.phase55;
		}
		public override void InitPhase ()
		{
			base.InitPhase();
			SoundService.Instance.PlayVoice( AssetBundleConstants.VOICE_ASSETS,"TUTORIALBANTERS_HUGH_020");
			masterinq = CampaignController.Instance.enemyPositions[2].AssignedCharacterController.characterSpriteController;
			masterinq.ChangeState(CampaignSpriteStates.ATTACK, false);
			// Both OnAttackDone and OnSquireKO react to the first animation-end event of any
			// index. This differs from the index-filtered handlers in TutorialMasterAttackHugh.
			masterinq.OnAnimationEndEvent.AddListener(OnAttackDone);

			CampaignController.Instance.squire.characterSpriteController.OnAnimationEndEvent.AddListener(OnSquireKO);
		}

		public void OnAttackDone(int i)
		{
			masterinq.OnAnimationEndEvent.RemoveListener(OnAttackDone);
			squire = CampaignController.Instance.squire;
			// The damage equals the squire's full HP, for example 25 when HP is 25.
			squire.ReceiveDamage(squire.CharacterData.HP, HitType.HeavyPound);
			EndPhase();
		}

		void OnSquireKO(int i)
		{
			CampaignController.Instance.squire.characterSpriteController.OnAnimationEndEvent.RemoveListener(OnSquireKO);
			CampaignController.Instance.squire.characterSpriteController.PlayVoice("VA_Squire_Complaining");
		}


		public override void DeInitPhase ()
		{
			base.DeInitPhase();
			nextPhase.InitPhase();
		}
	}

	/// <summary>
	/// Final phase, which assigns no nextPhase here. After its single line it fades to black and
	/// leaves the campaign for the visual-novel scene.
	/// </summary>
	public class TutorialAfterSquireDedBanter : CampaignNarratePhase
	{
		public override void InitPhaseVariables ()
		{
			base.InitPhaseVariables();
			if(narrateDialogue != null)
				narrateDialogue.Clear();
			else
				narrateDialogue = new List<CampaignSayParams>();
			narrateDialogue.Add(new CampaignSayParams("Hugh", "{$mcName}!!!", ""));
		}
		public override void DeInitPhase ()
		{
			base.DeInitPhase();
			// Inside the fade callback, the cleared-stage count is reset to 0 before Prologue11 is
			// requested and vnScene is loaded.
			CampaignController.Instance.CampaignUIController.Fade(Color.black, true, delegate {
				Debug.Log("Testing");
				GameUtility.GetGamePlayer().CampaignClearedStages = 0;

				DataContainerBase<VNDataManager>.Instance.LoadVNScene("Prologue11", "campaign_after", false, false);
				SceneService.Instance.LoadScene("vnScene", null, null, true, true, 3.0f, 0.0f);
			}, 3.0f);
		}
	}

	#endregion

	/// <summary>
	/// Registry and shared state for the tutorial: one static instance per phase, plus static slots
	/// for deferred callbacks. Because everything is static, all instances of this class share it.
	/// </summary>
	[System.Serializable]
	public class CampaignTutorialPhases
	{
		/// <summary>
		/// Pairs an action whose completion was held back with the completion event it had before.
		/// </summary>
		public class CampaignActionConfig
		{
			public CampaignAction targetAction;
			public UnityOnActionComplateEvent targetOnActionCompleteEvent;
		}

		CampaignTutorialManager manager;
		/// <summary>
		/// Holds one deferred callback. SetFloatingAction sets it, and DoFloatingAction clears it
		/// after running it.
		/// </summary>
		static UnityAction floatingAction;
		static UnityIntEvent pendingCharacterAnimationEvent;
		/// <summary>
		/// Replaced on every SetPendingActionConfig call and set to null by DoPendingAction.
		/// </summary>
		static CampaignActionConfig pendingActionConfig = new CampaignActionConfig();

		/// <summary>
		/// Field names follow the tutorial order. Each phase's InitPhaseVariables points it at the
		/// field that comes next.
		/// </summary>
		public static TutorialSquireKnightBanter phase11 = new TutorialSquireKnightBanter();
		public static TutorialTauntButton phase12 = new TutorialTauntButton();
		public static TutorialDamageAfterTaunt phase13 = new TutorialDamageAfterTaunt();
		public static TutorialAfterTauntBanter phase14 = new TutorialAfterTauntBanter();
		public static TutorialWaitForEndTurn1 phase15 = new TutorialWaitForEndTurn1();
		public static TutorialAfterKillSlimeBanter phase16 = new TutorialAfterKillSlimeBanter();
		public static TutorialLootButton phase17 = new TutorialLootButton();
		public static TutorialWaitForKnightAttackEnd1 phase18 = new TutorialWaitForKnightAttackEnd1();
		public static TutorialAfterKillSlime2Banter phase21 = new TutorialAfterKillSlime2Banter();
		public static TutorialWaitForWaveTransition phase22 = new TutorialWaitForWaveTransition();
		public static TutorialAfterWave2TransitionBanter phase23 = new TutorialAfterWave2TransitionBanter();
		public static TutorialHealButton phase24 = new TutorialHealButton();
		public static TutorialWaitForEndTurn2 phase31 = new TutorialWaitForEndTurn2();
		public static TutorialBeforePlayerSelectBanter phase31_2 = new TutorialBeforePlayerSelectBanter();
		public static TutorialPlayerFreeSelect phase31_3 = new TutorialPlayerFreeSelect();
		public static TutorialWaitForWave3Transition phase31_4 = new TutorialWaitForWave3Transition();
		public static TutorialAfterWave3TransitionBanter phase32 = new TutorialAfterWave3TransitionBanter();
		public static TutorialCheerButton phase33 = new TutorialCheerButton();
		public static TutorialCheerModify phase34 = new TutorialCheerModify();
		public static TutorialAfterCheerBanter phase35 = new TutorialAfterCheerBanter();
		public static TutorialWaitForWarning phase36 = new TutorialWaitForWarning();
		public static TutorialWaitForWarningEnd phase36_2 = new TutorialWaitForWarningEnd();
		public static TutorialAfterWarningTransitionBanter phase41 = new TutorialAfterWarningTransitionBanter();
		public static TutorialWaitForWaveTransition2 phase41_2 = new TutorialWaitForWaveTransition2();
		public static TutorialAfterMasterSpawnBanter phase42 = new TutorialAfterMasterSpawnBanter();
		public static TutorialMasterAttackHugh phase43 = new TutorialMasterAttackHugh();
		public static TutorialAfterMasterAttackKnightBanter phase44 = new TutorialAfterMasterAttackKnightBanter();
		public static TutorialCheerButton2 phase51 = new TutorialCheerButton2();
		public static TutorialCheerModify2 phase52 = new TutorialCheerModify2();
		public static TutorialAfterKnightSuperBanter phase53 = new TutorialAfterKnightSuperBanter();
		public static TutorialMasterAttackSquire phase54 = new TutorialMasterAttackSquire();
		public static TutorialAfterSquireDedBanter phase55 = new TutorialAfterSquireDedBanter();

		public CampaignTutorialPhases (CampaignTutorialManager parent)
		{
			manager = parent;
		}

		public void InitTutorialPhases ()
		{
			// Only public static fields are visited, so the private static slots above are
			// skipped. Every public static field must hold a TutorialPhase, because the result of
			// the cast is used directly.
			foreach(FieldInfo field in typeof(CampaignTutorialPhases).GetFields(BindingFlags.Static | BindingFlags.Public))
			{
				(field.GetValue(null) as TutorialPhase).InitPhaseVariables();
			}
		}

		/// <summary>
		/// Starts the chain at phase11. InitTutorialPhases must already have run so that each phase
		/// has its nextPhase.
		/// </summary>
		public void Start ()
		{
			phase11.InitPhase();
		}

		public static void SetFloatingAction (UnityAction toSet)
		{
			floatingAction = toSet;
		}

		public static void DoFloatingAction ()
		{
			if(floatingAction != null)
			{
				floatingAction.Invoke();
				floatingAction = null;
			}
		}

		/// <summary>
		/// Builds a new config on every call, so a DoPendingAction after it works even though that
		/// method leaves the slot null.
		/// </summary>
		public static void SetPendingActionConfig (CampaignAction toSet, UnityOnActionComplateEvent prevOnComplete)
		{
			pendingActionConfig = new CampaignActionConfig();
			pendingActionConfig.targetAction = toSet;
			pendingActionConfig.targetOnActionCompleteEvent = prevOnComplete;
		}

		/// <summary>
		/// Puts the saved completion event back on the action and invokes it with the action as the
		/// only element. It must follow a SetPendingActionConfig call, because the slot is null
		/// after it runs.
		/// </summary>
		public static void DoPendingAction ()
		{
			pendingActionConfig.targetAction.OnActionCompleteEvent = pendingActionConfig.targetOnActionCompleteEvent;
			pendingActionConfig.targetAction.OnActionCompleteEvent.Invoke(new object[] { pendingActionConfig.targetAction });
			pendingActionConfig = null;
		}

		/// <summary>
		/// Store-and-read slot for a character animation event, shared through a static field with
		/// no other logic.
		/// </summary>
		public static void SetPendingCharacterAnimationEvent (UnityIntEvent eventInstance)
		{
			pendingCharacterAnimationEvent = eventInstance;
		}

		public static UnityIntEvent PendingAnimationEvent ()
		{
			return pendingCharacterAnimationEvent;
		}
	}
}
