/*
 * Drives a stat-training window. Opening it for a stat fills in localized title texts, and a set
 * of time toggles lets the player choose how long to train. Picking a toggle shows the current and
 * resulting time, stores its length and enables the train button. Train passes that length to a
 * TrainingActivity found in the scene. Toggles are hooked on enable and unhooked on disable.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

[System.Serializable]
public class TrainAnimation
{
    public string animName;
    public List<AnimationSprites> trainAnimations;
}

[System.Serializable]
public class AnimationSprites
{
    public string trainName;
    public string[] frameName;
}

[System.Serializable]
public class TrainVA
{
    public PlayerStats stat;
    public List<string> VA;
}

/// <summary>
/// Maps a PlayerStats value to the localization keys for its long and short names.
/// </summary>
[System.Serializable]
public class StatStrings
{
    public string name = "Stat";
    public PlayerStats AssignedStat;
    public string StatStringLong = "Strength";
    public string StatStringShort = "STR";

}

public class TrainingWindowHandler : MonoBehaviour {

    [SerializeField]
    List<StatStrings> statStrings = new List<StatStrings>();

    [SerializeField]
    private PlayerStats _statToTrain;
    public PlayerStats StatToTrain { get { return _statToTrain; } }

    StatStrings _statString;



    [System.Serializable]
    public class WindowTexts
    {
        public Text TitleText;
        public Text ShortText;
        /// <summary>
        /// The title is the uppercased localized long name, a space, then the localized
        /// trainingText. For example, Strength and Training give STRENGTH Training.
        /// </summary>
        public void AssignText(StatStrings statStr)
        {
            TitleText.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(statStr.StatStringLong).ToUpper() + " " + BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("trainingText");
            ShortText.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(statStr.StatStringShort).ToUpper();
        }
    }

    [System.Serializable]
    public class TimeSelectToggle
    {
        public string name;
        public Toggle timeToggle;
        public int trainTime;

        TrainingWindowHandler trainingWindowHandler;


        public void Init(TrainingWindowHandler parent)
        {
            timeToggle.onValueChanged.AddListener(OnTimeToggleChange);
            trainingWindowHandler = parent;
            // This is set after the parent is assigned. If the toggle was on, the change event
            // fires and runs CheckToggles on that parent.
            timeToggle.isOn = false;
        }
        public void DeInit()
        {
            timeToggle.onValueChanged.RemoveListener(OnTimeToggleChange);
        }

        /// <summary>
        /// Disables a toggle whose train time would reach a new day according to CheckIfNewDay, and
        /// clears it so it cannot stay selected.
        /// </summary>
        public void CheckInteractable()
        {
            timeToggle.interactable = !BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime.CheckIfNewDay(trainTime);
            if (!timeToggle.interactable)
            {
                timeToggle.isOn = false;
            }
        }

        public void OnTimeToggleChange(bool v)
        {
            if (v)
            {
                trainingWindowHandler.UpdateNewTime(this);
            }
            else
            {
                trainingWindowHandler.CheckToggles();
            }
        }
    }


    [System.Serializable]
    public class TimeTexts
    {
        public Text CurrTimeTxt;
        public Text NextTimeTxt;
    }

    [SerializeField]
    private WindowTexts _windowTexts;

    [SerializeField]
    private TimeTexts timeTexts;

    [SerializeField]
    List<TimeSelectToggle> timeToggles = new List<TimeSelectToggle>();

    [SerializeField]
    private Button trainButton;

    /// <summary>
    /// This int overload lets a UI event pass the stat as a number, which is cast straight to
    /// PlayerStats.
    /// </summary>
    public void LoadTrainingWindow(int stat)
    {
        LoadTrainingWindow((PlayerStats)stat);
    }

    public void LoadTrainingWindow(PlayerStats stat)
    {
        _statToTrain = stat;
        _statString = statStrings.Find(x => x.AssignedStat == _statToTrain);
        _windowTexts.AssignText(_statString);
        // Activating the object runs OnEnable first, which resets the toggles and disables the
        // train button before UpdateTimeToNextDay checks them. An already active window keeps its
        // toggle state.
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        UpdateTimeToNextDay();
    }

    private void OnEnable()
    {
        foreach (var toggle in timeToggles)
        {
            toggle.Init(this);
        }
        trainButton.interactable = false;
    }

    private void OnDisable()
    {
        foreach (var toggle in timeToggles)
        {
            toggle.DeInit();
        }
    }




    /// <summary>
    /// Set only by UpdateNewTime, from the toggle selected most recently.
    /// </summary>
    int duration;

    public void UpdateNewTime(TimeSelectToggle sender)
    {
        timeTexts.CurrTimeTxt.text = BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime.GetTimeString(true);
        MedivalDateTime newDateTime = BELRENEXSingletonBase<TownController>.Instance.CurrentDateTime + sender.trainTime;
        timeTexts.NextTimeTxt.text = newDateTime.GetTimeString(true);
        duration = sender.trainTime;
        trainButton.interactable = true;
    }

    /// <summary>
    /// The train button stays enabled while at least one toggle is on.
    /// </summary>
    public void CheckToggles()
    {
        bool canBeInteractable = false;
        for (int i = 0; i < timeToggles.Count; i++)
        {
            if (timeToggles[i].timeToggle.isOn)
            {
                canBeInteractable = true;
            }
        }
        trainButton.interactable = canBeInteractable;
    }

    void UpdateTimeToNextDay()
    {
        foreach (var time in timeToggles)
        {
            time.CheckInteractable();
        }
    }

    public void Train()
    {
        // Uses the first TrainingActivity returned by FindObjectsOfType, so at least one must
        // exist in the scene.
        TrainingActivity trainingActivity = FindObjectsOfType<TrainingActivity>()[0];
        trainingActivity.SetTimeDuration(duration);
        trainingActivity.SelectActivity();
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
