/*
 * Runs a stat-training screen. The player picks a stat and a light, medium or heavy session,
 * previews the level, end time and gold cost, then starts a timed animation that charges gold and
 * opens a result panel. LoadTrainingWindow is the entry point: it selects the TrainingActivity for
 * the stat, restores the last session type from PlayerPrefs and goes through UpdateTrainingType,
 * which sets trainCost, trainingSettings and ProjectedStat for the preview methods. Train starts
 * AnimateTrain, which checks the day and the gold, runs the activity, waits five seconds,
 * refreshes the previews and shows the result window. Keyboard input is handed between this
 * window's InputManager, the result window's one and the current town place's one through
 * GameMenuUI.SwitchMenuInput.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;


/// <summary>
/// Training window handler.
/// </summary>
public class TrainingWindow2Handler : BELRENEXSingletonBase<TrainingWindow2Handler> {

	/// <summary>
	/// Looked up by AssignedStat to get localization keys, and the lookup result is used directly,
	/// so every stat this window can show needs an entry.
	/// </summary>
	[SerializeField]
	private List<StatStrings> statStrings = new List<StatStrings> ();

	/// <summary>
	/// Set in the inspector or, when empty, refilled by RefreshTrainingActivities from the scene;
	/// LoadTrainingWindow picks the entry whose StatToTrain matches.
	/// </summary>
	[SerializeField]
	private List<TrainingActivity> traininigActivities = new List<TrainingActivity>();

    /// <summary>
    /// Written by UpdateTrainingType; AnimateTrain reads it to pick animation frames and to label
    /// analytics.
    /// </summary>
    public TrainingTypes CurrentTrainingType;

	public CanvasGroup canvasGroup;

	public GameObject TrainingWindow;
	public GameObject TrainingResultWindow;
	public Image TrainingResultImage;

	public GameObject startTrainButton;

	[Space]
	public TrainingButton lightTrnButton;
	public TrainingButton medTrnButton;
	public TrainingButton heavyTrnButton;

	[Space]
	public Text trainingDescription;
	public Text statShortText;
	public Text timeEndText;
	public Text durationText;

	[Space]
	public Text windowCostText;
	public Text playerGoldText;

	[Space]
	public Text prevStatText;
	public Text projStatText;

	[Space]
	public EXPBar expBar;
	public EXPBar resultExpBar;

	[Space]
	public Text resultHeader;
	public Text resultIncreaseReport;
	public Text resultSubText;

	public GameObject resultLvlPanel;
	public Text resultStatString;

	public Text resultPrevStat;
	public Text resultProjStat;

	public Text resultSquireHpPrevStat;
	public Text resultHughHpPrevStat;
	public Text resultSquireHpProjStat;
	public Text resultHughHpProjStat;

	public Text resultAtkPrevStat;
	public Text resultAtkProjStat;

	/// <summary>
	/// Snapshot taken in AnimateTrain just before the activity runs; the result window compares its
	/// Level with _currentStat to decide whether a level-up happened.
	/// </summary>
	private PlayerStat PrevStat;
	/// <summary>
	/// Copy of the current stat with one session's exp added, rebuilt by ProjectExp for the preview
	/// bar and the projected level text.
	/// </summary>
	private PlayerStat ProjectedStat;
	private PlayerStat _currentStat;

	public PlayerStat CurrentStat {
		get { return _currentStat; }
	}



	private TrainingActivity selectedActivity;
	private StatusTime trainingSettings;
	/// <summary>
	/// The default branch of UpdateTrainingType also gives NONE the light button's cost.
	/// </summary>
	private int trainCost;						//This will be setup when user changes type

	private PlayerStats playerStatToTrain;

	public PlayerStats PlayerStatToTrain {
		get { return playerStatToTrain; }
	}

	[Space]
	[SerializeField]
	private Image trainAnimBG;
	[SerializeField]
	private FrameByFrameAnimation trainAnimSprite;
    [SerializeField]
    private List<TrainAnimation> trainAnimations;

    [Space]
    [SerializeField]
    private List<TrainVA> trainVA;
    [SerializeField]
    private List<TrainVA> trainLeveledVA;
    [SerializeField]
    private List<TrainVA> trainAddExpVA;

	[Space]
	private InputManager inpManager;

	/// <summary>
	/// Current town time plus the session length; AnimateTrain refuses to train when this lands on
	/// a later day.
	/// </summary>
	private MedivalDateTime projectedDateTime;

	private bool isTraining = false;

	public delegate void OnTrainAnimationEnd();
	/// <summary>
	/// Raised only at the end of a training run that went through, not when it is refused for the
	/// day or for gold.
	/// </summary>
	public event OnTrainAnimationEnd TrainAnimationEnd;

	/// <summary>
	/// Plays the idle frames (the NONE type) for the selected activity and takes over keyboard
	/// input; selectedActivity must already be set by then.
	/// </summary>
	protected override void OnEnable () {
		base.OnEnable ();
		if (traininigActivities.Count == 0){
			RefreshTrainingActivities ();
		}
		playerGoldText.text = PlayerDataContainer.Instance.Gold.ToString ();
        trainAnimSprite.PlayAnimationWithFrames(LoadTrainingFramesFromResource(selectedActivity.StatToTrain, TrainingTypes.NONE));
        InitTrainWindowInpManager ();
	}

	/// <summary>
	/// Outside the tutorial, hands input back to the InputManager of the current town place, then
	/// clears the singleton reference.
	/// </summary>
	void OnDisable(){
		if (!TutorialManager.Instance.IsTutorial) {
			NewTownPlacesController tpc = NewTownPlacesController.Instance;
			InputManager prevInpManager = tpc.SpecificTownPlaces [(int)tpc.CurrentSpecificLocation].GetComponent<NewTownPlaceController> ().inpManager;
			GameMenuUI.Instance.SwitchMenuInput (prevInpManager, ref prevInpManager.navButtons);
			prevInpManager.Init();
		}

		TrainingWindow2Handler.Instance = null;
	}

	/// <summary>
	/// Passes itself to SwitchMenuInput as the callback. Adds the first Button of the main menu and
	/// of the skip-time panel as extra navigation targets, and maps Escape and mouse close.
	/// DoStatCheck runs in every case, tutorial included.
	/// </summary>
	public void InitTrainWindowInpManager(){
		if(!TutorialManager.Instance.IsTutorial){
			inpManager = this.GetComponent<InputManager> ();
			GameMenuUI.Instance.SwitchMenuInput (inpManager, ref inpManager.navButtons, InitTrainWindowInpManager);

			if (inpManager != null) {
				List<GameObject> extraNavButtons = new List<GameObject>();
				extraNavButtons.Add(GameMenuUI.Instance.origMenu.GetComponentInChildren<Button>().gameObject);
				extraNavButtons.Add(GameMenuUI.Instance.skipTimePanel.GetComponentInChildren<Button>().gameObject);
				inpManager.Init(extraNavButtons);
				inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, CloseTraining, "closeText");
				inpManager.AssignFunctions(KBKeyTypes.OnMouseButtonPressed, GameMenuUI.Instance.CloseByMouse, "closeText");
			} else {
				Debug.LogError ("CANT FIND INPUT MANAGER ON CHILDREN");
			}
		}

		DoStatCheck ();
	}

	/// <summary>
	/// Uses the sprite named "&lt;stat&gt;_BG" as background and keeps the old one when none is
	/// found. It then locks buttons by level. UpdateNav runs only outside the tutorial, because
	/// only then is inpManager fetched.
	/// </summary>
	private void DoStatCheck(){
		PlayerStat stat = PlayerDataContainer.Instance.GetStat (selectedActivity.StatToTrain);
		Sprite bg = AssetService.Instance.GetRegularAsset<Sprite> (AssetBundleConstants.SPRITENV_ASSETS, selectedActivity.StatToTrain + "_BG", false, AssetUse.DEFAULT);
		if (bg != null) {
			trainAnimBG.sprite = bg;
		}
		CheckStat (stat.Level);
        
        if (!TutorialManager.Instance.IsTutorial){
		    UpdateNav ();
	    }
    }

	/// <summary>
	/// Medium unlocks at level 3 and heavy at level 7; light is never locked here. Example: at
	/// level 5 medium is usable and heavy still shows its lock.
	/// </summary>
	private void CheckStat(int statLvl){
		if (statLvl >= 3) {
			medTrnButton.buttonObj.interactable = true;
			medTrnButton.lockObj.SetActive (false);
		} else {
			medTrnButton.buttonObj.interactable = false;
			medTrnButton.lockObj.SetActive (true);
		}

		if (statLvl >= 7) {
			heavyTrnButton.buttonObj.interactable = true;
			heavyTrnButton.lockObj.SetActive (false);
		} else {
			heavyTrnButton.buttonObj.interactable = false;
			heavyTrnButton.lockObj.SetActive (true);
		}
        
	}

	/// <summary>
	/// Rebuilds explicit up/down links for the three training buttons and the start button, keeping
	/// their left/right links. Up goes to the nearest earlier nav entry that is interactable and
	/// not Navigation.None, and down goes to the nearest later one. Example with order light,
	/// medium, heavy, start at level 5: heavy is locked, so medium's down link skips it and lands
	/// on start.
	/// </summary>
	private void UpdateNav(){
		for (int i = 0; i < inpManager.navButtons.Count; i++){
			GameObject navButthon = inpManager.navButtons[i].buttonObj;
			if (navButthon == lightTrnButton.gameObject || navButthon == medTrnButton.gameObject || navButthon == heavyTrnButton.gameObject || navButthon == startTrainButton) {
				// Buttons whose navigation is None are left out entirely.
				if (navButthon.GetComponent<Selectable> ().navigation.mode == Navigation.Mode.None) {
					continue;
				}

				int prevButton = i-1;
				int nextButton = i+1;
                if(navButthon.GetComponent<Selectable>().interactable){
                    Navigation newNav = new Navigation();
				    newNav.mode = Navigation.Mode.Explicit;
				    newNav.selectOnRight = navButthon.GetComponent<Selectable> ().navigation.selectOnRight;
				    newNav.selectOnLeft = navButthon.GetComponent<Selectable> ().navigation.selectOnLeft;

				    bool isValid = false;
				    // Walks backward until it finds a usable entry; when it runs past index 0,
				    // selectOnUp stays null.
				    while (!isValid) {
					    if (prevButton >= 0) {
						    Selectable prevSelectable = inpManager.navButtons [prevButton].buttonObj.GetComponent<Selectable> ();
						    if (prevSelectable.interactable && prevSelectable.navigation.mode != Navigation.Mode.None) {
							    newNav.selectOnUp = prevSelectable;
							    isValid = true;
						    } else {
							    prevButton -= 1;
						    }
					    } else {
						    isValid = true;
						    Debug.Log ("Last prev button active ["+i+"]");
					    }
				    }
				    // The start button gets only an up link, and the return ends the whole scan,
				    // so entries after it in navButtons are never visited.
				    if(navButthon == startTrainButton){
					    navButthon.GetComponent<Selectable> ().navigation = newNav;
					    return;
				    }

				    isValid = false;
				    // Same search forward for selectOnDown; past the end of the list it stays
				    // null.
				    while (!isValid) {
					    if (nextButton < inpManager.navButtons.Count) {
						    Selectable nextSelectable = inpManager.navButtons [nextButton].buttonObj.GetComponent<Selectable> ();
						    if (nextSelectable.interactable && nextSelectable.navigation.mode != Navigation.Mode.None) {
							    newNav.selectOnDown = nextSelectable;
							    isValid = true;
						    } else {
							    nextButton += 1;
						    }
					    } else {
						    isValid = true;
						    Debug.Log ("Last next button active ["+i+"]");
					    }
				    }
				    navButthon.GetComponent<Selectable> ().navigation = newNav;
                }else{
                    Debug.Log("Button not interactable.");
                }
            }
		}
	}

	/// <summary>
	/// Replaces the list with the TrainingActivity objects found in the scene; Unity's
	/// FindObjectsOfType returns only active ones.
	/// </summary>
	void RefreshTrainingActivities(){
		traininigActivities.Clear ();
		traininigActivities.AddRange (GameObject.FindObjectsOfType<TrainingActivity> ());
	}

	/// <summary>
	/// Casts the int to TrainingTypes and forwards it.
	/// </summary>
	public void UpdateTrainingType(int toUpdate){
		UpdateTrainingType ((TrainingTypes)toUpdate);
	}

	/// <summary>
	/// Stores the choice on the activity and in PlayerPrefs under a per-stat key, sets the cost and
	/// its label, and for any type but NONE refreshes every preview. When NONE is passed,
	/// trainingSettings and the previews keep their earlier values.
	/// </summary>
	public void UpdateTrainingType(TrainingTypes toUpdate){
		CurrentTrainingType = toUpdate;

		selectedActivity.selectedTrainingType = CurrentTrainingType;

		switch (PlayerStatToTrain) {
		case PlayerStats.STRENGTH:
			PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "StrTrainType", (int)CurrentTrainingType);
			break;
		case PlayerStats.INTELIGENCE:
			PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "IntTrainType", (int)CurrentTrainingType);
			break;
		case PlayerStats.CHARISMA:
			PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "ChaTrainType", (int)CurrentTrainingType);
			break;
		}

		// NONE and any unlisted value fall through to the light button's cost.
		switch (CurrentTrainingType) {
		case TrainingTypes.LIGHT:
		default:
			trainCost = lightTrnButton.trainCost;
			break;
		case TrainingTypes.MEDIUM:
			trainCost = medTrnButton.trainCost;
			break;
		case TrainingTypes.LARGE:
			trainCost = heavyTrnButton.trainCost;
			break;
		}

		windowCostText.text = trainCost.ToString ();

		if (CurrentTrainingType != TrainingTypes.NONE) {
			// Each selectable type needs a matching StatusTime in the activity's list, since its
			// fields are read right away.
			trainingSettings = selectedActivity.statToTrain.Find (x => x.trainingType == toUpdate);
			ProjectExp (trainingSettings.ModifiedStatValue);
			UpdateProjectedTime ();
			UpdateProjectedStat ();

		}

	}

    /// <summary>
    /// Waits until the end of the frame, then tells the toggle's group that this toggle is on, so
    /// the group switches the other toggles off and raises callbacks.
    /// </summary>
    IEnumerator DelayedNotifyToggleGroup(Toggle toggle) {
        
        yield return new WaitForEndOfFrame();
        toggle.group.NotifyToggleOn(toggle, true);
    }

	/// <summary>
	/// Casts the int to PlayerStats and forwards it.
	/// </summary>
	public void LoadTrainingWindow(int stat){
		LoadTrainingWindow ((PlayerStats)stat);
	}

	/// <summary>
	/// Order matters here. The stat, ProjectedStat and selectedActivity are set before the saved
	/// type is restored, because UpdateTrainingType writes to selectedActivity and reads
	/// _currentStat.
	/// </summary>
	public void LoadTrainingWindow(PlayerStats stat){
		if (traininigActivities.Count == 0) {
			RefreshTrainingActivities ();
		}

		playerStatToTrain = stat;

		_currentStat = PlayerDataContainer.Instance.GetStat(stat);
		ProjectedStat = new PlayerStat (_currentStat.Level, _currentStat.MaxLevel, _currentStat.CurrentExp);
		selectedActivity = traininigActivities.Find (x => x.StatToTrain == stat);
		TrainingWindow.SetActive (true);

		switch (stat) {
		case PlayerStats.STRENGTH:
            // With no saved key the type is NONE. A saved medium or heavy type is lowered if its
            // button is currently locked.
            this.selectedActivity.selectedTrainingType = CheckIfTrainTypeIsUnlocked((TrainingTypes)PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "StrTrainType", (int)TrainingTypes.NONE));
			trainingDescription.text = LocalizationService.Instance.GetLocalizedText ("trainStrDescriptionText");
			break;
		case PlayerStats.INTELIGENCE:
            this.selectedActivity.selectedTrainingType = CheckIfTrainTypeIsUnlocked((TrainingTypes)PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "IntTrainType", (int)TrainingTypes.NONE));
            trainingDescription.text = LocalizationService.Instance.GetLocalizedText ("trainIntDescriptionText");
			break;
		case PlayerStats.CHARISMA:
            this.selectedActivity.selectedTrainingType = CheckIfTrainTypeIsUnlocked((TrainingTypes)PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "ChaTrainType", (int)TrainingTypes.NONE));
            trainingDescription.text = LocalizationService.Instance.GetLocalizedText ("trainChaDescriptionText");
			break;
		}

		CurrentTrainingType = selectedActivity.selectedTrainingType;

		statShortText.text = LocalizationService.Instance.GetLocalizedText(statStrings.Find(x => x.AssignedStat == stat).StatStringLong);

		// A NONE choice is shown as LIGHT, so the preview always has training settings to read.
		UpdateTrainingType(CurrentTrainingType == TrainingTypes.NONE ? TrainingTypes.LIGHT : selectedActivity.selectedTrainingType == TrainingTypes.NONE ? TrainingTypes.LIGHT : selectedActivity.selectedTrainingType);

		// The default branch covers LIGHT and anything else. The toggle is set on now, and its
		// group is notified at the end of the frame.
		switch (CurrentTrainingType) {
		case TrainingTypes.LIGHT:
		default:
			lightTrnButton.buttonObj.isOn = true;
            StartCoroutine(DelayedNotifyToggleGroup(lightTrnButton.buttonObj));
			break;
		case TrainingTypes.MEDIUM:
			medTrnButton.buttonObj.isOn = true;
            StartCoroutine(DelayedNotifyToggleGroup(medTrnButton.buttonObj));
            break;
		case TrainingTypes.LARGE:
			heavyTrnButton.buttonObj.isOn = true;
            StartCoroutine(DelayedNotifyToggleGroup(heavyTrnButton.buttonObj));
            break;
		}




		// Fades the canvas to full opacity over 0.3 seconds, with callbacks that create and then
		// destroy TransitionHandler's input block around the fade.
		ObriTroUtilities.CanvasFadeIn (ref this.canvasGroup, 1.0f, 0.3f, iTween.EaseType.easeOutSine, delegate{TransitionHandler.Instance.CreateInputBlock();}, null, delegate() {
			TransitionHandler.Instance.DestroyInputBlock (false);
		});
	}

    /// <summary>
    /// Steps down one type at a time until it reaches an unlocked type. Example: at level 4 a saved
    /// LARGE falls to MEDIUM, because medium is interactable and heavy is not. Below level 3 it
    /// keeps falling to LIGHT.
    /// </summary>
    private TrainingTypes CheckIfTrainTypeIsUnlocked(TrainingTypes type){
        switch (type)
        {
            case TrainingTypes.NONE:
            case TrainingTypes.LIGHT:
                return type;
            case TrainingTypes.MEDIUM:
                if (medTrnButton.buttonObj.interactable) {
                    return type;
                } else {
                    return CheckIfTrainTypeIsUnlocked(TrainingTypes.LIGHT);
                }
            case TrainingTypes.LARGE:
                if (heavyTrnButton.buttonObj.interactable) {
                    return type;
				} else {
                    return CheckIfTrainTypeIsUnlocked(TrainingTypes.MEDIUM);
				}
            default:
                return type;
        }
    }

	/// <summary>
	/// Starts again from the current stat on each call, so switching session types replaces the
	/// projection instead of adding to it.
	/// </summary>
	public void ProjectExp(float toAdd){
		ProjectedStat = new PlayerStat (_currentStat.Level, _currentStat.MaxLevel, _currentStat.CurrentExp);
		ProjectedStat.AddExp (toAdd);

		UpdateExpBar ();
	}

	/// <summary>
	/// AnimateTrain passes the pre-training snapshot with doAnim set. The preview calls pass
	/// neither.
	/// </summary>
	public void UpdateExpBar(PlayerStat prevStat = null, bool doAnim = false){
		expBar.UpdateBar (prevStat, _currentStat, ProjectedStat, trainingSettings.ModifiedStatValue, doAnim);
	}


	/// <summary>
	/// trainTime is added to the current date and is also formatted by ConvMinsToTimeString. Values
	/// are wrapped in cyan rich-text tags.
	/// </summary>
	public void UpdateProjectedTime(){
		LocalizationService lService = BELRENEXSingletonBase<LocalizationService>.Instance;


		projectedDateTime = TownController.Instance.CurrentDateTime + trainingSettings.trainTime;
		timeEndText.text = lService.GetLocalizedText("trainingEndsText") + " <color=cyan>" + projectedDateTime.GetTimeString (false) + "</color>";
		durationText.text = lService.GetLocalizedText("durationText") + " <color=cyan>" + MedivalDateTime.ConvMinsToTimeString (trainingSettings.trainTime) + "</color>";
	}

	/// <summary>
	/// The projected level turns green only when the session would raise the level.
	/// </summary>
	public void UpdateProjectedStat(){
		prevStatText.text = _currentStat.Level.ToString ();
		projStatText.text = ProjectedStat.Level.ToString ();

		if (ProjectedStat.Level > _currentStat.Level) {
			projStatText.color = Color.green;
		} else {
			projStatText.color = Color.white;
		}
	}

	/// <summary>
	/// Must run after AnimateTrain has set PrevStat. A changed level counts as a level-up. Example:
	/// PrevStat level 3 and current level 5 reports an increase of 2. Otherwise the exp gained is
	/// taken from the activity's train data.
	/// </summary>
	public void UpdateTrainingResultWindow(){

		bool isLevelUp = PrevStat.Level != _currentStat.Level; 

		resultExpBar.UpdateBar (null, _currentStat, ProjectedStat, trainingSettings.ModifiedStatValue, false, true);

		StatStrings str = statStrings.Find (x => x.AssignedStat == playerStatToTrain);

		LocalizationService service = BELRENEXSingletonBase<LocalizationService>.Instance;

		resultHeader.text = isLevelUp ? service.GetLocalizedText ("congratsText").ToUpper() : service.GetLocalizedText("nothingHappenedText").ToUpper();
		resultSubText.text = isLevelUp ? service.GetLocalizedText ("decentSquireText") : service.GetLocalizedText ("grindGoodText");
		resultIncreaseReport.text = isLevelUp ? service.GetLocalizedText ("yourText") + " " + service.GetLocalizedText (str.StatStringLong) + " " + service.GetLocalizedText ("increasedByText") + " " + (_currentStat.Level - PrevStat.Level).ToString () + "!" : service.GetLocalizedText ("gainedText") + " " + selectedActivity.GetTrainData ().ModifiedStatValue.ToString () + " " + service.GetLocalizedText ("EXPText") + "!";

		resultLvlPanel.SetActive (isLevelUp);
		// Every extra row is hidden first, so only the row that matches the stat can show.
		resultSquireHpPrevStat.transform.parent.gameObject.SetActive (false);
		resultHughHpPrevStat.transform.parent.gameObject.SetActive (false);
		resultAtkPrevStat.transform.parent.gameObject.SetActive (false);
		if (resultLvlPanel.activeSelf) {
			resultStatString.text = service.GetLocalizedText(str.StatStringShort).ToUpper();

			resultPrevStat.text = PrevStat.Level.ToString ();
			resultProjStat.text = _currentStat.Level.ToString ();

			// Strength shows the two HP rows and Charisma shows attack. The old values come from
			// PrevStat, and the new ones come from calls made without a stat argument.
			switch (playerStatToTrain) {
			case PlayerStats.STRENGTH:
				resultSquireHpPrevStat.transform.parent.gameObject.SetActive (isLevelUp);
				resultHughHpPrevStat.transform.parent.gameObject.SetActive (isLevelUp);

				resultSquireHpPrevStat.text = LEUtilities.GetHP (CampaignCharacter.SQUIRE, PrevStat).ToString ();
				resultHughHpPrevStat.text = LEUtilities.GetHP (CampaignCharacter.HUGH, PrevStat).ToString ();
				resultSquireHpProjStat.text = LEUtilities.GetHP (CampaignCharacter.SQUIRE).ToString ();
				resultHughHpProjStat.text = LEUtilities.GetHP (CampaignCharacter.HUGH).ToString ();
				break;
			case PlayerStats.CHARISMA:
				resultAtkPrevStat.transform.parent.gameObject.SetActive (isLevelUp);
				resultAtkPrevStat.text = LEUtilities.GetAtk (PrevStat).ToString ();
				resultAtkProjStat.text = LEUtilities.GetAtk ().ToString ();
				break;
			}



		}

		LoadSpriteAfterTrain (playerStatToTrain, PrevStat.Level != _currentStat.Level);
    }

	/// <summary>
	/// The tutorial skips the max-level check. At max level a random refusal line is shown instead:
	/// the key is "trainMax", the first three letters of the stat name, 1 or 2 (the int
	/// Random.Range excludes 3), then "Text", for example "trainMaxSTR1Text".
	/// </summary>
	public void Train(){

		if (TutorialManager.Instance.IsTutorial) {
			StartCoroutine (AnimateTrain ());
			return;
		}

		if (!_currentStat.isMaxLevel ()) {
			StartCoroutine (AnimateTrain ());
		} else {
			TownSayDialogue sayDialogue = TownController.Instance.townSayDialogue;

			sayDialogue.SetLeaveButton (false);
			sayDialogue.SetActive (true);
			sayDialogue.SetNullCharacter ();
			sayDialogue.TownShowUI ();
			sayDialogue.SetContinueIndicator (true);
			sayDialogue.SetNextMaskActive (true);

			sayDialogue.Say (BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText ("trainMax" + playerStatToTrain.ToString().Remove(3) + Mathf.CeilToInt(Random.Range (1, 3)) + "Text"), true, true, false, true, null, "", delegate{
				sayDialogue.TownHideUI();
				sayDialogue.SetActive(false);
			});
		}

	}

	/// <summary>
	/// Has three outcomes: refused because the session would run into the next day, trained, or
	/// refused for lack of gold. Keyboard navigation is switched off for the whole run.
	/// </summary>
	private IEnumerator AnimateTrain(){
		isTraining = true;
		InputService.Instance.isKBNavActive = false;

		// Month*30+Day gives a day number to compare. Example: month 2 day 10 gives 70; a
		// projected end on day 11 gives 71, which is greater, so training is refused.
		if (projectedDateTime.Month * 30 + projectedDateTime.Day > TownController.Instance.CurrentDateTime.Month * 30 + TownController.Instance.CurrentDateTime.Day) {
			TownSayDialogue sayDialogue = TownController.Instance.townSayDialogue;

			sayDialogue.SetLeaveButton (false);
			sayDialogue.SetActive (true);
			sayDialogue.SetNullCharacter ();
			sayDialogue.TownShowUI ();
			sayDialogue.SetContinueIndicator (true);
			sayDialogue.SetNextMaskActive (true);

			sayDialogue.Say (BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("takeEasyText"), true, true, false, true, null, "", delegate{
				sayDialogue.TownHideUI();
				sayDialogue.SetActive(false);
			});
		} else if (trainCost <= PlayerDataContainer.Instance.Gold) {
			    trainAnimSprite.PlayAnimationWithFrames (LoadTrainingFramesFromResource (selectedActivity.StatToTrain, CurrentTrainingType));
            TransitionHandler.Instance.CreateInputBlock();
			// The snapshot is taken before Do so the result window can compare levels from before
			// and after.
			PrevStat = new PlayerStat (_currentStat.Level, _currentStat.MaxLevel, _currentStat.CurrentExp);
			selectedActivity.selectedTrainingType = CurrentTrainingType;
			selectedActivity.SetTimeDuration (trainingSettings.trainTime);
			selectedActivity.timeTweenDuration = 5.0f;
			selectedActivity.Do ();
			UpdateExpBar (PrevStat, true);

			List<string> vaToPlay = trainVA.Find (x => x.stat == this.PlayerStatToTrain).VA;
			// Picks a random clip name; the folder is "va/" plus the lowercased part of the name
			// before the first underscore.
			string VAName = vaToPlay.ToArray()[Random.Range (0, vaToPlay.Count)];
            BELRENEXSingletonBase<SoundService>.Instance.PlayVoice ("va/" + VAName.Split ('_')[0].ToLower(), VAName);

			// Matches the 5-second timeTweenDuration set on the activity above. Input stays
			// blocked during this wait.
			yield return new WaitForSeconds(5.0f);
			NewTownPlacesController tpc = NewTownPlacesController.Instance;
			tpc.SpecificTownPlaces[(int)tpc.CurrentSpecificLocation].GetComponent<NewTownPlaceController>().UpdateTimeBasedObjs(TimeDataContainer.Instance.CurrentDateTime.DayStatus);
            TransitionHandler.Instance.DestroyInputBlock(false);
			trainAnimSprite.PlayAnimationWithFrames (LoadTrainingFramesFromResource (selectedActivity.StatToTrain, TrainingTypes.NONE));
			// Gold is taken only after the wait, and the label is refreshed from the new total.
			PlayerDataContainer.Instance.RemoveGold (trainCost);
			playerGoldText.text = PlayerDataContainer.Instance.Gold.ToString ();

			AnalyticsService.Instance.TrainingProgress (selectedActivity.StatToTrain.ToString (), CurrentTrainingType.ToString (), (int)PlayerDataContainer.Instance.Gold, _currentStat.Level, (int)_currentStat.CurrentExp);

			// Recomputes locks and previews from the updated stat for the next session before the
			// result window reads them.
			DoStatCheck ();
			ProjectExp (trainingSettings.ModifiedStatValue);
			UpdateProjectedTime ();
			UpdateProjectedStat ();
			UpdateTrainingResultWindow ();

			TrainingResultWindow.SetActive (true);

			InitTrainResultInpManager ();

			// The voice list for a level-up and the one for exp-only gain are chosen the same way
			// as the opening line.
			if (PrevStat.Level != _currentStat.Level) {
				//Level up
                vaToPlay = trainLeveledVA.Find(x => x.stat == this.PlayerStatToTrain).VA;
                VAName = vaToPlay.ToArray ()[Random.Range (0, vaToPlay.Count)];
                BELRENEXSingletonBase<SoundService>.Instance.PlayVoice ("va/" + VAName.Split ('_')[0].ToLower(), VAName);

				isTraining = false;
			} else {
                vaToPlay = trainAddExpVA.Find(x => x.stat == this.PlayerStatToTrain).VA;
                VAName = vaToPlay.ToArray ()[Random.Range (0, vaToPlay.Count)];
                BELRENEXSingletonBase<SoundService>.Instance.PlayVoice ("va/" + VAName.Split ('_')[0].ToLower(), VAName);

				isTraining = false;
			}

			if (TrainAnimationEnd != null) { TrainAnimationEnd.Invoke (); }
		} else {
			// Same dialogue setup as the other refusals, but without SetNextMaskActive.
			TownSayDialogue sayDialogue = TownController.Instance.townSayDialogue;

			sayDialogue.SetLeaveButton (false);
			sayDialogue.SetActive (true);
			sayDialogue.SetNullCharacter ();
			sayDialogue.TownShowUI ();
			sayDialogue.SetContinueIndicator (true);

			sayDialogue.Say (BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("notEnoughGoldText"), true, true, false, true, null, "", delegate {
				sayDialogue.TownHideUI();
				sayDialogue.SetActive(false);
			});
			isTraining = false;
		}

        // Reached on every path, so keyboard navigation is back on after the dialogue branches as
        // well.
        isTraining = false;
		InputService.Instance.isKBNavActive = true;
        
	}

	/// <summary>
	/// Indexes trainAnimations by the stat's enum value and then by the type's enum value, so both
	/// list orders must follow the enum orders. Frame assets are named "&lt;stat&gt;_&lt;type&gt;_"
	/// plus each entry; with no entries it returns null.
	/// </summary>
	private Sprite[] LoadTrainingFramesFromResource(PlayerStats statToTrain, TrainingTypes trainingType){
        string[] path = this.trainAnimations[(int)statToTrain].trainAnimations[(int)trainingType].frameName;

		Sprite[] frames = null;

		if (path.Length == 0) {
			return null;
		}

		frames = new Sprite[path.Length];
		string prefix = statToTrain.ToString() + "_" + trainingType + "_";
		for (int i = 0; i < path.Length; i++) {
			frames [i] = AssetService.Instance.GetRegularAsset<Sprite> (AssetBundleConstants.SPRITENV_ASSETS, prefix + path[i], false, AssetUse.DEFAULT);
		}
		return frames;
    }

    

	/// <summary>
	/// Plays the success or fail sound and shows "&lt;stat&gt;_LEVELUP_RESULT" or
	/// "&lt;stat&gt;_NOCHANGE_RESULT".
	/// </summary>
	private void LoadSpriteAfterTrain(PlayerStats statToTrain, bool didSuccess){
		SoundService.Instance.PlaySFX(didSuccess ? "SFX_Training_Success" : "SFX_Training_Fail");

		string finalSpriteName = statToTrain.ToString() + "_" + (didSuccess ? "LEVELUP" : "NOCHANGE") + "_RESULT";

        TrainingResultImage.sprite = AssetService.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.SPRITENV_ASSETS, finalSpriteName, false, AssetUse.DEFAULT);
    }

	/// <summary>
	/// Enter closes through KBTrainResultClose, left Ctrl opens the date/time control, and the menu
	/// toggle uses scroll on a controller and Tab otherwise.
	/// </summary>
	public void InitTrainResultInpManager(){
		InputManager resultTrainInp = TrainingResultWindow.GetComponentInChildren<InputManager>();
		if (resultTrainInp != null) {
			GameMenuUI.Instance.SwitchMenuInput (resultTrainInp, ref resultTrainInp.navButtons, InitTrainResultInpManager);

			List<GameObject> closeButton = new List<GameObject>();
			closeButton.Add(GameMenuUI.Instance.origMenu.GetComponentInChildren<Button>().gameObject);
            resultTrainInp.Init(closeButton);
            resultTrainInp.AssignFunctions(KBKeyTypes.OnEnterPressed, KBTrainResultClose, "closeText");
			resultTrainInp.AssignFunctions(KBKeyTypes.OnMouseButtonPressed, GameMenuUI.Instance.CloseByMouse, "closeText");
			resultTrainInp.AssignFunctions(KBKeyTypes.OnLCtrlPressed, GameMenuUI.Instance.OnDateTimeClick, "hintSkipTime");
			resultTrainInp.AssignFunctions(GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER ? KBKeyTypes.OnScrollPositive : KBKeyTypes.OnTabPressed, GameMenuUI.Instance.ShowMenuChoices, "hintToggleMenu");
		} else {
			Debug.LogError ("CANT FIND INPUT MANAGER ON CHILDREN");
		}
    }

	/// <summary>
	/// Fades to transparent under an input block and deactivates TrainingWindow once the fade
	/// completes.
	/// </summary>
	public void CloseTraining(){

		ObriTroUtilities.CanvasFadeIn (ref this.canvasGroup, 0f, 0.3f, iTween.EaseType.easeOutSine, delegate{TransitionHandler.Instance.CreateInputBlock();}, null, delegate() {
			TransitionHandler.Instance.DestroyInputBlock (false);
			TrainingWindow.SetActive(false);
		});
	}

	/// <summary>
	/// Clicks the first Button under the result window, so a keyboard close goes through the same
	/// handler as a mouse click.
	/// </summary>
	public void KBTrainResultClose(){
		TrainingResultWindow.GetComponentInChildren<Button> ().onClick.Invoke ();
	}

	/// <summary>
	/// Collects event scenes for the end of training. When any exist, the top one plays and the
	/// result window stays open. Otherwise the window closes and input goes back to the training
	/// window, which also rechecks the locks.
	/// </summary>
	public void CloseTrainResultWindow(){
		EventScenesManager.Instance.GetPossibleTrainginEndEventScenes ();
		if(EventScenesManager.Instance.HasPossibleScenes) {
            EventScenesManager.Instance.PlayTopMostEvent(true);
			return;
		}

		TrainingResultWindow.SetActive (false);
		InitTrainWindowInpManager ();
	}
}
