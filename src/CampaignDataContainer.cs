/*
 * Holds in-memory state for the selected campaign stage and its outcome. The container is
 * registered with LEDataContainerManager in Init. Nothing is persisted: ToDict returns null and
 * Load only clears the pending result.
 */
using System.Collections.Generic;
using UnityEngine;

[SerializeField]
public class CampaignResult
{
    /// <summary>
    /// Fractional shares that together sum to 1.0: 0.5 + 0.3 + 0.1 + 0.09 + 0.01.
    /// </summary>
    public const float KING_DUE = 0.5f;
    public const float INCOME_TAX = 0.3f;
    public const float WELLFARE = 0.1f;
    public const float KNIGHT_CUT = 0.09f;
    public const float SQUIRE_CUT = 0.01f;
    public bool isVictory;
    public int fixedGold;
    public int goldLooted;
    public List<ItemObject> items = new List<ItemObject>();
    /// <summary>
    /// -1 here and in waveCleared means no stage or wave has been recorded.
    /// </summary>
    public int stageID = -1;
    public int waveCleared = -1;
}

public class CampaignDataContainer : DataContainerBase<CampaignDataContainer>, IDataContainer
{
    public List<Mob> playerUnits = new List<Mob>();
    public int selectedCampaignStageIndex = 0;
    public CampaignStage SelectedCampaignStage;
    public DialogueData campaignStageDialogue;
    public DialogueData specialDialogues;
    public string endScene;
    public Color debugBGColor = Color.white;
    public string sceneCondition;
    public bool isTutorial = false;
    public bool isDebugMode = false;
    public bool debugBG = false;
    public CampaignResult campaignResult;

    public override void Init(IDataContainerManager parent)
    {
        base.Init(parent);
        LEDataContainerManager.Instance.campaignDataContainer = this;
    }

    //Set instance of self on base class.
    public override void OverrideInstance()
    {
        Instance = this;
    }


    //Must make a dictionary of all data to save.
    public override Dictionary<string, object> ToDict()
    {
        // Null means this container contributes no save data.
        return null;
    }

    //Loading data.
    public override void Load(Dictionary<string, object> info)
    {
        // Loading a save drops any pending campaign result.
        campaignResult = null;
    }
}
