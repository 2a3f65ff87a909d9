/*
 * Step whose target click opens the journal popup and ends the phase. When the journal popup's
 * callback runs, it resets the tutorial to ZERO, switches menu input back to this phase's input
 * manager, hides the town dialogue, locks the player in the current town place using the oversleep
 * flag, and reinitialises the input manager.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;


[System.Serializable]
public class TwentyEightPhase : HelperPhase
{
	public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.TWENTYEIGHT; } }

	/// <summary>
	/// Original click event of the target button, put back by DeInitPhase.
	/// </summary>
	Button.ButtonClickedEvent poi;

	public override void InitPhase ()
	{
		base.InitPhase();
		Button b = mainTarget.TargetObject.GetComponent<Button>();
		Button.ButtonClickedEvent ev = new Button.ButtonClickedEvent();
		ev.AddListener (() => {
			BELRENEXSingletonBase<PopupService>.Instance.ShowJournalPopup (() => {
				BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase (TUTORIAL_PHASES.ZERO);
				BELRENEXSingletonBase<GameMenuUI>.Instance.SwitchMenuInput (inputManager, ref(inputManager.navButtons), null); 
				BELRENEXSingletonBase<TownController>.Instance.townSayDialogue.SetActive (false); 
				NewTownPlacesController.Instance.SpecificTownPlaces [(int)NewTownPlacesController.Instance.CurrentSpecificLocation].GetComponent<NewTownPlaceController> ().LockPlayerInPlace (DataContainerBase<PlayerDataContainer>.Instance.IsOversleep);
				inputManager.Init (null, true);
			});
			EndPhase ();
		});
		poi = b.onClick;
		b.onClick = ev;
	}

	public override void DeInitPhase ()
	{
		base.DeInitPhase();
		mainTarget.TargetObject.GetComponent<Button>().onClick = poi;
	}
}
