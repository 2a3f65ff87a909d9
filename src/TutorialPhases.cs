/*
 * Defines the individual tutorial steps. Each is a serializable object whose AssignedPhase ties it
 * to one TUTORIAL_PHASES value and whose callbacks choose what TutorialManager runs next: a named
 * phase via RunTutorialPhase, or the next enum value via RunNextPhase. HelperPhase steps react to
 * a target click, a popup callback or an animation event; VNPhase steps load a visual-novel scene
 * in playEvent. Several steps postpone base.InitPhase until a TransitionHandler fade event and
 * then unsubscribe, so the base setup runs once, after the screen transition. Steps that take over
 * a button swap its onClick event out in InitPhase and restore the stored one in DeInitPhase.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

#region First
[System.Serializable]
public class FirstPhase : HelperPhase {
	/// <summary>
	/// Holds the button's own onClick event while an empty one stands in, so the button's normal
	/// listeners do not fire during this step; DeInitPhase puts it back.
	/// </summary>
	private Button.ButtonClickedEvent poi;
	GameObject timeTransitionPopup;

	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.FIRST;
		}
	}

	public override void InitPhase() {
		PlayerDataContainer.Instance.SetPlayerLocation(SpecificLocations.FARM_HOUSE_ROOM);
		timeTransitionPopup = null;
		TransitionHandler.Instance.SetSceneToBlack(false);
		// Only the step-specific setup runs now; base.InitPhase waits for ClearListeners, which
		// fires when the fade-in completes.
		TransitionHandler.Instance.OnFadeInDone += ClearListeners;

		Button alarmButton = mainTarget.TargetObject.GetComponent<Button>();
		Button.ButtonClickedEvent temp = new Button.ButtonClickedEvent();
		poi = alarmButton.onClick;
		alarmButton.onClick = temp;
	}

	/// <summary>
	/// Runs the base setup once the fade-in completes, then detaches itself so later fades in other
	/// steps do not run it again.
	/// </summary>
	void ClearListeners() {
		base.InitPhase();
		TransitionHandler.Instance.OnFadeInDone -= ClearListeners;
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.SECOND);
	}

	public override void DeInitPhase() {
		// Restores the saved listeners before the base teardown, then re-enables every entry of
		// others.
		mainTarget.TargetObject.GetComponent<Button>().onClick = poi;
		base.DeInitPhase();
		for(int i = 0; i < others.Length; i++) {
			others[i].EnableButton();
		}
	}
}
#endregion

#region Second
[System.Serializable]
public class SecondPhase : HelperPhase {
	private CalendarUIScript calendarUI;

	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.SECOND;
		}
	}

	public override void InitPhase() {
		// Both callbacks go to the popup: picking a cell branches to SECONDFIRST, while leaving
		// the calendar goes straight to THRID.
		calendarUI = PopupService.Instance.ShowCalendarPopup(OnExitCalendar, OnClickCalendarCell, false);
		// Back and month navigation are locked so the player cannot leave or change month from
		// this step.
		calendarUI.backButton.interactable = false;
		calendarUI.nextMonthButton.interactable = false;
		calendarUI.prevMonthButton.interactable = false;
		inputManager = calendarUI.tutInputManager;
		// A fresh list with a single entry limits the tutorial input manager's navigation to the
		// calendar's hover target.
		inputManager.navButtons = new System.Collections.Generic.List<NavigatableButton>();
		NavigatableButton navButton = new NavigatableButton {
			buttonId = 0,
			sectionId = 0,
			buttonObj = calendarUI.tutorialHoverTarget,
			inpManager = inputManager
		};
		inputManager.navButtons.Add(navButton);
		MainTarget.TargetObject = calendarUI.tutorialHoverTarget;
		base.InitPhase();
	}

	public void OnClickCalendarCell() {
		// Hands over to SECONDFIRST without EndPhase, leaving the calendar popup open for that
		// step to close.
		CircleMaskHandler.Instance.HideMask();
		TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.SECONDFIRST);
	}

	public void OnExitCalendar() {
		base.OnTargetClick();
		EndPhase();
		TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.THRID);
	}
}
#endregion

#region SecondFirst
[System.Serializable]
public class SecondFirstPhase : NarratePhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.SECONDFIRST;
		}
	}

	/// <summary>
	/// Teardown closes every popup, including the calendar left open by SecondPhase, and then
	/// continues to THRID, so both calendar paths converge on the same step.
	/// </summary>
	public override void DeInitPhase() {
		base.DeInitPhase();
		PopupService.Instance.CloseAllPopups();
		TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.THRID);
	}
}
#endregion

#region SecondSecond
[System.Serializable]
public class SecondSecondPhase : HelperPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.SECONDSECOND;
		}
	}

	public override void InitPhase() {
		// Guarded because the calendar may not be open when this step starts; if it is, its back
		// button becomes usable again.
		if(CalendarUIScript.Instance != null) {
			CalendarUIScript.Instance.backButton.interactable = true;
		}
		base.InitPhase();
	}
}
#endregion

#region Third
[System.Serializable]
public class ThirdPhase : HelperPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.THRID;
		}
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		TutorialManager.Instance.RunNextPhase();
	}
}
#endregion

#region Forth
[System.Serializable]
public class ForthPhase : VNPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.FORTH;
		}
	}

	/// <summary>
	/// Location and VN data are set up before the vnScene scene load is requested.
	/// </summary>
	public override void playEvent() {
		PlayerDataContainer.Instance.SetPlayerLocation(SpecificLocations.FARM_HOUSE_LIVINGROOM);
		VNDataManager.Instance.LoadVNScene(vnSceneRoot, vnSceneToLoad, false, false);
		SceneService.Instance.LoadScene("vnScene", null, null, false);
	}
}
#endregion

#region Fifth
[System.Serializable]
public class FifthPhase : HelperPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.FIFTH;
		}
	}

	public override void InitPhase() {
		base.InitPhase();
		TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDone;
	}

	void Instance_OnFadeInDone() {
		TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDone;
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		TutorialManager.Instance.RunNextPhase();
	}
}

#endregion

#region Sixth
[System.Serializable]
public class SixthPhase : HelperPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.SIXTH;
		}
	}

	public override void InitPhase() {
		// Defers the whole base setup until the next fade-in starts; the handler removes itself so
		// it runs only once.
		TransitionHandler.Instance.OnFadeInStart += Instance_OnFadeInStart;
	}

	void Instance_OnFadeInStart() {
		base.InitPhase();
		TransitionHandler.Instance.OnFadeInStart -= Instance_OnFadeInStart;
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		// Jumps directly to TENTH instead of advancing by one enum value.
		TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.TENTH);
	}
}
#endregion

#region Seventh
/// <summary>
/// Relies entirely on LocationPhase behaviour and only binds it to SEVENTH.
/// </summary>
[System.Serializable]
public class SeventhPhase : LocationPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.SEVENTH;
		}
	}

}
#endregion

#region Eighth
[System.Serializable]
public class EighthPhase : VNPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.EIGHTH;
		}
	}

	public override void playEvent() {
		// Calls base.InitPhase from playEvent, so the base setup happens when the event starts;
		// ForthPhase's playEvent does not do this.
		base.InitPhase();
		PlayerDataContainer.Instance.SetPlayerLocation(SpecificLocations.PLAZA);
		VNDataManager.Instance.LoadVNScene(vnSceneRoot, vnSceneToLoad, false, false);
		SceneService.Instance.LoadScene("vnScene", null, null, false);
	}
}
#endregion

#region Ninth
[System.Serializable]
public class NinthPhase : HelperPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.NINTH;
		}
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		TutorialManager.Instance.RunNextPhase();
	}
}
#endregion

#region Tenth
[System.Serializable]
public class TenthPhase : LocationPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.TENTH;
		}
	}

	public override void InitPhase() {
		// toMap is set immediately, while the base setup waits until the current fade-out
		// finishes; SpawnStuff detaches itself so it runs once.
		toMap = true;
		TransitionHandler.Instance.OnFadeOutDone += SpawnStuff;
	}

	public void SpawnStuff() {
		TransitionHandler.Instance.OnFadeOutDone -= SpawnStuff;
		base.InitPhase();
	}
}
#endregion

#region Eleventh
[System.Serializable]
public class EleventhPhase : VNPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.ELEVENTH;
		}
	}

	public override void playEvent() {
		base.InitPhase();
		PlayerDataContainer.Instance.SetPlayerLocation(SpecificLocations.TAVERN);
		VNDataManager.Instance.LoadVNScene(vnSceneRoot, vnSceneToLoad, false, false);
		SceneService.Instance.LoadScene("vnScene", null, null, false);
	}
}
#endregion

#region Twelfth
[System.Serializable]
public class TwelfthPhase : HelperPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.TWELFTH;
		}
	}

	public override void InitPhase() {
		base.InitPhase();
		TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDone;
	}

	void Instance_OnFadeInDone() {
		TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDone;
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		// Skips straight to FORTEENTH instead of the next enum value.
		TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.FORTEENTH);
	}
}
#endregion

#region Thirteenth
[System.Serializable]
public class ThirteenthPhase : HelperPhase {
	private GameObject obj;
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.THIRTEENTH;
		}
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		TutorialManager.Instance.RunNextPhase();
	}
}
#endregion

#region Forteenth
[System.Serializable]
public class ForteenthPhase : HelperPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.FORTEENTH;
		}
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		// The step ends at once, but advancing waits for the training animation to finish.
		TrainingWindow2Handler.Instance.TrainAnimationEnd += Instance_TrainAnimationEnd;

	}

	void Instance_TrainAnimationEnd() {
		// Moves on one enum value and removes this handler so a later training animation does not
		// advance again.
		TutorialManager.Instance.RunNextPhase();
		TrainingWindow2Handler.Instance.TrainAnimationEnd -= Instance_TrainAnimationEnd;

	}
}
#endregion

#region Fifteenth
[System.Serializable]
public class FifteenthPhase : HelperPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.FIFTEENTH;
		}
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		// Advances and immediately plays the new active phase's event, so a following VNPhase
		// starts without a separate trigger; if the new phase is not a VNPhase, PlayEvent does
		// nothing.
		TutorialManager.Instance.RunNextPhase();
		TutorialManager.Instance.PlayEvent();
	}
}
#endregion

#region Sixteenth
[System.Serializable]
public class SixteenthPhase : VNPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.SIXTEENTH;
		}
	}

	public override void playEvent() {
		base.InitPhase();
		PlayerDataContainer.Instance.SetPlayerLocation(SpecificLocations.TAVERN);
		VNDataManager.Instance.LoadVNScene(vnSceneRoot, vnSceneToLoad, false, false);
		SceneService.Instance.LoadScene("vnScene", null, null, true);
	}
}
#endregion

#region Seventeenth
[System.Serializable]
public class SeventeenthPhase : HelperPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.SEVENTEENTH;
		}
	}

	public override void InitPhase() {
		base.InitPhase();
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		TutorialManager.Instance.RunNextPhase();
	}
}
#endregion

#region Eighteenth
[System.Serializable]
public class EighteenthPhase : LocationPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.EIGHTEENTH;
		}
	}

	public override void InitPhase() {
		// Unlike TenthPhase, the base setup runs right after toMap is set, with no wait for a
		// fade.
		toMap = true;
		base.InitPhase();
	}
}
#endregion

#region Nineteenth
[System.Serializable]
public class NinteenthPhase : HelperPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.NINTEENTH;
		}
	}

	public override void InitPhase() {
		// Same deferral as SixthPhase: the base setup waits for the next fade-in to start.
		TransitionHandler.Instance.OnFadeInStart += Instance_OnFadeInStart;
	}

	void Instance_OnFadeInStart() {
		base.InitPhase();
		TransitionHandler.Instance.OnFadeInStart -= Instance_OnFadeInStart;
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		TutorialManager.Instance.RunNextPhase();
	}
}
#endregion

#region Twentyth
[System.Serializable]
public class TwentythPhase : HelperPhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.TWENTYTH;
		}
	}

	public override void InitPhase() {
		// Also deferred to the start of the next fade-in, like NinteenthPhase.
		TransitionHandler.Instance.OnFadeInStart += Instance_OnFadeInStart;
	}

	void Instance_OnFadeInStart() {
		base.InitPhase();
		TransitionHandler.Instance.OnFadeInStart -= Instance_OnFadeInStart;
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		TutorialManager.Instance.RunNextPhase();
	}

}
#endregion

#region TwentyFirst
[System.Serializable]
public class TwentyFirstPhase : HelperPhase {
	private Button.ButtonClickedEvent poi;

	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.TWENTYFIRST;
		}
	}

	public override void InitPhase() {
		// The base setup waits for the fade-out to finish, but the button's onClick is swapped
		// immediately, so its own listeners are silenced from the start of the step.
		TransitionHandler.Instance.OnFadeOutDone += SpawnStuff;

		Button alarmButton = mainTarget.TargetObject.GetComponent<Button>();
		Button.ButtonClickedEvent temp = new Button.ButtonClickedEvent();
		poi = alarmButton.onClick;
		alarmButton.onClick = temp;
	}

	public void SpawnStuff() {
		TransitionHandler.Instance.OnFadeOutDone -= SpawnStuff;
		base.InitPhase();
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		EndPhase();
		TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.TWENTYFIRSTHALF);
	}

	public override void DeInitPhase() {
		base.DeInitPhase();
		// Here the saved listeners are restored after the base teardown, the reverse of
		// FirstPhase's order.
		mainTarget.TargetObject.GetComponent<Button>().onClick = poi;
	}

}
#endregion

#region TwentyFirstHalf
[System.Serializable]
public class TwentyFirstHalfPhase : NarratePhase {
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.TWENTYFIRSTHALF;
		}
	}

	public override void InitPhase() {
		base.InitPhase();
		// Opens the stats popup after the narration setup; closing it ends this step and moves to
		// TWENTYSECOND.
		PopupService.Instance.ShowStatsPopup(OnCloseStats);
	}

	public void OnCloseStats() {
		EndPhase();
		TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.TWENTYSECOND);
	}
}
#endregion

#region TwentySecond
[System.Serializable]
public class TwentySecondPhase : HelperPhase {
	private Button.ButtonClickedEvent poi;
	private Button.ButtonClickedEvent newEvent;
	public override TUTORIAL_PHASES AssignedPhase {
		get {
			return TUTORIAL_PHASES.TWENTYSECOND;
		}
	}

	public override void InitPhase() {
		base.InitPhase();

		Button alarmButton = mainTarget.TargetObject.GetComponent<Button>();
		// Replaces the button's listeners with a single one that calls OnTargetClick, so the
		// button acts as this step's target; poi keeps the originals for DeInitPhase.
		newEvent = new Button.ButtonClickedEvent();
		poi = alarmButton.onClick;
		newEvent.AddListener(OnTargetClick);
		alarmButton.onClick = newEvent;
	}

	public override void OnTargetClick() {
		base.OnTargetClick();
		// The rest popup opens only once the day has ended or the current hour has reached
		// sleepHourLock; with a lock of 22, a click at hour 21 does nothing beyond the base
		// handling, while a click at 22 opens it.
		if(TimeDataContainer.Instance.IsDayEnded || TimeDataContainer.Instance.CurrentDateTime.Hour >= TownController.Instance.sleepHourLock) {
			PopupService.Instance.ShowRestSelectionPopup(true, false, true, OnRestSave);
		}
	}

	public override void DeInitPhase() {
		mainTarget.TargetObject.GetComponent<Button>().onClick = poi;
		base.DeInitPhase();
	}

	public void OnRestSave() {
		// Saving from the rest popup leaves the tutorial: ZERO maps to no phase object, so
		// ActivePhase becomes null and per-frame updates stop, and the skip-time panel is shown.
		EndPhase();
		TutorialManager.Instance.RunTutorialPhase(TUTORIAL_PHASES.ZERO);
		GameMenuUI.Instance.skipTimePanel.SetActive(true);
	}
}
#endregion
