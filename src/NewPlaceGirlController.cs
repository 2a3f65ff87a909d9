/*
 * Places girls in a town location's scene, either by filling TownGrillSlot children or, when there
 * are none, by toggling a fixed list of PlaceGirl stills. PlaceGirlController runs the placement
 * when enabled and again each time NewTownPlacesController raises OnTransitionToSpecificPlace,
 * using the girls GirlsDataContainer reports for that location. Slot mode either scatters girls at
 * random, keeping girls who cannot sit on standing slots, or hands out slots in relationship order
 * through a preference search. Clicking a girl opens a fertility-day popup, plays a pending talk
 * scene, or stores her as selectedGirl for the talk and gift handlers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


//Controls whether an instance of a girl appears in a town location
[Serializable]
public class PlaceGirl
{
	/// <summary>
	/// The girl this entry stands for; WillShow looks her record up in GirlsDataContainer by this
	/// value.
	/// </summary>
	[SerializeField]
	private Girls _assignedGirl;
	/// <summary>
	/// The girl she represents, if she is in an area.
	/// </summary>
	public Girls AssignedGirl { get { return _assignedGirl; } }

	[SerializeField]
	private GameObject _girlStill;
	public GameObject GirlStill { get { return _girlStill; } }

	[SerializeField]
	private string girlVariable = "";
	public string GirlVariable { get { return girlVariable; } }

	public string name = "Grill";

	public void Show()
	{
		SetVisible (true);
	}

	public void Hide()
	{
		SetVisible (false);
	}

	/// <summary>
	/// The old-system loop shows a still only when this returns true and the girl is also in the
	/// area.
	/// </summary>
	public bool WillShow()
	{
		var g = DataContainerBase<GirlsDataContainer>.Instance.GetGirl (_assignedGirl);
		return g.WillShow;
	}

	/// <summary>
	/// With no still assigned it logs the girl and changes nothing, so Show and Hide never throw on
	/// a missing reference.
	/// </summary>
	private void SetVisible(bool visible)
	{
		if (_girlStill == null) {
			Debug.Log (_assignedGirl + " null");
			return;
		}
		_girlStill.SetActive (visible);
	}


}

[Serializable]
public class GirlTownSlot
{
}

/// <summary>
/// Expects a NewTownPlaceController on a parent; slot mode needs TownGrillSlot components in its
/// children, and an optional TownGirlSlotValidator on the same object checks the result.
/// </summary>
public class PlaceGirlController : MonoBehaviour
{

	/// <summary>
	/// Used only when no slots are found, for the per-girl show/hide path.
	/// </summary>
	public List<PlaceGirl> _placeGirls = new List<PlaceGirl>();
	/// <summary>
	/// Filled from the children on the first update that finds it empty, then reused on later
	/// updates.
	/// </summary>
	public List<TownGrillSlot> _slots = new List<TownGrillSlot>();
	private NewTownPlaceController placeController;
	private TownGirlSlotValidator slotValidator;

	/// <summary>
	/// Chooses RandomizeSlots over AssignToSlots.
	/// </summary>
	[SerializeField]
	private bool WillRandomizeSpots;
	/// <summary>
	/// Passed through to SelectableGrillsPoolScript.GetConfigs in both slot modes.
	/// </summary>
	[SerializeField]
	private bool OverrideVelToGrandHere;

	/// <summary>
	/// Set by OnGirlClick when no talk scene plays; OnTalkClick and OnGiftClick act on whichever
	/// girl was stored last.
	/// </summary>
	private Girls selectedGirl;

	private void Start()
	{
	}

	private void RefreshSlots()
	{
		_slots.Clear();
		// GetComponentsInChildren without includeInactive skips inactive objects, so slots under
		// children that are inactive at this moment are not collected.
		_slots.AddRange(gameObject.GetComponentsInChildren<TownGrillSlot>()); 

	}

	private void OnEnable()
	{
		// The immediate update uses the parent's own location, so girls are placed before any
		// transition event fires; NewTownPlacesController.Instance must already be set here.
		placeController = GetComponentInParent<NewTownPlaceController>();
		NewTownPlacesController.Instance.OnTransitionToSpecificPlace += Instance_OnTransitionToSpecificPlace;
		slotValidator = GetComponent<TownGirlSlotValidator>();
		UpdateGirlsInLocation(placeController.SpecificLocation);
	}

	private void OnDisable()
	{
		NewTownPlacesController.Instance.OnTransitionToSpecificPlace -= Instance_OnTransitionToSpecificPlace;
	}

	private void Instance_OnTransitionToSpecificPlace(SpecificLocations location)
	{
		UpdateGirlsInLocation(location);
	}

	public void OnGirlClick(int girlSelected)
	{
		OnGirlClick(girlSelected, null);
	}


	//dont switch off, used for Touching girls in game
	public void OnGirlClick(int girlSelected, RectTransform targetTransform)
	{
		// On a fertility day the click only opens the popup for that girl; no scene or topic menu
		// follows.
		if (DataContainerBase<VNDataManager>.Instance.GetBool("Is_FertilityDay"))
		{
			BELRENEXSingletonBase<PopupService>.Instance.ShowFertilityDaypopup((Girls)girlSelected);
			return;
		}

		// Fills the manager's candidate scenes for this girl; HasPossibleScenes is read right
		// after, so this query must come first.
		DataContainerBase<EventScenesManager>.Instance.GetPossibleTalkScenes((Girls)girlSelected);
		if (DataContainerBase<EventScenesManager>.Instance.HasPossibleScenes)
		{
			DataContainerBase<EventScenesManager>.Instance.PlayTopMostEvent(true);
		}
		else
		{
			// Stored before OnTalkClick because that method reads selectedGirl.
			this.selectedGirl = (Girls)girlSelected;
			OnTalkClick();
		}


	}



	/// <summary>
	/// For each standing-only girl, picks a random standing slot (integer Random.Range excludes the
	/// max, so r is 0..Count-1), assigns her and drops the slot from the pool. Girls beyond the
	/// number of standing slots only log an error. Returns the standing slots left unused.
	/// </summary>
	private List<TownGrillSlot> AssignStandingGrills(ref List<TownGrillSlot> slot, List<SelectableGrillData> standingOnlyGrills)
	{
		var standingSlots = slot.FindAll(x => x.ForState == GrillStates.STANDING);
		for (int i = 0; i < standingOnlyGrills.Count; i++)
		{
			if (standingSlots.Count > 1)
			{
				int r = UnityEngine.Random.Range(0, standingSlots.Count);
				standingSlots[r].Assign(standingOnlyGrills[i]);
				standingSlots.RemoveAt(r);
			}
			else if (standingSlots.Count == 1)
			{
				standingSlots[0].Assign(standingOnlyGrills[i]);
				standingSlots.RemoveAt(0);
			}
			else
			{
				Debug.LogError("Not enough standing slots found >..<");
			}
		}

		return standingSlots;
	}

	/// <summary>
	/// Each girl takes a random slot that is then removed, so no slot is used twice; surplus girls
	/// only log an error.
	/// </summary>
	private void AssignRemainingGrills(ref List<TownGrillSlot> slots, List<SelectableGrillData> availableGirls)
	{
		for (int i = 0; i < availableGirls.Count; i++)
		{
			if (slots.Count > 1)
			{
				int r = UnityEngine.Random.Range(0, slots.Count);
				slots[r].Assign(availableGirls[i]);
				slots.RemoveAt(r);
			}
			else if (slots.Count == 1)
			{
				slots[0].Assign(availableGirls[i]);
				slots.RemoveAt(0);
			}
			else
			{
				Debug.LogError("Not enough slots found >..<");
			}
		}

	}

	private void RefreshSlotVisibility()
	{
		Debug.Log("Updateing grills in location");
		for (int i = 0; i < _slots.Count; i++)
		{
			_slots[i].gameObject.SetActive(_slots[i].hasGrill);
		}

	}

	/// <summary>
	/// Example: with three standing slots, two sitting slots, one standing-only girl and two
	/// others, the standing girl takes one of the three standing slots; the other two then draw
	/// from the four free slots of either kind.
	/// </summary>
	private void RandomizeSlots(List<GirlController> availableGrills)
	{
		for (int i = 0; i < _slots.Count; i++)
		{
			_slots[i].hasGrill = false;
		}

		var grillData = BELRENEXSingletonBase<SelectableGrillsPoolScript>.Instance.GetConfigs(availableGrills, OverrideVelToGrandHere);
		// Standing-only girls are split out so they are placed before the others can take the
		// standing slots.
		var standingGrills = grillData.FindAll(x => x.CantSit);
		grillData.RemoveAll(x => x.CantSit);

		var nSlots = new List<TownGrillSlot>();
		nSlots.AddRange(_slots);
		var leftSlots = AssignStandingGrills(ref nSlots, standingGrills);
		// Drops the slots just filled so AssignRemainingGrills sees only free ones.
		nSlots.RemoveAll(x => x.hasGrill);
		AssignRemainingGrills(ref nSlots, grillData);
		RefreshSlotVisibility();

		// When LEDataContainerManager exists and the tutorial phase is neither ZERO nor
		// TWENTYSIXTH, all slots are hidden after placement.
		if (DataContainerManagerBase<LEDataContainerManager>.Instance != null && DataContainerManagerBase<LEDataContainerManager>.Instance.currentTutorialPhase != TUTORIAL_PHASES.ZERO && DataContainerManagerBase<LEDataContainerManager>.Instance.currentTutorialPhase != TUTORIAL_PHASES.TWENTYSIXTH)
		{
			for (int i = 0; i < _slots.Count; i++)
			{
				_slots[i].gameObject.SetActive(false);
			}
			
		}

		// Empties every working list, including the caller's availableGrills, so the list passed
		// in is empty afterwards.
		availableGrills.Clear();
		grillData.Clear();
		standingGrills.Clear();
		nSlots.Clear();
		leftSlots.Clear();

	}

	/// <summary>
	/// Search order is a free slot that accepts this girl, then a free slot of her posture, then
	/// any free slot. In that last step a standing-only girl who lands on a sitting slot is sent to
	/// a free standing slot instead; step two already found none, so she gets null.
	/// </summary>
	private TownGrillSlot GetSlotForGirl(SelectableGrillData grill)
	{
		TownGrillSlot slot = null;
		slot = _slots.Find(x => x.CanHaveGrill(grill.AssignedGirl) && !x.hasGrill);
		if (slot == null)
		{
			//find a slot with the right state
			if (grill.CantSit)
			{
				slot = _slots.Find(x => x.ForState == GrillStates.STANDING && !x.hasGrill);
			}
			else
			{
				slot = _slots.Find(x => x.ForState == GrillStates.SITTING && !x.hasGrill);
			}
		}

		if (slot == null)//last resort, throw grill anywhere
		{
			slot = _slots.Find(x => !x.hasGrill);
			if (slot != null && slot.ForState == GrillStates.SITTING && grill.CantSit)
			{
				slot = _slots.Find(x => x.ForState == GrillStates.STANDING && !x.hasGrill);
			}
		}


		return slot;
	}

	private void AssignToSlots(List<GirlController> availableGrills)
	{
		for (int i = 0; i < _slots.Count; i++)
		{
			_slots[i].hasGrill = false;
		}

		// Girls earlier in relationship order get first pick of the slots that accept them; later
		// girls fall back to posture or any free slot.
		availableGrills.Sort(GirlController.SortByRelationshipComparer);
		Debug.Log("Sorted by relationship");

		var grillData = BELRENEXSingletonBase<SelectableGrillsPoolScript>.Instance.GetConfigs(availableGrills, OverrideVelToGrandHere);

		for (int i = 0; i < grillData.Count; i++)
		{

			var slot = GetSlotForGirl(grillData[i]);

			// A girl with no slot is logged and simply not shown.
			if (slot == null)
			{
				Debug.LogError("Cant find slot for " + grillData[i].AssignedGirl);
			}
			else
			{
				if (!slot.hasGrill)
				{
					slot.Assign(grillData[i]);
				}
				else if (slot.hasGrill)
				{
					Debug.LogError("Another grill in slot detected for " + grillData[i].AssignedGirl + " " + slot.GetAssignedGrill());
				}
			}

		}

		
		for (int i = 0; i < _slots.Count; i++)
		{
			_slots[i].gameObject.SetActive(_slots[i].hasGrill);
		}

		if (slotValidator != null)
		{
			slotValidator.ValidateSlots();
		}


		// Same tutorial rule as RandomizeSlots: slots end hidden in phases other than ZERO and
		// TWENTYSIXTH.
		if (DataContainerManagerBase<LEDataContainerManager>.Instance != null && DataContainerManagerBase<LEDataContainerManager>.Instance.currentTutorialPhase != TUTORIAL_PHASES.ZERO && DataContainerManagerBase<LEDataContainerManager>.Instance.currentTutorialPhase != TUTORIAL_PHASES.TWENTYSIXTH)
		{
			for (int i = 0; i < _slots.Count; i++)
			{
				_slots[i].gameObject.SetActive(false);
			}

		}

	}

	public void UpdateGirlsInLocation(SpecificLocations location)
	{
		//Get girls whos in the location
		var girlsInArea = DataContainerBase<GirlsDataContainer>.Instance.GetGirlsInArea(location);

		// A place with no TownGrillSlot children repeats this search on every update and then uses
		// the old system.
		if (_slots.Count == 0)
		{
			RefreshSlots();
		}

		if (_slots.Count > 0)
		{
			if (WillRandomizeSpots)
			{
				RandomizeSlots(girlsInArea);
			}
			else
			{
				AssignToSlots(girlsInArea);
			}
		}
		else // old system
		{
			// With a TutorialManager in any phase but ZERO every still is hidden; in phase ZERO,
			// or with no manager, a still shows only when her girl is in the area and WillShow is
			// true.
			if (BELRENEXSingletonBase<TutorialManager>.Instance != null)
			{
				if (BELRENEXSingletonBase<TutorialManager>.Instance.CurrentTutorialPhase != TUTORIAL_PHASES.ZERO)
				{
					for (int i = 0; i < _placeGirls.Count; i++)
					{
						_placeGirls[i].Hide();
					}
				}
				else
				{
					for (int i = 0; i < _placeGirls.Count; i++)
					{
						if (girlsInArea.Exists(x => x.GirlID == _placeGirls[i].AssignedGirl))
						{
							if (_placeGirls[i].WillShow())
							{
								_placeGirls[i].Show();
							}
							else
							{
								_placeGirls[i].Hide();
							}
						}
						else
						{
							_placeGirls[i].Hide();
						}
					}//end for
				}
			}
			else // old system
			{
				for (int i = 0; i < _placeGirls.Count; i++)
				{
					if (girlsInArea.Exists(x => x.GirlID == _placeGirls[i].AssignedGirl))
					{
						if (_placeGirls[i].WillShow())
						{
							_placeGirls[i].Show();
						}
						else
						{
							_placeGirls[i].Hide();
						}
					}
					else
					{
						_placeGirls[i].Hide();
					}
				}//end for
			}
			
		}
	}


	#region FromGirlRollMenu
	//from grab menu
	public void OnTalkClick()
	{
		// Stops the place's spine animation before the topic canvas opens for selectedGirl.
		placeController.CancelAnimatingSpine();
		BELRENEXSingletonBase<PopupService>.Instance.ShowTopicSlectionCanvas((int)selectedGirl, true);
	}

	/// <summary>
	/// Acts on selectedGirl, so OnGirlClick must have stored a girl first.
	/// </summary>
	public void OnGiftClick(ItemObject gift)
	{
		var act = DataContainerBase<GirlsDataContainer>.Instance.GetGiftActivity(selectedGirl);
		act.Gift = gift;
		act.Do();
	}

	#endregion




}
