/*
 * Builds a two-panel popup: one panel shows the squire's stats, experience sliders, gold and one
 * cell per inventory item, and the other shows a beating-heart particle, lock-in image, progress
 * fill and reset button for each girl. Init must be called first. It sets the camera, sort order
 * and input, then writes affection requirements into ProgressTrackers, and only then fills both
 * panels, because the progress fills read those requirements. Resetting a relationship takes two
 * steps: ResetGrill stores the target in toReset and asks for confirmation, and ResetRelationship
 * uses it, destroys the hearts and rebuilds them. particleHearts, girlControllers, sortOrder and
 * toReset are the state these steps share.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ObriTro;

/// <summary>
/// Holds stat panel UI information and functionality
/// </summary>
public class StatsUIScript : MonoBehaviour
{
    #region INSPECTOR VARIABLES
    [SerializeField]
    private GameObject statsPanel;
    [SerializeField]
    private GameObject relationshipPanel;
    /// <summary>
    /// Looked up on this GameObject with GetComponent in Init, not assigned in the inspector; it
    /// stays null if the component is absent.
    /// </summary>
    private InputManager inpManager;

    [Space, Header("STATS PANEL"), SerializeField]
    private Transform itemGrid;
    [SerializeField]
    private GameObject itemCell;
    [SerializeField]
    private Text playerName;
    [SerializeField]
    private Text charaHP;
    [SerializeField]
    private Text charaStr;
    [SerializeField]
    private Text charaInt;
    [SerializeField]
    private Text charaCha;
    [SerializeField]
    private Text hughHP;
    [SerializeField]
    private Text hughStr;
    [SerializeField]
    private Text strExp;
    [SerializeField]
    private Text intExp;
    [SerializeField]
    private Text chaExp;
    [SerializeField]
    private Slider strSlider;
    [SerializeField]
    private Slider intSlider;
    [SerializeField]
    private Slider chaSlider;
    [SerializeField]
    private Text goldText;
    [SerializeField]
    private Text noGiftText;

    [Space, Header("RELATIONSHIP PANEL"), SerializeField]
    private GameObject[] ResetButtons;
    [SerializeField]
    private RectTransform aHeart;
    [SerializeField]
    private RectTransform gHeart;
    [SerializeField]
    private RectTransform bHeart;
    [SerializeField]
    private RectTransform kHeart;
    [SerializeField]
    private RectTransform vHeart;
    [SerializeField]
    private Image aProg;
    [SerializeField]
    private Image gProg;
    [SerializeField]
    private Image bProg;
    [SerializeField]
    private Image kProg;
    [SerializeField]
    private Image vProg;
    [SerializeField]
    private Image aLockInImg;
    [SerializeField]
    private Image gLockInImg;
    [SerializeField]
    private Image bLockInImg;
    [SerializeField]
    private Image kLockInImg;
    [SerializeField]
    private Image vLockInImg;

    /// <summary>
    /// Each girl passed to GetRelRequirements or InitializeProgress needs an entry here, because
    /// both dereference the result of Find without a null check.
    /// </summary>
    [Space, SerializeField]
    List<RelationshipProgTrack> ProgressTrackers;
    #endregion
    /// <summary>
    /// Heart instances made by InitRelationship; while this list is non-empty, InitRelationship
    /// skips rebuilding them.
    /// </summary>
    private List<GameObject> particleHearts = new List<GameObject>();
    private List<GirlController> girlControllers;

    /// <summary>
    /// NOTGIRL means no reset is pending; ResetGrill sets it and ResetRelationship consumes it and
    /// sets it back.
    /// </summary>
    private Girls toReset = Girls.NOTGIRL;

    /// <summary>
    /// Sorting order read in Init; hearts render at this value plus one so their particles draw
    /// above the canvas.
    /// </summary>
    private int sortOrder;
    
    /// <summary>
    /// Created in Init, so InitStats and PopulateItems only work after Init has run.
    /// </summary>
    private List<GameObject> giftItemObj;

    /// <summary>
    /// Called after the popup closes in OnClickClose; may be null.
    /// </summary>
    private UnityAction onExitExtraAction;

    /// <summary>
    /// Initialize with given exit action
    /// </summary>
    /// <param name="exitAction">The exit action.</param>
    public void Init(UnityAction exitAction)
    {
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
        onExitExtraAction = exitAction;
        // GetComponentInParent checks this GameObject before its parents, so this normally reads
        // the sorting order of the same Canvas set up above.
        sortOrder = GetComponentInParent<Canvas>().sortingOrder;

        giftItemObj = new List<GameObject>();

        inpManager = GetComponent<InputManager>();
        if (inpManager != null)
        {
            inpManager.Init(null, true);
            // Escape closes the popup through the same path as the close button.
            inpManager.AssignFunctions(KBKeyTypes.OnEscapePressed, OnClickClose, "closeText");
        }
        else
        {
            Debug.LogError("CANT FIND INPUT MANAGER ON CHILDREN");
        }

        // These five calls must come before InitRelationship: SetupHeart reaches
        // InitializeProgress, which reads the relationshipReq values written here.
        GetRelRequirements(Girls.FARMER);
        GetRelRequirements(Girls.PRINCESS);
        GetRelRequirements(Girls.NURSE);
        GetRelRequirements(Girls.HANDMAIDEN);
        GetRelRequirements(Girls.WARRIOR);

        InitStats();
        InitRelationship();
        // The stats panel is always the one shown first.
        OpenPanel(0);
    }

    /// <summary>
    /// This function handles two panels in StatsUI. The stats panel and the relationship panel
    /// </summary>
    /// <param name="panelId">The panel identifier.</param>
    public void OpenPanel(int panelId)
    {
        // Any id other than 0 or 1 leaves both panels as they are.
        switch (panelId)
        {
            case 0: // stats panel
                statsPanel.SetActive(true);
                relationshipPanel.SetActive(false);
                break;
            case 1: // relationship panel
                statsPanel.SetActive(false);
                relationshipPanel.SetActive(true);
                break;
        }
    }

    /// <summary>
    /// Sets up the stats data
    /// </summary>
    public void InitStats()
    {
        playerName.text = DataContainerBase<PlayerDataContainer>.Instance.SquireName;

        charaHP.text = LEUtilities.GetHP(CampaignCharacter.SQUIRE).ToString();
        charaStr.text = DataContainerBase<PlayerDataContainer>.Instance.StrValue.ToString();
        charaInt.text = DataContainerBase<PlayerDataContainer>.Instance.IntValue.ToString();
        charaCha.text = DataContainerBase<PlayerDataContainer>.Instance.ChaValue.ToString();

        strExp.text = DataContainerBase<PlayerDataContainer>.Instance.GetStatExpProgressString(PlayerStats.STRENGTH);
        intExp.text = DataContainerBase<PlayerDataContainer>.Instance.GetStatExpProgressString(PlayerStats.INTELIGENCE);
        chaExp.text = DataContainerBase<PlayerDataContainer>.Instance.GetStatExpProgressString(PlayerStats.CHARISMA);

        hughStr.text = LEUtilities.GetAtk().ToString();
        hughHP.text = LEUtilities.GetHP(CampaignCharacter.HUGH).ToString();

        PlayerStat str = DataContainerBase<PlayerDataContainer>.Instance.GetStat(PlayerStats.STRENGTH);
        PlayerStat inte = DataContainerBase<PlayerDataContainer>.Instance.GetStat(PlayerStats.INTELIGENCE);
        PlayerStat cha = DataContainerBase<PlayerDataContainer>.Instance.GetStat(PlayerStats.CHARISMA);
        // Each slider spans 0 to the stat's RequiredExp; with RequiredExp 100 and CurrentExp 25
        // the bar is a quarter full.
        strSlider.maxValue = str.RequiredExp;
        strSlider.value = str.CurrentExp;
        intSlider.maxValue = inte.RequiredExp;
        intSlider.value = inte.CurrentExp;
        chaSlider.maxValue = cha.RequiredExp;
        chaSlider.value = cha.CurrentExp;

        PopulateItems();
        // Only ever enabled here, never disabled, so when items exist the text keeps whatever
        // state it has in the prefab.
        if(giftItemObj == null || giftItemObj.Count <= 0)
        {
            noGiftText.enabled = true;
        }

        goldText.text = DataContainerBase<PlayerDataContainer>.Instance.Gold.ToString();
    }
    /// <summary>
    /// Populates the items.
    /// </summary>
    private void PopulateItems()
    {
        // Each inventory entry gets one cell; an item with ItemID 12 reads its name from key
        // "ITEM_12" and its description from "ITEM_DESC_12".
        List<ItemObject> items = DataContainerBase<InventoryDataContainer>.Instance.m_Items;

        foreach (ItemObject item in items)
        {
            GameObject itemObj = Instantiate(itemCell, itemGrid);
            StatsUIItemCellScript itemCellScript = itemObj.GetComponent<StatsUIItemCellScript>();
            Sprite itemIcon = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.ITEMS, item.GetItem().image);
            string itemName = BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText("ITEM_" + item.ItemID);
            string itemDesc = BELRENEXSingletonBase<LocalizationService>.Instance.GetXMLLocalizedText("ITEM_DESC_" + item.ItemID);
            itemCellScript.Init(itemIcon, itemName, itemDesc, item.Quantity, item.GetItem().tier);
            giftItemObj.Add(itemCellScript.gameObject);
        }
    }

    /// <summary>
    /// Closes the stats panel
    /// </summary>
    public void OnClickClose()
    {
        // Hearts are destroyed only when the relationship panel is the active one at close time.
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup(true);
        if (relationshipPanel.activeSelf)
        {
            foreach (GameObject obj in particleHearts)
            {
                Destroy(obj);
            }
        }
        if (onExitExtraAction != null)
        {
            onExitExtraAction();
        }
    }

    /// <summary>
    /// Sets up the player and girls' relationship data
    /// </summary>
    public void InitRelationship()
    {
        // When hearts already exist, this only refreshes the reset buttons; a girl whose ID
        // matches none of the five cases gets no heart.
        if (particleHearts.IsNullOrEmpty())
        {
            girlControllers = DataContainerBase<GirlsDataContainer>.Instance.GirlsList;

            foreach (GirlController girlControl in girlControllers)
            {
                switch (girlControl.GirlID)
                {
                    case Girls.FARMER:
                        // The lock-in image is shown for any stored value other than "0" and is
                        // never hidden again here.
                        if (DataContainerBase<VNDataManager>.Instance.GetData(girlControl.LockinVariable) != "0")
                        {
                            aLockInImg.enabled = true;
                        }
                        // Each girl is tied to her own set of fields: FARMER uses the a fields,
                        // PRINCESS b, NURSE g, WARRIOR v and HANDMAIDEN k, matching SetupProgress.
                        particleHearts.Add(SetupHeart(Girls.FARMER, InitializeHeart(aHeart)));
                        break;
                    case Girls.PRINCESS:
                        if (DataContainerBase<VNDataManager>.Instance.GetData(girlControl.LockinVariable) != "0")
                        {
                            bLockInImg.enabled = true;
                        }
                        particleHearts.Add(SetupHeart(Girls.PRINCESS, InitializeHeart(bHeart)));
                        break;
                    case Girls.NURSE:
                        if (DataContainerBase<VNDataManager>.Instance.GetData(girlControl.LockinVariable) != "0")
                        {
                            gLockInImg.enabled = true;
                        }
                        particleHearts.Add(SetupHeart(Girls.NURSE, InitializeHeart(gHeart)));
                        break;
                    case Girls.WARRIOR:
                        if (DataContainerBase<VNDataManager>.Instance.GetData(girlControl.LockinVariable) != "0")
                        {
                            vLockInImg.enabled = true;
                        }
                        particleHearts.Add(SetupHeart(Girls.WARRIOR, InitializeHeart(vHeart)));
                        break;
                    case Girls.HANDMAIDEN:
                        if (DataContainerBase<VNDataManager>.Instance.GetData(girlControl.LockinVariable) != "0")
                        {
                            kLockInImg.enabled = true;
                        }
                        particleHearts.Add(SetupHeart(Girls.HANDMAIDEN, InitializeHeart(kHeart)));
                        break;
                }
            }
        }

        SetupResetButtons();
    }

    /// <summary>
    /// Sets up the heart particle
    /// </summary>
    /// <returns>The heart particle</returns>
    /// <param name="parent">The parent transform of the particle</param>
    public GameObject InitializeHeart(Transform parent)
    {
        // The BeatingHeart prefab is loaded from Particles/VN on every call, then one instance is
        // placed under the given parent.
        GameObject heart = BELRENEXSingletonBase<AssetService>.Instance.LoadFromResource("Particles/VN", "BeatingHeart") as GameObject;

        GameObject particle = Instantiate(heart, parent) as GameObject;
        return particle;
    }
    /// <summary>
    /// Initializes the heart with the girl's highest animated arc, fills her progress image, raises
    /// the particle above the canvas and centres it on its parent.
    /// </summary>
    public GameObject SetupHeart(Girls girl, GameObject particle)
    {
        var heartScript = particle.GetComponent<GirlHeartScript>();
        var highestArc = DataContainerBase<GirlsDataContainer>.Instance.GetGirl(girl).girlData.GetHighestAnimatedArc();
        heartScript.Init(highestArc, -1);
        SetupProgress(girl, highestArc);
        var ren = heartScript.particle.GetComponent<ParticleSystemRenderer>();
        ren.sortingOrder = sortOrder + 1;
        particle.transform.localPosition = new Vector3(0, 0, 0);
        return particle;
    }

    /// <summary>
    /// Picks the progress image that belongs to the girl; girls outside these five cases get no
    /// fill.
    /// </summary>
    private void SetupProgress(Girls girl, GirlData.ArcNumber arcNo)
    {
        switch (girl)
        {
            case Girls.FARMER:
                InitializeProgress(aProg, arcNo, girl);
                break;
            case Girls.PRINCESS:
                InitializeProgress(bProg, arcNo, girl);
                break;
            case Girls.NURSE:
                InitializeProgress(gProg, arcNo, girl);
                break;
            case Girls.WARRIOR:
                InitializeProgress(vProg, arcNo, girl);
                break;
            case Girls.HANDMAIDEN:
                InitializeProgress(kProg, arcNo, girl);
                break;
        }
    }

    /// <summary>
    /// Each arc's bar is split into quarters. Within each TrackedScene, every completed entry with
    /// a positive requirement adds 0.25. The first incomplete entry adds a partial quarter taken
    /// from affection between the previous and current requirement, then moves on to the next
    /// TrackedScene. For example, two completed scenes give 0.5, and a fourth completion reaches 1
    /// and moves to the next arc.
    /// </summary>
    private void InitializeProgress(Image progressFill, GirlData.ArcNumber arcNo, Girls girl)
    {
        float fillAmt = 0;
        float relVal = DataContainerBase<GirlsDataContainer>.Instance.GetGirl(girl).girlData.Affection;
        RelationshipProgTrack tracker = ProgressTrackers.Find(x => x.trackedGirl == girl);
        // A negative arc number is treated as arc One; the index is also clamped so it never goes
        // past the last arc tracker.
        if (arcNo < 0)
        {
            arcNo = GirlData.ArcNumber.One;
        }
        ArcTracker arc = tracker.arcTrackers[Mathf.Clamp((int)arcNo, 0, tracker.arcTrackers.Count - 1)];
        TrackedSceneData beforeTSD = null;
        TrackedSceneData afterTSD = new TrackedSceneData();

        foreach (var checkScene in arc.trackedScenes)
        {
            foreach (var tsd in checkScene.SceneData)
            {
                // A scene counts as complete when the VN data has any entry keyed by its
                // arcVariable, whatever that entry's value.
                bool sceneComplete = DataContainerBase<VNDataManager>.Instance.VNData.Data.Find(x => x.Key == tsd.arcVariable) != null;
                if (sceneComplete)
                {
                    // Completed scenes with a requirement of 0 add nothing but still let the loop
                    // continue.
                    if (tsd.relationshipReq > 0)
                    {
                        beforeTSD = afterTSD;
                        afterTSD = tsd;

                        fillAmt += (1f / 4f);
                    }
                    // At a full bar, the next arc's fill is worked out from zero by recursion, so
                    // the image shows progress within the current arc only; the return skips the
                    // assignment at the end.
                    if (fillAmt >= 1)
                    {
                        if (((int)arcNo + 1) < tracker.arcTrackers.Count)
                        {
                            InitializeProgress(progressFill, arcNo + 1, girl);
                        }
                        else
                        {
                            progressFill.fillAmount = fillAmt;
                        }
                        return;
                    }
                    continue;
                }

                //figure out range
                if (beforeTSD == null)
                {
                    int beforeValue = (int)arcNo - 1;
                    if (beforeValue >= 0)
                    {
                        var count =  tracker.arcTrackers[beforeValue].trackedScenes;
                        beforeTSD = count[count.Count - 1].SceneData[0];
                    }
                    else
                    {
                        beforeTSD = afterTSD;
                    }
                }
                else
                {
                    // Later incomplete entries use the previous upper bound as their lower bound.
                    beforeTSD = afterTSD;
                }
                afterTSD = tsd;

                // The remapped value is clamped to 0..0.25 so one scene can never add more than
                // its quarter.
                fillAmt += Mathf.Clamp(ObriTroUtilities.Remap(relVal, beforeTSD.relationshipReq, afterTSD.relationshipReq, 0, 1f / 4f), 0, 1f / 4);
                break;
            }
        }

        progressFill.fillAmount = fillAmt;
    }

    /// <summary>
    /// Overwrites relationshipReq on the in-memory tracker data with the requirement of each event
    /// scene whose already-played variable matches arcVariable and whose affection condition is
    /// active. When several match, the last one wins; with no match, the inspector value stays.
    /// </summary>
    private void GetRelRequirements(Girls girl)
    {
        foreach (ArcTracker tracker in ProgressTrackers.Find(x => x.trackedGirl == girl).arcTrackers)
        {
            foreach (TrackedScene scene in tracker.trackedScenes)
            {
                foreach (TrackedSceneData tsd in scene.SceneData)
                {
                    List<EventScene> events = DataContainerBase<EventScenesManager>.Instance.eventScenes.FindAll(x => { return x.hasAlreadyPlayedCondition.HasPlayerVariable == tsd.arcVariable; });
                    foreach (EventScene e in events)
                    {
                        if (e.affectionLevelCondition.IsConditionActive)
                        {
                            tsd.relationshipReq = e.affectionLevelCondition.GetReqForGirl(girl);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// This disables/enables the "Reset relationship" buttons
    /// </summary>
    public void SetupResetButtons()
    {
        // girlControllers is set by the first InitRelationship call, so this runs only after that;
        // a button is shown when the girl's ClearVariable is true.
        for (int i = 0; i < girlControllers.Count; i++)
        {
            ResetButtons[i].SetActive(DataContainerBase<VNDataManager>.Instance.GetBool(girlControllers[i].ClearVariable));
        }
    }

    /// <summary>
    /// Shows the popup to confirm to reset girl's relationship
    /// </summary>
    /// <param name="target">The girl ID to reset</param>
    public void ResetGrill(int target)
    {
        // The int comes from the UI button and is cast to Girls; a value outside the five cases
        // leaves the name empty.
        Girls resetTarget = (Girls)target;
        string girlName = "";
        switch (resetTarget)
        {
            case Girls.FARMER:
                girlName = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("amelieText");
                break;
            case Girls.HANDMAIDEN:
                girlName = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("kamalaText");
                break;
            case Girls.NURSE:
                girlName = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("giselleText");
                break;
            case Girls.PRINCESS:
                girlName = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("beatriceText");
                break;
            case Girls.WARRIOR:
                girlName = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("velText");
                break;
        }
        string text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("reset_Popup1");
        // The localized text carries a {girl} placeholder that takes the girl's name.
        text = text.Replace("{girl}", girlName);
        toReset = resetTarget;
        // ResetRelationship runs only on confirm; on cancel toReset stays set until the next
        // ResetGrill overwrites it.
        BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(ResetRelationship, delegate { }, text, "", "", "");
    }

    /// <summary>
    /// Handles resetting the relationship with the girl
    /// </summary>
    private void ResetRelationship()
    {
        if (toReset != Girls.NOTGIRL)
        {
            UnityEngine.Debug.Log("Reseting relationship " + toReset);

            // Indexes GirlsList by the enum's numeric value, so the list order must match the
            // Girls values.
            girlControllers[(int)toReset].ResetRelationship();
            // Destroying and clearing the hearts lets InitRelationship pass its empty check and
            // rebuild them with fresh progress.
            foreach (GameObject obj in particleHearts)
            {
                Destroy(obj);
            }
            particleHearts.Clear();
            InitRelationship();

            string girlName = "";
            switch (toReset)
            {
                case Girls.FARMER:
                    girlName = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("amelieText");
                    break;
                case Girls.HANDMAIDEN:
                    girlName = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("kamalaText");
                    break;
                case Girls.NURSE:
                    girlName = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("giselleText");
                    break;
                case Girls.PRINCESS:
                    girlName = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("beatriceText");
                    break;
                case Girls.WARRIOR:
                    girlName = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("velText");
                    break;
            }

            string text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("reset_Popup2");
            text = text.Replace("{girl}", girlName);
            BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(delegate { }, text, "", "");
        }

        // Cleared whether or not a reset ran, so a repeated confirm does nothing.
        toReset = Girls.NOTGIRL;
    }
}

/// <summary>
/// Inspector-edited hierarchy read through ProgressTrackers: girl, then arcs, then tracked scenes,
/// then scene data.
/// </summary>
[Serializable]
public class RelationshipProgTrack
{
    public Girls trackedGirl;
    public List<ArcTracker> arcTrackers;
}

[Serializable]
public class ArcTracker
{
    public List<TrackedScene> trackedScenes;
}

[Serializable]
public class TrackedScene
{
    public List<TrackedSceneData> SceneData;
}

[Serializable]
public class TrackedSceneData
{
    /// <summary>
    /// Key looked up in the VN data to mark the scene complete, and matched against event scenes to
    /// find its requirement.
    /// </summary>
    public string arcVariable;
    /// <summary>
    /// Affection threshold for the scene; GetRelRequirements overwrites it during Init.
    /// </summary>
    public float relationshipReq;
}
