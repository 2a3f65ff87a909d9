/*
 * Tracks the GirlController components under this object, exposes per-girl lookups and daily
 * flags, and forwards each controller's affection changes through AffectionUpdated. Init registers
 * with the manager, builds the list, and subscribes to TimeDataContainer. Time updates then push
 * schedule updates, and each new day clears the spoken, gifted and entered-place flags. OnDisable
 * removes those subscriptions. ToDict and Load persist each girl's data keyed by the integer value
 * of her id.
 */
using System.Collections.Generic;
using UnityEngine;

public class GirlsDataContainer : DataContainerBase<GirlsDataContainer>, IDataContainer
{
    public delegate void AffectionUpdatedHandler(Girls girl, int value);
    /// <summary>
    /// Starts with an empty delegate, so raising the event with no subscribers does not throw.
    /// </summary>
    public event AffectionUpdatedHandler AffectionUpdated = delegate { };

    public List<GirlController> GirlsList = new List<GirlController>();

    //Set instance of self on base class.
    public override void OverrideInstance()
    {
        Instance = this;
    }

    public void SetTargetLocationOfGirl(Girls grill, SpecificLocations targetLocation)
    {
        GetGirl(grill).TargetLocation = targetLocation;
    }

    public void SetSpeakTodayFlag(Girls grill, bool alreadySpoken)
    {
        GetGirl(grill).alreadySpokeToday = alreadySpoken;
    }

    public void SetGiftedTodayFlag(Girls grill, bool alreadyGifted)
    {
        GetGirl(grill).alreadyGiftedToday = alreadyGifted;
    }

    public void SetEnterPlaceEventToday(Girls grill, bool alreadyEnterplace)
    {
        GetGirl(grill).alreadyEnterPlaceToday = alreadyEnterplace;
    }

    public List<GirlController> GetGirlsInArea(SpecificLocations area)
    {
        return GirlsList.FindAll((GirlController x) => x._CurrentLocation == area);
    }

    /// <summary>
    /// Builds the list lazily when it is empty, so lookups work before Init. Returns null when no
    /// controller has the id, and the setters above dereference that result directly.
    /// </summary>
    public GirlController GetGirl(Girls girl)
    {
        if (GirlsList.Count == 0)
        {
            InitializeGirls();
        }
        return GirlsList.Find((GirlController x) => x.GirlID == girl);
    }

    /// <summary>
    /// Starts at FARMER with a threshold of 0, so FARMER is returned when no girl has affection
    /// above 0. Ties keep the earlier girl in list order.
    /// </summary>
    public Girls GetHighestGrill()
    {
        Girls result = Girls.FARMER;
        float maxAffection = 0;
        foreach (GirlController girl in GirlsList)
        {
            if (girl.girlData.Affection > maxAffection)
            {
                maxAffection = girl.girlData.Affection;
                result = girl.GirlID;
            }
        }

        return result;
    }

    /// <summary>
    /// Returns the largest arc across all girls as an int, or 0 for an empty list; FarmableItem
    /// uses it to choose the item tier.
    /// </summary>
    public int GetHightestArcNumber()
    {
        int maxArc = 0;
        foreach (GirlController girl in GirlsList)
        {
            int arcData = (int)girl.girlData.GetHighestArc();
            if (arcData > maxArc)
            {
                maxArc = arcData;
            }
        }

        return maxArc;
    }

    public void ModifyAffection(Girls girl, int value)
    {
        GetGirl(girl).ModifyAffection(value);
    }

    public GiftActivity GetGiftActivity(Girls girl)
    {
        GirlController girlController = GetGirl(girl);
        if (girlController != null)
            return girlController.giftActivity;
        else
            Debug.LogError("No Grill found for some reason");

        return null;
    }

    void InitializeGirls()
    {
        Debug.Log("Init Grills");
        GirlsList.Clear();
        // With this overload, Unity collects components only from active children.
        GirlsList.AddRange(GetComponentsInChildren<GirlController>());
        for (int i = 0; i < GirlsList.Count; i++)
        {
            GirlsList[i].Initialize();
            GirlsList[i].AffectionModified += GirlsController_AffectionModified;
        }
    }

    private void GirlsController_AffectionModified(Girls sender, int valueModified)
    {
        AffectionUpdated(sender, valueModified);
    }


    void OnTimeUpdated(MedivalDateTime newTime, float duration)
    {
        UpdateGirlSchedByTime(newTime);
    }
    
    private void Instance_OnNewDayFound()
    {
        // The five sombre variables are reset inside the loop, so they are written once per girl,
        // which gives the same result as writing them once.
        for(int i = 0; i < GirlsList.Count; i++)
        {
            GirlsList[i].alreadySpokeToday = false;
            GirlsList[i].alreadyGiftedToday = false;
            GirlsList[i].alreadyEnterPlaceToday = false;
            VNDataManager.Instance.SetData("amy_sombre", 0);
            VNDataManager.Instance.SetData("beatrice_sombre", 0);
            VNDataManager.Instance.SetData("giselle_sombre", 0);
            VNDataManager.Instance.SetData("vel_sombre", 0);
            VNDataManager.Instance.SetData("kamala_sombre", 0);
        }
    }

    protected void OnDisable()
    {
        // TimeDataContainer.Instance must still exist when this component is disabled.
        TimeDataContainer.Instance.OnTimeUpdated -= OnTimeUpdated;
        TimeDataContainer.Instance.OnNewDayFound -= Instance_OnNewDayFound;
        for (int i = 0; i < GirlsList.Count; i++)
        {
            GirlsList[i].AffectionModified -= GirlsController_AffectionModified;
        }
    }

    public void UpdateGirlSchedByTime(MedivalDateTime newTime)
    {
        Debug.Log("Update schedule of grill");
        for (int i = 0; i < GirlsList.Count; i++)
        {
            GirlsList[i].ScheduleUpdate(newTime);
        }
    }


    public override void Init(IDataContainerManager parent)
    {
        base.Init(parent);
        LEDataContainerManager.Instance.girlDataContainer = this;
        // The list is built before the time subscriptions, so the first time update reaches every
        // girl.
        InitializeGirls();

        TimeDataContainer.Instance.OnTimeUpdated += OnTimeUpdated;
        TimeDataContainer.Instance.OnNewDayFound += Instance_OnNewDayFound;
    }


    //Must make a dictionary of all data to save.
    public override Dictionary<string, object> ToDict()
    {
        Dictionary<string, object> saveData = new Dictionary<string, object>();

        foreach( GirlController girlController in GirlsList )
        {
            // The key is the enum's integer value as a string: a girl whose id value is 2 is saved
            // under "2".
            var girlid = (int)girlController.GirlID;
            saveData.Add( girlid.ToString(), girlController.girlData.ToDict() );
        }
        return saveData;
    }

    //Loading data.
    public override void Load(Dictionary<string, object> info)
    {
        foreach(GirlController girl in GirlsList )
        {
            // The daily flags and TargetLocation are reset on every load, whether or not saved
            // data exists for that girl. A girl absent from info keeps her current girlData.
            girl.alreadySpokeToday = false;
            girl.alreadyEnterPlaceToday = false;
            girl.alreadyGiftedToday = false;

            var girlid = (int)girl.GirlID;
            if(info.ContainsKey(girlid.ToString()))
            {
                girl.girlData.FromDict(info[girlid.ToString()] as Dictionary<string, object>);
            }

            girl.TargetLocation = SpecificLocations.NONE;
        }
    }


    /// <summary>
    /// The integer divisions truncate before Floor is applied. For NURSE with charisma 5 and
    /// intelligence 6, (5 + 6) / 2 = 5, so the bonus is 0.5, and a point value of 7 gives
    /// floor(3.5) = 3. Any other girl value leaves the bonus at 0 and returns 0.
    /// </summary>
    public static int GetGirlBonusRelationship(Girls girl, int point)
    {
        int charisma = PlayerDataContainer.Instance.GetStat(PlayerStats.CHARISMA).Level;
        int Inteligence = PlayerDataContainer.Instance.GetStat(PlayerStats.INTELIGENCE).Level;
        int Strenght = PlayerDataContainer.Instance.GetStat(PlayerStats.STRENGTH).Level;
        float bonus = 0;
        switch(girl)
        {
            case Girls.PRINCESS:
                bonus = (Strenght + charisma + Inteligence) / 3;
                break;
            case Girls.NURSE:
                bonus = (charisma + Inteligence) / 2;
                break;
            case Girls.HANDMAIDEN:
                bonus = (Strenght + Inteligence) / 2;
                break;
            case Girls.WARRIOR:
                bonus = Strenght;
                break;
            case Girls.FARMER:
                bonus = (Strenght + charisma) / 2;
                break;
        }

        bonus = Mathf.Floor(bonus) / 10;

        return (int)Mathf.Floor(point * bonus);
    }
}
