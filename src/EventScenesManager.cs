/*
 * Loads every event scene from CSV configs, builds a daily pool of scenes whose day-level
 * conditions pass, and picks candidates from that pool for each trigger point. Init parses the
 * configs, gathers each scene's active conditions and subscribes to the new-day event, which
 * rebuilds dailyScenePool and trims overlapping girl events. The GetPossible methods refill the
 * shared possibleEventScenes list for one timing, and PlayTopMostEvent or PlayRandomScenes then
 * takes a scene from it, so one of those queries must run first. SelectedGirl, set by the talk and
 * location queries, is read back by TalkTargetGirlCondition.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

public class EventScenesManager : DataContainerBase<EventScenesManager>, IDataContainer
{
    /// <summary>
    /// Holds all parsed scenes in file and row order; dailyScenePool is the subset that passed
    /// new-day pooling, kept in the same order.
    /// </summary>
    public List<EventScene> eventScenes = new List<EventScene>();
    public List<EventScene> dailyScenePool = new List<EventScene>();

    //These are the text files that contain all configs for scenes
    public TextAsset[] eventScenesConfigs;
    /// <summary>
    /// Holds the candidates for the trigger point last queried. Every GetPossible method clears it
    /// first, and the Play methods remove the scene they play.
    /// </summary>
    private List<EventScene> possibleEventScenes = new List<EventScene>();
    private Girls selectedGirl = Girls.NOTGIRL;

    /// <summary>
    /// Pairs with the subscription in Init, so a disabled manager stops rebuilding the pool.
    /// </summary>
    private void OnDisable()
    {
        DataContainerBase<TimeDataContainer>.Instance.OnNewDayFound -= this.Instance_OnNewDayFound;
    }

    #region Overrides
    public override void Init(IDataContainerManager parent)
    {
        base.Init(parent);
        //parse the seen configs and then the scene conditions
        this.ParseSceneConfigs(true);
        this.InitSceneConditions();

        //store possible ones for the day
       DataContainerBase<TimeDataContainer>.Instance.OnNewDayFound += this.Instance_OnNewDayFound;
       
    }

    private void Instance_OnNewDayFound()
    {
        this.GetPossibleEventScenes();
    }

    #region Instanciation
    public override void OverrideInstance()
    {
        DataContainerBase<EventScenesManager>.Instance = this;
    }
    #endregion
    #endregion

    #region New Evaluation System - New Day Pooling

    public EventScene GetEventSceneByPath(string path)
    {
        // Matches "folder/event"; for example DirRoot "Ch1" and EventName "Intro" match
        // "Ch1/Intro". Returns the first match or null.
        return eventScenes.Find(x => x.DirRoot + "/" + x.EventName == path);
    }

    public void GetEventStartOfDayScenes()
    {
        // Unlike the other queries, this takes START_DAY scenes straight from the pool without
        // checking CanPlay.
        this.possibleEventScenes.Clear();

        this.possibleEventScenes.AddRange(this.dailyScenePool.FindAll(x => x.EventTiming == EventTimings.START_DAY));
    }

    public void GetPossibleEventScenes()
    {
        //find the events that can play today and add them to the list

        this.dailyScenePool.Clear();
        for (int i = 0; i < this.eventScenes.Count; i++)
        {
            // Each scene is checked once against its day-level conditions; hour and location
            // checks are left for trigger time.
            if (this.eventScenes[i].EvaluateForNewDayPooling())
            {
                this.dailyScenePool.Add(this.eventScenes[i]);
            }
        }

        this.RemoveOverlappingEventsForGirls();
        Debug.LogWarning("Found " + this.dailyScenePool.Count + " event scenes can play today");
        
    }

    /// <summary>
    /// Remove events that has time conditions for girl overlapping with one another
    /// </summary>
    void RemoveOverlappingEventsForGirls()
    {
        // Casts the values 0 to 4 to Girls; the per-girl method returns at once for NOTGIRL.
        for (int i = 0; i <= 4; i++)
        {
            Girls grill = (Girls)i;
            this.RemoveOverlappingEventsForGirl(grill);
        }

    }

    /// <summary>
    /// The recursion walks index over the girl's events that have an active girl condition. Each
    /// call refilters the pool, so scenes removed in earlier calls are no longer compared. It stops
    /// when fewer than two remain or index passes the end.
    /// </summary>
    void RemoveOverlappingEventsForGirl(Girls grill, int index = 0)
    {
        if (grill == Girls.NOTGIRL)
            return;

        List<EventScene> girlEvents = new List<EventScene>();
        girlEvents = this.dailyScenePool.FindAll(x => x.targetGirlCondition.TargetGirl == grill && x.targetGirlCondition.IsConditionActive);

        if (girlEvents.Count <= 1 || index >= girlEvents.Count)
            return;

        EventScene target = girlEvents[index];
        // Overlapping scenes are removed from dailyScenePool, not from girlEvents, so the loop
        // still visits them.
        for (int i = 1; i < girlEvents.Count; i++) //skip the target,
        {
            if (target == girlEvents[i])
                continue;

            if (this.CheckOverlap(target, girlEvents[i]))
            {
                Debug.LogWarning(target.EventName + " Has overlap with scene: Removing " + girlEvents[i].EventName);
                this.dailyScenePool.Remove(girlEvents[i]);
            }
        }

        index++;
        this.RemoveOverlappingEventsForGirl(grill, index);
    }

    /// <summary>
    /// Tests for an inclusive hour overlap. For 8-12 and 12-15, neither 15 &lt; 8 nor 12 &lt; 12
    /// holds, so they overlap; 8-11 and 12-15 do not, since 11 &lt; 12.
    /// </summary>
    bool CheckOverlap(EventScene a , EventScene b)
    {
        int start1 = a.eventDayCondition.StartHour;
        int end1 = a.eventDayCondition.EndHr;

        int start2 = b.eventDayCondition.StartHour;
        int end2 = b.eventDayCondition.EndHr;

        return !((end2 < start1) || (end1 < start2));
    }

    public void GetPossibleSpecificLocationScenes()
    {
        this.possibleEventScenes.Clear();
        // Resetting SelectedGirl makes TalkTargetGirlCondition.Evaluate fall back to each scene's
        // own target girl. With Is_FertilityDay set, the list stays empty.
        this.selectedGirl = Girls.NOTGIRL;
        if (DataContainerBase<VNDataManager>.Instance.GetBool("Is_FertilityDay"))
            return;

        for (int i = 0; i < this.dailyScenePool.Count; i++)
        {
            if (this.dailyScenePool[i].CanPlay && this.dailyScenePool[i].EventTiming == EventTimings.ENTER_PLACE)
            {
                // Scenes without an active girl target qualify here. Girl-targeted ones qualify
                // only while that girl has had no enter-place event today, which PlayTopMostEvent
                // and PlayRandomScenes record.
                if (this.dailyScenePool[i].targetGirlCondition.TargetGirl == Girls.NOTGIRL || !this.dailyScenePool[i].targetGirlCondition.IsConditionActive)
                {
                    this.possibleEventScenes.Add(this.dailyScenePool[i]);
                }
                else
                {
                    Girls grill = this.dailyScenePool[i].targetGirlCondition.TargetGirl;

                    if (!DataContainerBase<GirlsDataContainer>.Instance.GetGirl(grill).alreadyEnterPlaceToday)
                    {
                        this.possibleEventScenes.Add(this.dailyScenePool[i]);
                    }
                }
            }
        }



    }


    public bool HasProjectedLocationEvent(SpecificLocations locationTarget, MedivalDateTime time)
    {
    
        bool projectsEvent = false;

        // Predicts, without playing anything, whether entering locationTarget at time would
        // trigger a scene without an active girl target. EvaluateTime is called directly, so
        // inactive day conditions are judged by their field values.
        List<EventScene> scenes = this.dailyScenePool.FindAll(x => x.EventTiming == EventTimings.ENTER_PLACE
            && x.eventDayCondition.EvaluateTime(time) && x.locationCondition.EvaluateLocation(locationTarget)
            && x.hasAlreadyPlayedCondition.Evaluate()  && !x.targetGirlCondition.IsConditionActive);

        Debug.Log(scenes.RemoveAll(x => x.targetGirlCondition.TargetGirl != Girls.NOTGIRL && x.targetGirlCondition.IsConditionActive
                && DataContainerBase<GirlsDataContainer>.Instance.GetGirl(x.targetGirlCondition.TargetGirl).alreadyEnterPlaceToday) + " removed by additional contition");

        if (scenes.Count > 0)
        {
            projectsEvent = true;
            scenes.Clear();
        }

        // The Is_FertilityDay flag overrides the result after the scan, matching
        // GetPossibleSpecificLocationScenes, which yields nothing on that day.
        if (DataContainerBase<VNDataManager>.Instance.GetBool("Is_FertilityDay"))
            return false;
        else
            return projectsEvent;
    }

    public bool HasProjectedLocationEvent(SpecificLocations locationTarget, MedivalDateTime time, Girls grill)
    {
        bool projectsEvent = false;

        // && binds tighter than ||, so overridePosition is required only for TALK_GIRL scenes;
        // ENTER_PLACE scenes pass the timing test without it.
        List<EventScene> scenes = this.dailyScenePool.FindAll(x => (x.EventTiming == EventTimings.ENTER_PLACE
        || x.EventTiming == EventTimings.TALK_GIRL && x.targetGirlCondition.overridePosition)
            && x.eventDayCondition.EvaluateTime(time) && x.locationCondition.EvaluateLocation(locationTarget) && x.hasAlreadyPlayedCondition.Evaluate() 
            && x.targetGirlCondition.IsConditionActive);



        // Drops scenes whose target is NOTGIRL and keeps those aimed at a specific girl; the Find
        // below then asks whether any of them targets grill.
        scenes.RemoveAll(x => {
            if (x.targetGirlCondition.TargetGirl != Girls.NOTGIRL)
            {
               return false;
            }
            else
            {
                return true;
            }
        }
            );

        if (scenes.Find(x => x.targetGirlCondition.TargetGirl == grill) != null)
        {
            projectsEvent = true;
            scenes.Clear();
        }


        if (DataContainerBase<VNDataManager>.Instance.GetBool("Is_FertilityDay"))
            return false;
        else
            return projectsEvent;
    }

    public EventScene GetNearestSceneForGirl(Girls girl)
    {
        if (this.dailyScenePool.Count == 0)
            this.GetPossibleEventScenes();

        // EvaluteGirl is false when the girl condition is inactive, so only scenes aimed at this
        // girl, with enough affection, are considered.
        List<EventScene> possibleGirlEvents = this.dailyScenePool.FindAll(x => x.hasAlreadyPlayedCondition.Pass
            && x.eventDayCondition.Pass && x.targetGirlCondition.EvaluteGirl(girl) && x.eventVariablesCondition.Pass);
        EventScene result = null;
        // FindAll keeps pool order, so this returns the first qualifying scene in pool order, or
        // null when none qualify.
        for (int i = 0; i < this.dailyScenePool.Count; i++)
        {
            if (possibleGirlEvents.Contains(this.dailyScenePool[i]))
            {
                result = this.dailyScenePool[i];
                break;
            }
        }
        return result;
    }

    public EventScene GetNearestSceneForGirl(Girls girl, MedivalDateTime timeToCheck)
    {
        if (this.dailyScenePool.Count == 0)
            this.GetPossibleEventScenes();

        // Runs the same search as the overload above, but tests the day condition at timeToCheck
        // instead of through Pass.
        List<EventScene> possibleGirlEvents = this.dailyScenePool.FindAll(x => x.hasAlreadyPlayedCondition.Pass
            && x.eventDayCondition.EvaluateTime(timeToCheck) && x.targetGirlCondition.EvaluteGirl(girl) && x.eventVariablesCondition.Pass);
        EventScene result = null;
        for (int i = 0; i < this.dailyScenePool.Count; i++)
        {
            if (possibleGirlEvents.Contains(this.dailyScenePool[i]))
            {
                result = this.dailyScenePool[i];
                break;
            }
        }

        return result;
    }

    public void GetPossibleTalkScenes(Girls girl)
    {
        this.possibleEventScenes.Clear();
        // Stored before CanPlay runs, because TalkTargetGirlCondition.Evaluate reads SelectedGirl
        // to decide which girl to test.
        this.selectedGirl = girl;
        for (int i = 0; i < this.dailyScenePool.Count; i++)
        {
            if (this.dailyScenePool[i].CanPlay && this.dailyScenePool[i].EventTiming == EventTimings.TALK_GIRL)
            {
                this.possibleEventScenes.Add(this.dailyScenePool[i]);
            }
        }
    }

    public void GetPossibleStartCampaignScenes()
    {
        this.possibleEventScenes.Clear();

        for (int i = 0; i < this.dailyScenePool.Count; i++)
        {
            // Keeps only generic campaign scenes, which are marked by campaignID -1.
            if (this.dailyScenePool[i].CanPlay && this.dailyScenePool[i].EventTiming == EventTimings.CAMPAIGN_START && this.dailyScenePool[i].campaignSceneCondition.campaignID == -1)
            {
                this.possibleEventScenes.Add(this.dailyScenePool[i]);
            }
        }
    }

    public void GetPossibleStartCampaignScenes(int id)
    {
        this.possibleEventScenes.Clear();

        for (int i = 0; i < this.dailyScenePool.Count; i++)
        {
            // Parsed as (CanPlay && CAMPAIGN_START && campaignID == id) || (CanPlay &&
            // CAMPAIGN_START && campaignID == -1), which selects scenes for this campaign plus
            // generic ones.
            if (this.dailyScenePool[i].CanPlay && this.dailyScenePool[i].EventTiming == EventTimings.CAMPAIGN_START 
                && this.dailyScenePool[i].campaignSceneCondition.campaignID == id || this.dailyScenePool[i].CanPlay 
                && this.dailyScenePool[i].EventTiming == EventTimings.CAMPAIGN_START 
                && this.dailyScenePool[i].campaignSceneCondition.campaignID == -1)
            {
                this.possibleEventScenes.Add(this.dailyScenePool[i]);
            }
        }
    }

    public void GetPossibleEndCampaignScenes()
    {
        this.possibleEventScenes.Clear();

        for (int i = 0; i < this.dailyScenePool.Count; i++)
        {
            if (this.dailyScenePool[i].CanPlay && this.dailyScenePool[i].EventTiming == EventTimings.CAMPAIGN_END)
            {
                this.possibleEventScenes.Add(this.dailyScenePool[i]);
            }
        }
    }

    public void GetPossibleShopScenes()
    {
        this.possibleEventScenes.Clear();

        for (int i = 0; i < this.dailyScenePool.Count; i++)
        {
            if (this.dailyScenePool[i].CanPlay && this.dailyScenePool[i].EventTiming == EventTimings.SHOP_START)
            {
                this.possibleEventScenes.Add(this.dailyScenePool[i]);
            }
        }
    }

    public void GetPossibleTrainginEndEventScenes()
    {
        this.possibleEventScenes.Clear();
        for (int i = 0; i < this.dailyScenePool.Count; i++)
        {
            if (this.dailyScenePool[i].CanPlay && this.dailyScenePool[i].EventTiming == EventTimings.TRAINING_END)
            {
                this.possibleEventScenes.Add(this.dailyScenePool[i]);
            }
        }
    }

    public void PlayTopMostEvent(bool fade=false)
    {
        // Needs a non-empty list (see HasPossibleScenes). The scene is removed before it plays, so
        // it cannot be picked twice.
        EventScene scenetEtscene = possibleEventScenes[0];

        if (scenetEtscene.EventTiming == EventTimings.ENTER_PLACE && scenetEtscene.targetGirlCondition.TargetGirl != Girls.NOTGIRL
            && scenetEtscene.targetGirlCondition.IsConditionActive)
        {
            DataContainerBase<GirlsDataContainer>.Instance.SetEnterPlaceEventToday(scenetEtscene.targetGirlCondition.TargetGirl, true);
        }

        this.possibleEventScenes.Remove(scenetEtscene);
        scenetEtscene.PlayScene(fade);
    }

    /// <summary>
    /// Play a scene based on a random index, the played scene is removed from the possible scenes.
    /// </summary>
    /// <param name="fade"></param>
    public void PlayRandomScenes(bool fade=false)
    {
        // The int overload's upper bound is exclusive, so with 3 candidates eventIndex is 0, 1 or
        // 2. An empty list gives index 0, and the lookup then throws.
        int eventIndex = UnityEngine.Random.Range(0, this.possibleEventScenes.Count);

        EventScene scene = eventIndex < this.possibleEventScenes.Count ? this.possibleEventScenes[eventIndex] : this.possibleEventScenes[0];

        //set if we played this enter place event
        if(scene.EventTiming == EventTimings.ENTER_PLACE && scene.targetGirlCondition.TargetGirl != Girls.NOTGIRL
            && scene.targetGirlCondition.IsConditionActive)
        {
            DataContainerBase<GirlsDataContainer>.Instance.SetEnterPlaceEventToday(scene.targetGirlCondition.TargetGirl, true);
        }

        this.possibleEventScenes.Remove(scene);
        scene.PlayScene(fade);
    }
    #endregion

    #region INIT
    void InitSceneConditions()
    {
       
        // Init(false) clears the full list that SetConfig left and keeps only active conditions,
        // so inactive ones no longer take part in CanPlay or pooling.
        for(int i =0; i < this.eventScenes.Count; i++)
        {
            this.eventScenes[i].Init(false);
        }
    }
    #endregion

    #region Props

    /// <summary>
    /// True when every candidate is generic (campaignID -1) and has no played-flag variable; an
    /// empty list also gives true.
    /// </summary>
    public bool AllGenericCampaignScenes
    {
        get
        {
            bool result = true;
            for (int i = 0; i < this.possibleEventScenes.Count; i++)
            {
                if ((this.possibleEventScenes[i].campaignSceneCondition.campaignID != -1) || !string.IsNullOrEmpty(this.possibleEventScenes[i].hasAlreadyPlayedCondition.HasPlayerVariable))
                {
                    result = false;
                    break;
                }
            }

            return result;
        }
    }

    public bool HasPossibleScenes
    {
        get
        {
            return this.possibleEventScenes.Count > 0;
        }
    }

    public Girls SelectedGirl { get { return this.selectedGirl; } }

    #endregion

    #region CSV PARSER for LESceneEvents.csv

    public void ClearCurrentEventScenes()
    {
        this.eventScenes.Clear();
    }

    public void ParseSceneConfigs()
    {
        this.ParseSceneConfigs(false);
    }

    /// <summary>
    /// Clears eventScenes, optionally starts the mod CSV loads, then parses the built-in
    /// eventScenesConfigs only if no scene has been added yet.
    /// </summary>
    public void ParseSceneConfigs(bool loadFromStreamingAssets)
    {
        this.ClearCurrentEventScenes();
        //this is the the folder data for LESceneEvents

        if (loadFromStreamingAssets)
        {
            this.LoadSceneCSVs(); //if it's overrided by the mod it won't parse default ones
        }

        if (this.eventScenes.Count == 0)
        {
            for (int i = 0; i < this.eventScenesConfigs.Length; i++)
            {
              this.ParseFile(this.eventScenesConfigs[i]);
            }
        }

    }
    public void LoadSceneCSVs()
    {
        //load custom csvs to LE.
        string path = Path.Combine(BELRENEXSingletonBase<ModService>.Instance.ModInstallPath, "SceneConditions");
        Debug.Log("Getting Scne conditions from " + path);


        if (Directory.Exists(path))
        {
            // eventScenesConfigs is replaced by an array of nulls, one per file; each finished
            // load fills the first free slot.
            string[] files = Directory.GetFiles(path, "*.csv");
            Debug.Log("Found " + files.Length + " scene condition files");
            this.eventScenesConfigs = new TextAsset[files.Length];
            for (int i = 0; i < files.Length; i++)
            {
               this.StartCoroutine(this.LoadSceneCSV(files[i]));
            }
        }
        else
        {
            Debug.Log("No path " + path + " detected");
        }

    }

    public IEnumerator LoadSceneCSV(string path)
    {
        //normalize the path separators
        path = path.Replace(@"\\", @"\");
        // Turns doubled backslashes into single ones, then all backslashes into forward slashes;
        // for example Mods\\a.csv becomes Mods/a.csv.
        path = path.Replace(@"\", "/");
        Debug.Log("Loading scene config from " + path);

        string pathInFormat = "file:///" + path;

        Debug.Log("Loading custom events " + pathInFormat);

        WWW loader = new WWW(pathInFormat);

        yield return loader;

        string[] lines = loader.text.Split('\n');
        int slot = Array.IndexOf(this.eventScenesConfigs, null);
        if (slot >= 0)
            this.eventScenesConfigs[slot] = new TextAsset(loader.text);
        loader.Dispose();
        // This runs only after the load finishes, which is later than Init's InitSceneConditions
        // call, so the scenes this file appends are initialised here.
        int firstNew = this.eventScenes.Count;
       this.ParseFile(lines);
        for (int i = firstNew; i < this.eventScenes.Count; i++)
        {
            this.eventScenes[i].Init(false);
        }
    }

    public void ParseFile(TextAsset config)
    {
        if (config != null)
        {
            string[] lines = config.text.Split('\n');
            this.ParseFile(lines);
        }
        else
        {
            Debug.LogError("Event Text asset is null");

        }
    }

    public void ParseFile(string[] rows)
    {
        Debug.Log("Parsing string event scenes");
        // Row 0 is a header and is skipped. Rows are split on commas with no quoting, so a field
        // cannot contain a comma.
        for (int i = 1; i < rows.Length; i++)
        {
            this.ParseRow(rows[i].Split(','));
        }
    }

    public void ParseRow(string[] row)
    {
        // A blank first column, blank lines included, adds no scene; otherwise the scene is added
        // even if SetConfig stopped early.
        if (!String.IsNullOrEmpty(row[0].Trim()))
        {
            //parse new eventScene
         
            EventScene newEventScene = new EventScene();
            newEventScene.SetConfig(row);
            this.eventScenes.Add(newEventScene);
        }

    }
    #endregion
}
