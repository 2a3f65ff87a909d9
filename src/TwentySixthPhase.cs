/*
 * Step that waits for the player to reach the farm house room. It takes the current town place's
 * input manager before base setup and subscribes to place transitions. The handler ignores every
 * other location; on the room it unsubscribes and runs the next phase.
 */
using System;
using UnityEngine;

[System.Serializable]
public class TwentySixthPhase : HelperPhase
{
	public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.TWENTYSIXTH; } }

	public override void InitPhase ()
	{
		NewTownPlacesController c = NewTownPlacesController.Instance;
		inputManager = c.SpecificTownPlaces[(int)c.CurrentSpecificLocation].GetComponent<NewTownPlaceController>().inpManager;

		base.InitPhase();

		c.OnTransitionToSpecificPlace += Instance_OnTransitionToSpecificPlace;

	}

	private void Instance_OnTransitionToSpecificPlace (SpecificLocations location)
	{
		if (location == SpecificLocations.FARM_HOUSE_ROOM)
		{
			NewTownPlacesController.Instance.OnTransitionToSpecificPlace -= Instance_OnTransitionToSpecificPlace;
			BELRENEXSingletonBase<TutorialManager>.Instance.RunNextPhase();
		}
	}
}
