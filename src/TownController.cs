using System;
using System.Collections.Generic;
using UnityEngine;
using ObriTro;


public class TownController : BELRENEXSingletonBase<TownController> {

    public int endDemoDay = 7;
    public GameObject TimeUI;
    public TownSayDialogue townSayDialogue;
    public int sleepHourLock = 14;

    private bool CanSleepNewGamePlus {
        get { return DataContainerManagerBase<LEDataContainerManager>.Instance.HasSaveClearData &&
                (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Month != 3 ||
                !(DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Day == 29)); }
    }

    [SerializeField]
    private TownBGManager townBGManager;
    public TownBGManager TownBGManager {get { return townBGManager; }}

    public List<MapNodeController> MapLocations = new List<MapNodeController>();
    public List<TownPlaceController> TownPlaceControllers = new List<TownPlaceController>();

    public delegate void OnProcessEndDayHandler();
    public delegate void OnProcessNewDayHandler(object[] param);
    public event OnProcessEndDayHandler OnProcessEndDay;
    public event OnProcessNewDayHandler OnProcessNewDay;

    bool incrementDayFlag = true;

    private PlayerTownController playerTownController { get { return BELRENEXSingletonBase<PlayerTownController>.Instance; }}
    public TownPlaceController CurrentPlaceController {
        get { return TownPlaceControllers[(int)this.playerTownController.CurrentPlayerLocation]; }
    }

    public Stack<GameObject> AnimationStack = new Stack<GameObject>();

    public MapNodeController FindNode(TownLocations loc)
    {
        return MapLocations[(int)loc];
    }

    public void PushAnimationStack(GameObject toPush)
    {
        AnimationStack.Push(toPush);

    }

    public void PopAnimationStack()
    {
        AnimationStack.Pop();
    }



    private MapPathsHandler _mapPathsHandler;
    public MapPathsHandler mapPathsHandler
    {
        get {
            if(_mapPathsHandler == null)
            {
                _mapPathsHandler = GameObject.FindObjectOfType<MapPathsHandler>();
            }
            return _mapPathsHandler;

        }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        BELRENEXSingletonBase<TownController>.Instance = this;
        if (MapLocations.Count == 0)
        {
            GetNodeControllers();
        }

        if(TownPlaceControllers.Count == 0)
        {
            GetTownPlaceControllers();
        }
    }



    public void ShowOverSleep()
    {
        this.townSayDialogue.SetLeaveButton(false);
        this.townSayDialogue.SetActive(true);
        this.townSayDialogue.SetNullCharacter();
        this.townSayDialogue.TownShowUI();
        this.townSayDialogue.SetContinueIndicator(true);
        this.townSayDialogue.SetNextMaskActive(true);
        this.townSayDialogue.Say(BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("oversleptText"), true,callBack:()=> {
            this.townSayDialogue.TownHideUI();
            this.townSayDialogue.SetActive(false);
            }, continuelength:60f);
    }

    public void EndDay()
    {
        if (DataContainerBase<TimeDataContainer>.Instance.IsDayEnded)
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowRestSelectionPopup(true,true,true);
        }
        else if (DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Hour >= sleepHourLock || DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime.Hour < 6) 
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowRestSelectionPopup(true, true, true);
        }
        else if (GameData.isBuildType(BUILD_TYPE_ENUM.DEBUG) || this.CanSleepNewGamePlus)
        {
            BELRENEXSingletonBase<PopupService>.Instance.ShowRestSelectionPopup(true, true, true);
        }
        else 
        {
            this.townSayDialogue.SetActive(true);
            this.townSayDialogue.SetNullCharacter();
            this.townSayDialogue.TownShowUI();
            this.townSayDialogue.SetLeaveButton(false);
            this.townSayDialogue.SetNextMaskActive(true);
            this.townSayDialogue.SetContinueIndicator(true);
            this.townSayDialogue.Say(BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("tooEarlySleepText"),true,callBack:()=> {
                this.townSayDialogue.TownHideUI();
                this.townSayDialogue.SetActive(false);
            }, continuelength:60f);
        }
    }

    private bool saveOnRest;
    private bool startedFromBlack;
    private GameObject timeTransitionPopup;
    [HideInInspector]
    public bool fromLoad;

    public void ProcessEndDay(bool saveGame = true)
    {
        BELRENEXSingletonBase<AnalyticsService>.Instance.TrackEndDay(
            DataContainerBase<PlayerDataContainer>.Instance.StrValue, DataContainerBase<PlayerDataContainer>.Instance.IntValue,
            DataContainerBase<PlayerDataContainer>.Instance.ChaValue, (int)DataContainerBase<PlayerDataContainer>.Instance.Gold, isSave:saveGame? 1 :0
            );
        BELRENEXSingletonBase<SoundService>.Instance.StopBGM(true);
        var vnManager = DataContainerBase<VNDataManager>.Instance;
        if (vnManager.GetBool("campcooldown"))
        {
            vnManager.SetData("campOpen", true);
        }
        if (vnManager.GetBool("campafter")){
            vnManager.SetData("campcooldown", true);
        }

        BELRENEXSingletonBase<SoundService>.Instance.PlayVoice(AssetBundleConstants.VOICE_ASSETS, "VA_Squire_SnoreNormalFast");

        if(OnProcessEndDay != null)
        {
            OnProcessEndDay();
            
        }

        this.saveOnRest = saveGame;
        this.startedFromBlack = false;
        if (TransitionHandler.Instance.IsScreenBlack())
        {
            this.startedFromBlack = true;
            TransitionHandler.Instance.FadeInScene(false,0);
            TransitionHandler.Instance.OnFadeInDone += ProcessNewDay;

        }
        else
        {
            TransitionHandler.Instance.OnFadeOutDone += ProcessNewDay;
            TransitionHandler.Instance.FadeOutScene(true,0,0);
        }
        DataContainerBase<PlayerDataContainer>.Instance.animPrefsList.Clear();

    }

    public void ProcessSkipToDay(MedivalDateTime toDate)
    {
        this.playerTownController.ResetLocation();
        MedivalDateTime fromDateTime = new MedivalDateTime(CurrentDateTime.Month, CurrentDateTime.Day, CurrentDateTime.Hour, CurrentDateTime.Mins);
        MedivalDateTime toDateTime = toDate;
        BELRENEXSingletonBase<SoundService>.Instance.PauseBGM(false);

        BELRENEXSingletonBase<PopupService>.Instance.ShowTimeTransitionPopup(fromDateTime, toDateTime, ref this.timeTransitionPopup, 4f, 2.5f, 1f);
        this.timeTransitionPopup.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd += LoadEventsOnNewDay;

        DataContainerBase<TimeDataContainer>.Instance.SetDateTime(toDateTime);
        DataContainerBase<TimeDataContainer>.Instance.IsDayEnded = false;

        DataContainerManagerBase<LEDataContainerManager>.Instance.UpdateSaveDataOnNewDay(null);
        BELRENEXSingletonBase<AnalyticsService>.Instance.TrackStartDay(
            DataContainerBase<PlayerDataContainer>.Instance.StrValue,DataContainerBase<PlayerDataContainer>.Instance.IntValue,
            DataContainerBase<PlayerDataContainer>.Instance.ChaValue,(int)DataContainerBase<PlayerDataContainer>.Instance.Gold, isFromLoad:fromLoad?1:0
            );
        if(OnProcessNewDay != null)
        {
            OnProcessNewDay(new object[] { saveOnRest });
        }

        if (startedFromBlack)
        {
            TransitionHandler.Instance.OnFadeInDone -= ProcessNewDay;
        }
        else
        {
            TransitionHandler.Instance.OnFadeOutDone -= ProcessNewDay;

        }
    }

    public void ProcessNewDay()
    {
        this.playerTownController.ResetLocation();

        MedivalDateTime fromDateTime = new MedivalDateTime(CurrentDateTime.Month, CurrentDateTime.Day, CurrentDateTime.Hour, CurrentDateTime.Mins);
        MedivalDateTime toDateTime = fromDateTime;

        if (!fromLoad)
        {
            if (DataContainerBase<PlayerDataContainer>.Instance.IsOversleep)
            {
                toDateTime = new MedivalDateTime(CurrentDateTime.Month, CurrentDateTime.Day, 12, 0);
            }
            else if (fromDateTime.Hour == 0 && fromDateTime.Mins == 0) {
                toDateTime = new MedivalDateTime(CurrentDateTime.Month, CurrentDateTime.Day, 6, 0);
            }
            else
            {
                toDateTime = new MedivalDateTime(CurrentDateTime.Month, CurrentDateTime.Day + 1, 6, 0);
            }
        }
        else
        {
            fromDateTime = CurrentDateTime;
            toDateTime = CurrentDateTime;
        }

        BELRENEXSingletonBase<SoundService>.Instance.PauseBGM(false);

        BELRENEXSingletonBase<PopupService>.Instance.ShowTimeTransitionPopup(fromDateTime, toDateTime, ref this.timeTransitionPopup, time:4f,
            enterFadeTime:fromLoad ?1f : 2.5f, endDelay:1);
        this.timeTransitionPopup.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd += LoadEventsOnNewDay;
         
        DataContainerBase<TimeDataContainer>.Instance.SetDateTime(toDateTime);
        DataContainerBase<TimeDataContainer>.Instance.IsDayEnded = false;

        if (saveOnRest)
        {
            DataContainerManagerBase<LEDataContainerManager>.Instance.UpdateSaveDataOnNewDay(null);
        }
        BELRENEXSingletonBase<AnalyticsService>.Instance.TrackStartDay(
            DataContainerBase<PlayerDataContainer>.Instance.StrValue,DataContainerBase<PlayerDataContainer>.Instance.IntValue,
            DataContainerBase<PlayerDataContainer>.Instance.ChaValue, (int)DataContainerBase<PlayerDataContainer>.Instance.Gold, isFromLoad:fromLoad?1:0
            );
        fromLoad = false;
        if(OnProcessNewDay != null)
        {
            OnProcessNewDay(new object[] { saveOnRest });
        }

        if (startedFromBlack)
        {
            TransitionHandler.Instance.OnFadeInDone -= ProcessNewDay;
        }
        else
        {
            TransitionHandler.Instance.OnFadeOutDone -= ProcessNewDay;

        }
    }

    private void LoadEventsOnNewDay()
    {
        timeTransitionPopup.GetComponent<TimeTransitionCanvasScript>().OnTimeTweenEnd -= LoadEventsOnNewDay;

        TransitionHandler.Instance.SetSceneToBlack(true);
        var time = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;

        DataContainerBase<EventScenesManager>.Instance.GetPossibleEventScenes();

        DataContainerBase<EventScenesManager>.Instance.GetEventStartOfDayScenes();

        DataContainerBase<PlayerDataContainer>.Instance.IsOversleep = false;

        if (DataContainerBase<EventScenesManager>.Instance.HasPossibleScenes)
        {
            DataContainerBase<EventScenesManager>.Instance.PlayTopMostEvent(false);
        }
        else {
            BELRENEXSingletonBase<SoundService>.Instance.ResumeBGM(false);

            TransitionHandler.Instance.FadeInScene(false);
            NewDay_OnFadeInDone();
        }

        if (time.Day == 1 && time.Month == 0)
        {
            TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDoneDay2;
        }

        CheckAndRunNGPlusTutorial();

    }

    private void Instance_OnFadeInDoneDay2()
    {
        TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDoneDay2;
        BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.DAY_2_START_SCENE);
        return;
    }

    private void CheckAndRunNGPlusTutorial()
    {
        var time = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime;
        Debug.Log("ngPlusTut " + (!DataContainerBase<VNDataManager>.Instance.GetBool("ngPlusTut")).ToString() + 
            " has clear " + GameUtility.GetGamePlayer().NewGamePlusCount);
        if (time.Day == 4 && CurrentDateTime.Month == 0 &&
            GameUtility.GetGamePlayer().NewGamePlusCount > 0)
         {
            TransitionHandler.Instance.OnFadeInDone += Instance_OnFadeInDoneNGPlus;
        }

    }

    private void Instance_OnFadeInDoneNGPlus()
    {
        TransitionHandler.Instance.OnFadeInDone -= Instance_OnFadeInDoneNGPlus;
        var dtContainer = DataContainerBase<TimeDataContainer>.Instance;
        var vnDContainer = DataContainerBase<VNDataManager>.Instance;
        if (dtContainer.CurrentDateTime.Hour == 6 && !vnDContainer.GetBool("hasPlayedNGTut"))
        {
            if (!vnDContainer.GetBool("ngPlusTut"))
            {
                BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.NG_PLUS_TUTORIAL);
            }
            else {
                BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(() => {
                    BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.NG_PLUS_TUTORIAL);
                    return;
                    },
                    () => { DataContainerBase<VNDataManager>.Instance.SetData("hasPlayedNGTut", 1);
                            return;
                }, BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("ngPlusTutConf"),"",
                    BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("yesText"), BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("nahTxt"));
            }
        }

    }

    private void NewDay_OnFadeInDone()
    {
        if (DataContainerBase<PlayerDataContainer>.Instance.IsOversleep)
        {
            ShowOverSleep();
            BELRENEXSingletonBase<SoundService>.Instance.PlaySFX("SFX_Alarm");

        }
        else {
            BELRENEXSingletonBase<SoundService>.Instance.PlayVoice(AssetBundleConstants.VOICE_ASSETS, "VA_Squire_Yawn");
        }
        var newPlaces = NewTownPlacesController.Instance;

        BELRENEXSingletonBase<SoundService>.Instance.PlayBGM(newPlaces.SpecificTownPlaces[(int)newPlaces.CurrentSpecificLocation].GetComponent<NewTownPlaceController>().placeAudio);
        newPlaces.UpdateCurrentOpenContainer();

    }

    //get scene controllers and put into a list
    private void GetNodeControllers()
    {
        MapLocations.Clear();
        MapLocations.AddRange(GameObject.FindObjectsOfType<MapNodeController>());
        MapLocations.Sort(delegate (MapNodeController x, MapNodeController y)
        {
            return x.location.CompareTo(y.location);
        });
    }

    private void GetTownPlaceControllers()
    {
        TownPlaceControllers.Clear();
        var tmp = GameObject.FindObjectsOfType<TownPlaceController>();
        for (int i = 0; i < tmp.Length; i++)
        {
            if(TownPlaceControllers.Find(x => x.location == tmp[i].location) == null)
            {
                TownPlaceControllers.Add(tmp[i]);
            }
        }
        TownPlaceControllers.Sort(delegate (TownPlaceController x, TownPlaceController y)
        {
            return x.location.CompareTo(y.location);
        });
        Debug.Log($"{TownPlaceControllers[4].location}eh");
    }

    public MedivalDateTime CurrentDateTime { get { return DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime; } }
}
