/*
 * Switches the town view between the world map and specific places, each a GameObject in
 * SpecificTownPlaces indexed by its SpecificLocations value. Entering an area fades out, then
 * LoadPlace opens that area's entry place from m_StartingLocations; entering a specific place goes
 * through ForceLoadSpecificPlace, faded or not, which raises OnTransitionToSpecificPlace for
 * listeners such as PlaceGirlController. Both loads save the player's location and prefer a
 * pending location scene, then the place's own event, over initialising the place. ReturnToMap
 * fades to LoadTownMap, which hides places and respawns map chibis where each girl will be on
 * arrival. Fade callbacks are added to OnFadeOutDone before each fade and removed by the handler
 * itself.
 */
using System.Collections.Generic;
using UnityEngine;

public class NewTownPlacesController : MonoBehaviour
{
	/// <summary>
	/// Set in OnEnable; PlaceGirlController reads it in its own OnEnable to subscribe.
	/// </summary>
	public static NewTownPlacesController Instance;

	/// <summary>
	/// Entry place for each town area, filled in Awake and read by TransitionPlace and LoadPlace.
	/// </summary>
	public Dictionary<TownLocations, SpecificLocations> m_StartingLocations = new Dictionary<TownLocations, SpecificLocations>();

	/// <summary>
	/// The specific location that is currently open.
	/// </summary>
	private SpecificLocations currentSpecificLocation;

	/// <summary>
	/// NONE while the map is shown; UpdateCurrentOpenContainer only reinitialises a place when it
	/// is not NONE.
	/// </summary>
	public SpecificLocations CurrentSpecificLocation
	{
		get
		{
			return currentSpecificLocation;
		}
	}

	/// <summary>
	/// Indexed by casting a SpecificLocations value to int, so the array order must follow that
	/// enum.
	/// </summary>
	[SerializeField]
	public GameObject[] SpecificTownPlaces;

	[SerializeField]
	private TrainingWindow2Handler m_TrainingWindow;

	/// <summary>
	/// Kept between TransitionPlace and the LoadPlace fade callback.
	/// </summary>
	private TownLocations locationToLoad;

	/// <summary>
	/// Kept between TransitionPlace and the LoadSpecificPlace fade callback.
	/// </summary>
	private SpecificLocations specificLocationToLoad;

	public delegate void OnTransitionToSpecificplaceHandler(SpecificLocations location);

	/// <summary>
	/// Raised only when a specific place opens with no scene or event to play.
	/// </summary>
	public event OnTransitionToSpecificplaceHandler OnTransitionToSpecificPlace;

	public delegate void OnTransitionToPlaceHandler(TownLocations location);

	/// <summary>
	/// Raised from LoadPlace on every area entry, before any scene check.
	/// </summary>
	public event OnTransitionToPlaceHandler OnTransitionToPlace;

	void Awake(){
		m_StartingLocations.Add (TownLocations.CLINIC, SpecificLocations.CLINIC);
		m_StartingLocations.Add (TownLocations.CASTLE, SpecificLocations.CASTLE_HALL);
		m_StartingLocations.Add (TownLocations.BARRACKS, SpecificLocations.BARRACKS);
		m_StartingLocations.Add (TownLocations.FARM_HOUSE, SpecificLocations.FARM_HOUSE_EXTERIOR);
		m_StartingLocations.Add (TownLocations.TAVERN, SpecificLocations.TAVERN);
		m_StartingLocations.Add (TownLocations.ARCHIVES, SpecificLocations.ARCHIVES);
		m_StartingLocations.Add (TownLocations.OUTSKIRTS, SpecificLocations.OUTSKIRTS);
		m_StartingLocations.Add (TownLocations.PLAZA, SpecificLocations.PLAZA);

	}

	private MapPathsHandler mapPathsHandler;

	private Dictionary<Girls, GameObject> spawnedGirls;

	/// <summary>
	/// Subscribes to the day, time, scene and player-move events, then reopens the last saved
	/// specific place at once with no fade.
	/// </summary>
	private void OnEnable()
	{
		Instance = this;

		mapPathsHandler = FindObjectOfType<MapPathsHandler>();

		BELRENEXSingletonBase<TownController>.Instance.OnProcessNewDay += new TownController.OnProcessNewDayHandler(ProcessNewDayEventHandler);
		DataContainerBase<TimeDataContainer>.Instance.OnTimeUpdated += new TimeDataContainer.OnTimeUpdatedHandler(Instance_OnTimeUpdated);

		BELRENEXSingletonBase<SceneService>.Instance.OnSceneLoaded += new SceneService.OnSceneLoadedHandler(SceneService_OnSceneLoaded);

		BELRENEXSingletonBase<PlayerTownController>.Instance.OnEndPlayerMove += new PlayerTownController.OnEndPlayerMovedHandler(TownController_OnEndPlayerMove);
		BELRENEXSingletonBase<SceneService>.Instance.OnSceneUnloaded += new SceneService.OnSceneUnLoadedHandler(Instance_OnSceneUnloaded);

		TransitionsToSpecificPlace((int)DataContainerBase<PlayerDataContainer>.Instance.LastPlayerSpecificLocation,false);
	}

	private void OnDisable(){
		BELRENEXSingletonBase<TownController>.Instance.OnProcessNewDay -= new TownController.OnProcessNewDayHandler(ProcessNewDayEventHandler);
		DataContainerBase<TimeDataContainer>.Instance.OnTimeUpdated -= new TimeDataContainer.OnTimeUpdatedHandler(Instance_OnTimeUpdated);

		BELRENEXSingletonBase<SceneService>.Instance.OnSceneLoaded -= new SceneService.OnSceneLoadedHandler(SceneService_OnSceneLoaded);

		BELRENEXSingletonBase<PlayerTownController>.Instance.OnEndPlayerMove -= new PlayerTownController.OnEndPlayerMovedHandler(TownController_OnEndPlayerMove);
		BELRENEXSingletonBase<SceneService>.Instance.OnSceneUnloaded -= new SceneService.OnSceneUnLoadedHandler(Instance_OnSceneUnloaded);

	}

	/// <summary>
	/// Outside the tutorial, menu input is pointed back at the open place's input manager; then the
	/// open place is reinitialised and farmable items are refreshed for the new day of the week.
	/// </summary>
	private void ProcessNewDayEventHandler(params object[] param){
		if (!BELRENEXSingletonBase<TutorialManager>.Instance.IsTutorial) {
			var currentLoc = SpecificTownPlaces[(int)currentSpecificLocation].GetComponent<NewTownPlaceController>();

			BELRENEXSingletonBase<GameMenuUI>.Instance.SwitchMenuInput(currentLoc.inpManager, ref currentLoc.inpManager.navButtons);
		}

		UpdateCurrentOpenContainer ();
		DataContainerBase<FarmableItemDataContainer>.Instance.RefreshItemCheck (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.CurrentDayOfWeek);
	}

	private void Instance_OnTimeUpdated(MedivalDateTime newTime,float duration){
	}
		

	/// <summary>
	/// DeInit then Init with false flags reloads the open place for the current day status.
	/// </summary>
	public void UpdateCurrentOpenContainer(){
		if (currentSpecificLocation != SpecificLocations.NONE) {
			var currentLoc = SpecificTownPlaces [(int)currentSpecificLocation].GetComponent<NewTownPlaceController> ();
			currentLoc.inpManager.DeInit (true);
			currentLoc.Init (BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime.DayStatus, false, false);
		}
	}

	private void SceneService_OnSceneLoaded(UnityEngine.SceneManagement.Scene scene)
	{
	}

	private void Instance_OnSceneUnloaded(UnityEngine.SceneManagement.Scene scene)
	{
	}


	#region TransitionController

	private void TownController_OnEndPlayerMove(TownLocations newLoc)
	{
		// Moves into the reached area unless the day has ended; an ended day still allows it at
		// exactly 00:00.
		if (!DataContainerBase<TimeDataContainer>.Instance.IsDayEnded ||
			DataContainerBase<TimeDataContainer>.Instance.IsDayEnded && DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Hour == 0 && DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Mins == 0) {
			Debug.Log("New town places end");
			TransitionPlace (newLoc);
		}
	}

	/// <summary>
	/// Stores the area, queues LoadPlace for the end of the fade, plays the entry place's
	/// back-button click if it has a sound script, then fades; the fade argument is false when the
	/// entry place has an event.
	/// </summary>
	public void TransitionPlace(TownLocations location)
	{

		locationToLoad = location;

		TransitionHandler.Instance.OnFadeOutDone += LoadPlace;

		var loc = SpecificTownPlaces [(int)m_StartingLocations [locationToLoad]];

		NewTownPlaceController placeController = loc.GetComponent<NewTownPlaceController> ();
		CustomButtonSoundScript buttonSoundScript = placeController.backButton.GetComponent<CustomButtonSoundScript> ();
		if (buttonSoundScript) {
			BELRENEXSingletonBase<SoundService>.Instance.PlaySFX(buttonSoundScript.buttonClick,true);
		}
		TransitionHandler.Instance.FadeOutScene(!placeController.HasEvent);
	}

	/// <summary>
	/// Ignores the request while a fade is running, so repeated clicks do not stack
	/// LoadSpecificPlace callbacks.
	/// </summary>
	public void TransitionsToSpecificPlace(int loc){
		if (TransitionHandler.Instance.Transitioning) {
			return;
		}
		TransitionPlace ((SpecificLocations)loc);
	}

	/// <summary>
	/// Does not check Transitioning; OnEnable calls it with fade false.
	/// </summary>
	public void TransitionsToSpecificPlace(int loc,bool fade)
	{
		TransitionPlace ((SpecificLocations)loc,fade);
	}

	/// <summary>
	/// With fade the load waits for OnFadeOutDone; without it the place switches within this call.
	/// </summary>
	private void TransitionPlace(SpecificLocations loc,bool fade = true)
	{
		specificLocationToLoad = loc;

		if (fade) {
			TransitionHandler.Instance.OnFadeOutDone += LoadSpecificPlace;
			TransitionHandler.Instance.FadeOutScene ();
		} else {
			ForceLoadSpecificPlace ();
		}

	}

	/// <summary>
	/// Activates only the target place, skipping null entries, then saves the location. A pending
	/// location scene wins, then the place's own event; only when neither exists do the input
	/// switch, OnTransitionToSpecificPlace and Init run.
	/// </summary>
	private void ForceLoadSpecificPlace(){
		var loc = SpecificTownPlaces [(int)specificLocationToLoad];

		for (var i = 0; i < SpecificTownPlaces.Length; i++) {
			if (SpecificTownPlaces [i] != null) {
				SpecificTownPlaces [i].SetActive (SpecificTownPlaces [i] == loc);
			}
		}
		currentSpecificLocation = specificLocationToLoad;

		NewTownPlaceController placeController = loc.GetComponent<NewTownPlaceController> ();
		DataContainerBase<PlayerDataContainer>.Instance.SetPlayerLocation (currentSpecificLocation);
		DataContainerBase<EventScenesManager>.Instance.GetPossibleSpecificLocationScenes ();

		if (DataContainerBase<EventScenesManager>.Instance.HasPossibleScenes) {
			DataContainerBase<EventScenesManager>.Instance.PlayTopMostEvent (false);
		} else {
			if (placeController.HasEvent) {
				placeController.PlayEvent ();
			} else {
				if (!BELRENEXSingletonBase<TutorialManager>.Instance.IsTutorial) {
					var currentLoc = placeController.GetComponent<InputManager> ();
					BELRENEXSingletonBase<GameMenuUI>.Instance.SwitchMenuInput (currentLoc, ref currentLoc.navButtons);
				}
				if (OnTransitionToSpecificPlace != null) {
					OnTransitionToSpecificPlace (currentSpecificLocation);
				}
				placeController.Init (BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime.DayStatus, true,placeController.HasEvent);
			}
		}
	}

	private void LoadSpecificPlace(){
		ForceLoadSpecificPlace ();
		// Unsubscribes so the next fade does not reload this place.
		TransitionHandler.Instance.OnFadeOutDone -= LoadSpecificPlace;
	}

	/// <summary>
	/// Unlike ForceLoadSpecificPlace, it leaves activation alone when the entry place has an event,
	/// and its loop starts at index 1, never touching element 0.
	/// </summary>
	private void LoadPlace()
	{
		var loc = SpecificTownPlaces [(int)m_StartingLocations [locationToLoad]];

		currentSpecificLocation = m_StartingLocations [locationToLoad];

		var placeController = loc.GetComponent<NewTownPlaceController> ();

		if (!placeController.HasEvent) {
			for (int i = 1; i < SpecificTownPlaces.Length; i++) {
				SpecificTownPlaces [i].SetActive ((SpecificTownPlaces [i] == loc));
			}
		}
		DataContainerBase<PlayerDataContainer>.Instance.SetPlayerLocation (currentSpecificLocation);

		// Removes chibis from every map node's BoundaryScript; LoadTownMap spawns a fresh set on
		// return.
		foreach (MapNodeController node in BELRENEXSingletonBase<TownController>.Instance.MapLocations) {
			node.GetComponentInChildren<BoundaryScript> ().RemoveChibis ();
		}

		TransitionHandler.Instance.OnFadeOutDone -= LoadPlace;
		if (OnTransitionToPlace != null) {
			OnTransitionToPlace (locationToLoad);
		}

		DataContainerBase<EventScenesManager>.Instance.GetPossibleSpecificLocationScenes ();

		// A pending location scene returns early, so neither the place event nor Init runs.
		if (DataContainerBase<EventScenesManager>.Instance.HasPossibleScenes) {
			DataContainerBase<EventScenesManager>.Instance.PlayTopMostEvent (false);
			return;
		}

		if (placeController.HasEvent) {
			placeController.PlayEvent ();
		} else {
			var currentLoc = placeController.GetComponent<InputManager> ();
			BELRENEXSingletonBase<GameMenuUI>.Instance.SwitchMenuInput (currentLoc, ref currentLoc.navButtons);
			placeController.Init (BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime.DayStatus, true,placeController.HasEvent);
		}
	}

	/// <summary>
	/// Schedules are refreshed and menu input restored before the Transitioning check, so they
	/// still happen when the return is ignored.
	/// </summary>
	public void ReturnToMap()
	{
		DataContainerBase<GirlsDataContainer>.Instance.UpdateGirlSchedByTime (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime);
		if (!BELRENEXSingletonBase<TutorialManager>.Instance.IsTutorial && BELRENEXSingletonBase<GameMenuUI>.Instance != null) {
			BELRENEXSingletonBase<GameMenuUI>.Instance.SwitchMenuInput ();
		}
		if (TransitionHandler.Instance.Transitioning) {
			return;
		}
		TransitionHandler.Instance.OnFadeOutDone += LoadTownMap;
		TransitionHandler.Instance.FadeOutScene();
	}


	public void LoadTownMap()
	{
		var townController = BELRENEXSingletonBase<TownController>.Instance;
		// Hides every place from index 1 and marks no place as open.
		for (int i = 1; i < SpecificTownPlaces.Length; i++) {
			SpecificTownPlaces [i].SetActive (false);
		}

		currentSpecificLocation = SpecificLocations.NONE;

		TransitionHandler.Instance.OnFadeOutDone -= LoadTownMap;
		// Re-enables map path buttons; evening plays a night ambience track, any other day status
		// the world map track.
		mapPathsHandler.SetButtonEnable(true);
		// Play bgm.
		if (townController.CurrentDateTime.DayStatus == DayStatuses.EVENING) {
			BELRENEXSingletonBase<SoundService>.Instance.PlayBGM("AmbienceForestNight");


		} else {
			BELRENEXSingletonBase<SoundService>.Instance.PlayBGM("BGMWorldMap");

		}

		BELRENEXSingletonBase<HelperService>.Instance.CheckForEvents ();

		townController.TownBGManager.UpdateTownBG ();

		// Destroys the chibis from the last map visit and starts a new dictionary keyed by girl.
		if (!spawnedGirls.IsNullOrEmpty()) {
			foreach (var item in spawnedGirls) {
				Destroy(item.Value);
			}
		}
		spawnedGirls = new Dictionary<Girls, GameObject>();

		for (int i = 0; i < townController.MapLocations.Count; i++) {
			townController.MapLocations [i].GetComponent<TimedButtonObject> ().LoadSprite(BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime.DayStatus);

			MapNodeController playerNode = BELRENEXSingletonBase<PlayerTownController>.Instance.CurrentPlayerNode;
			MapNodeController targetNode = townController.FindNode(townController.MapLocations[i].location);

			// Arrival time is the current time plus the path cost from the player's node, or plus
			// 0 with no path; every check below uses this arrival time, not the current time.
			var mapPath = townController.mapPathsHandler.FindPath (playerNode, targetNode);
			MedivalDateTime timeToReachDest = townController.CurrentDateTime+ (mapPath == null ? 0 : (mapPath as MapPath).Cost);
			if (townController.MapLocations [i].interactable)
			{
				foreach (var grill in DataContainerBase<GirlsDataContainer>.Instance.GirlsList) 
				{ 
					// Only girls other than NOTGIRL with WillShow set get chibis, and none during
					// the tutorial.
					if (grill.GirlID != Girls.NOTGIRL && 
						grill.WillShow &&
						!BELRENEXSingletonBase<TutorialManager>.Instance.IsTutorial)
					{
						var nextEventScene = DataContainerBase<EventScenesManager>.Instance.GetNearestSceneForGirl (grill.GirlID,timeToReachDest);
						SpecificLocations nextSpecificLoc = grill.LookAheadSched (timeToReachDest);
						TownLocations nextLoc = nextSpecificLoc.ConvertSpecificLocationToLocation();

						bool leaveSpotIfNoEventHere = false;
						//Overwrite next loc if there is a scene.
						if (nextEventScene != null) {
							// An ENTER_PLACE scene, or a TALK_GIRL scene whose girl condition is
							// active and overrides position, pins the girl to the scene's target
							// area: her chibi there replaces any earlier one, and her schedule
							// position is ignored for every node.
							if (nextEventScene.EventTiming == EventTimings.ENTER_PLACE ||
								(nextEventScene.EventTiming == EventTimings.TALK_GIRL && nextEventScene.targetGirlCondition.IsConditionActive && nextEventScene.targetGirlCondition.overridePosition)) {
								leaveSpotIfNoEventHere = true;
								if (townController.MapLocations [i].location == nextEventScene.locationCondition.TargetLocation.ConvertSpecificLocationToLocation()) {
									if (spawnedGirls.ContainsKey (grill.GirlID)) {
										Destroy (spawnedGirls [grill.GirlID]);
										spawnedGirls.Remove (grill.GirlID);
									}
									spawnedGirls.Add (grill.GirlID, townController.MapLocations [i].GetComponentInChildren<BoundaryScript> ().InitChibi (grill.GirlID, false));
								}
							}
						}

						// Otherwise the chibi goes where LookAheadSched puts her at arrival, at
						// most once per girl.
						if (nextLoc != TownLocations.NONE && !leaveSpotIfNoEventHere) {
							// Add the grill chibi
							if (nextLoc == townController.MapLocations [i].location && !spawnedGirls.ContainsKey (grill.GirlID)) {
								if (!spawnedGirls.ContainsKey (grill.GirlID)){
									if (nextEventScene != null) { 
										var _saveDataContainer = new SaveDataContainer();
										// Loads the save slot whose index is stored in
										// PlayerPrefs, defaulting to slot 0, to read hasClearData.
										_saveDataContainer.FromDict(GameUtility.GetGameData().GetSaveData(PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "saveSlotLoaded", 0)));
										// The second InitChibi argument is true only when the
										// scene targets this same specific place, the save has
										// hasClearData "1", the scene is TALK_GIRL and the place
										// will have no event at arrival; otherwise it is false.
										if (nextEventScene.locationCondition.TargetLocation == nextSpecificLoc && _saveDataContainer.hasClearData == "1") {
											spawnedGirls.Add(grill.GirlID, townController.MapLocations[i].GetComponentInChildren<BoundaryScript>().InitChibi(grill.GirlID, nextEventScene.EventTiming == EventTimings.TALK_GIRL && !SpecificTownPlaces[(int)nextSpecificLoc].GetComponent<NewTownPlaceController>().WillHaveEvent(timeToReachDest)));
									    } else {
											spawnedGirls.Add(grill.GirlID, townController.MapLocations[i].GetComponentInChildren<BoundaryScript>().InitChibi(grill.GirlID, false));
										}
									} else {
										spawnedGirls.Add (grill.GirlID, townController.MapLocations [i].GetComponentInChildren<BoundaryScript> ().InitChibi (grill.GirlID,false));
									}
								}
							}
						}
					}
				}

				// The outskirts get a NOTGIRL chibi when a campaign is available for the arrival
				// day status; the tavern gets one when IsHughCheckup holds and arrival is after
				// hour 17, so 18:00 or later.
				if (townController.MapLocations [i].location == TownLocations.OUTSKIRTS && LEUtilities.IsCampaignAvailable(timeToReachDest.DayStatus)) {
					spawnedGirls.Add (Girls.NOTGIRL, townController.MapLocations [i].GetComponentInChildren<BoundaryScript> ().InitChibi (Girls.NOTGIRL,false));
				}
				if (townController.MapLocations[i].location == TownLocations.TAVERN && LEUtilities.IsHughCheckup() && timeToReachDest.Hour > 17)
				{
					spawnedGirls.Add(Girls.NOTGIRL, townController.MapLocations[i].GetComponentInChildren<BoundaryScript>().InitChibi(Girls.NOTGIRL, false));
				}
			}
		}

	}

	public TrainingWindow2Handler GetTrainingWindow { get { return m_TrainingWindow; } }
	#endregion
}
