/*
 * Represents one event scene: its timing, the VN folder and event to load, and a fixed set of
 * condition objects. SetConfig parses a CSV row and hands the same row to every condition, and
 * Init gathers the condition fields into eventSceneConditions. Pooling and CanPlay each require
 * every gathered condition to pass, and PlayScene loads the event before switching to the VN
 * scene.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventScene
{
    #region Config Variables
    [SerializeField] private EventTimings eventTiming;

    #endregion

    public string DirRoot { get => eventDirRoot; }    

    public string EventName { get => eventName; }
    public string sceneName = "Event";
    [SerializeField] private string eventDirRoot="";
    [SerializeField] private string eventName="";

    public void Init(bool skipConditionActive = false)
    {
        this.eventSceneConditions.Clear();

        // Reflection picks up every public instance field holding an EventSceneConditionBase, so a
        // condition takes part in evaluation just by being declared as a public field here;
        // sceneName fails the type test.
        var fields = typeof(EventScene).GetFields(BindingFlags.Public | BindingFlags.Instance);
        foreach(var field in fields)
        {
            if(field.GetValue(this) is EventSceneConditionBase 
                && ((field.GetValue(this) as EventSceneConditionBase).IsConditionActive || skipConditionActive))
            {
                this.eventSceneConditions.Add(field.GetValue(this) as EventSceneConditionBase);
            }
        }
    }

    public void PlayScene(bool fade = false)
    {
        DataContainerBase<VNDataManager>.Instance.LoadVNScene(this.eventDirRoot, this.eventName);
        BELRENEXSingletonBase<SceneService>.Instance.LoadScene("vnScene", null, null, fade);
    }

    #region Main Evalutate Methods
    public bool EvaluateForNewDayPooling()
    {
        bool abletoPlay = true;
        // Conditions are gathered lazily if Init has not run. A scene left with no active
        // conditions is kept out of the daily pool.
        if (this.eventSceneConditions.Count == 0)
        {
            this.Init(false);
        }

        if (this.eventSceneConditions.Count == 0)
            return false;

        for (int i = 0; i < this.eventSceneConditions.Count; i++)
        {
            if (!(this.eventSceneConditions[i] as LEEventSceneConditionBase).EvaluateForNewDayPooling())
            {
                abletoPlay = false;
                break;
            }
        }

        // A CAMPAIGN_START scene joins the pool even when a condition fails, but only if it has at
        // least one active condition.
        if (this.EventTiming == EventTimings.CAMPAIGN_START)
            abletoPlay = true;

        return abletoPlay;
    }

    /// <summary>
    /// Applies the same all-must-pass rule through each condition's Pass. Types listed in skipTypes
    /// are matched by exact runtime type and ignored, and CanPlay calls this with no skips.
    /// </summary>
    bool Evaluate(List<System.Type> skipTypes = null)
    {
        bool abletoPlay = true;

        if (this.eventSceneConditions.Count == 0)
        {
            this.Init();
        }

        if (this.eventSceneConditions.Count == 0)
            return false;

        for (int i = 0; i < this.eventSceneConditions.Count; i++)
        {
            if (skipTypes != null && skipTypes.Contains(this.eventSceneConditions[i].GetType()))
                continue;

            if (!this.eventSceneConditions[i].Pass)
            {
                abletoPlay = false;
                break;
            }
        }

        return abletoPlay;
    }
    #endregion
    private List<EventSceneConditionBase> eventSceneConditions = new List<EventSceneConditionBase>();

    #region Props
    public HasAlreadyPlayedCondition hasAlreadyPlayedCondition = new HasAlreadyPlayedCondition();
    public EventVariablesCondition eventVariablesCondition = new EventVariablesCondition();
    public EventDayCondition eventDayCondition = new EventDayCondition();
    public LocationCondition locationCondition = new LocationCondition();
    public TalkTargetGirlCondition targetGirlCondition = new TalkTargetGirlCondition();
    public AffectionLevelCondition affectionLevelCondition = new AffectionLevelCondition();
    public CampaignSceneCondition campaignSceneCondition = new CampaignSceneCondition();
    public AfterTrainingCondition afterTrainingCondition = new AfterTrainingCondition();
    public bool CanPlay { get { return this.Evaluate(); } }
    public EventTimings EventTiming { get { return this.eventTiming; } }
    #endregion

    #region Setup
   
    public void SetConfig(string[] row)
    {
        // Column 0 is the scene name, column 1 is "folder/event" and column 2 is the EventTimings
        // member name. A blank column 0 or 1 stops parsing and leaves the rest at their defaults.
        if (string.IsNullOrEmpty(row[0])) //check if emopty
            return;

        this.sceneName = row[0].Trim();

        if (string.IsNullOrEmpty(row[1])) //check if emopty
            return;

        string[] file = row[1].Split('/');
        string timing = row[2];

        this.eventTiming = (EventTimings)Enum.Parse(typeof(EventTimings), timing);

        if (file.Length < 2) //check if emopty
            return;

        this.eventDirRoot = file[0].Trim();
        this.eventName = file[1].Trim();

        if (this.eventSceneConditions.Count == 0)
        {
            // Init(true) collects every condition, active or not, because IsConditionActive is set
            // by each condition's own SetConfig below. The manager later calls Init(false) to keep
            // just the active ones.
            this.Init(true);
        }

        if (this.eventSceneConditions.Count > 0)
        {
            for (int i = 0; i < this.eventSceneConditions.Count; i++)
            {
                this.eventSceneConditions[i].SetConfig(row);
            }
        }

  


    }

    #endregion
}
