using System;
using System.Collections.Generic;
using UnityEngine;

public class TutorialAttribute : Attribute { }

/**
 * CampaignTutorialManager Is a script that attaches to the Level being loaded on Campaign
 * It is responsible for using utility functions from the Main Campaign Controller to create battle state scenario.
 */ 
public class CampaignTutorialManager : MonoBehaviour
{
    /*
     * Singleton so that attach-setup structure will be easier
     */
    public static CampaignTutorialManager Instance;

    // A clone of the reading and parsing of stage data from CampaignController
    public CampaignStage tutorialStage;

    // Sets so that loop controls will be easier
    private List<TutorialPhase> m_Phases = new List<TutorialPhase>();

    // Controller references
    private CampaignController m_CampaignController;
    private LoveEsquireSayDialogue m_SayDialogue;

    // For Custom, better phase structure all in singular CampaignTutorialManager
    public CampaignTutorial.CampaignTutorialPhases tutorialPhases;

    [SerializeField]
    private CampaignNarratePhase BattleStartIntro;

    private int nextIndex = 0;

    public void InitCampaignTutorial()
    {
        m_CampaignController = CampaignController.Instance;

        // Should be initialized after reading CampaignTutorialStages.xml for proper intialization
        tutorialPhases = new CampaignTutorial.CampaignTutorialPhases(this);
        tutorialPhases.InitTutorialPhases();
        
        // Add listener whenever CampaignController switches into battle state
        m_CampaignController.OnCampaignStateChangedEvent.AddListener(StartTutorialSequence);
    }

    public bool PlayCampaignScene
    {
        get {
            return !DataContainerBase<VNDataManager>.Instance.GetBool("campafter");
        }
    }

    public void StartTutorialSequence()
    {
        if(CampaignController.Instance.CampaignState == CampaignStates.SELECTING_ACTION) // CampaignState = 1 when entering main battle screen from loading screen
        {
            // Remove listener
            m_CampaignController.OnCampaignStateChangedEvent.RemoveListener(StartTutorialSequence);

            // Start tutorial
            tutorialPhases.Start();
        }
    }

    void OnEnable()
    {
        Instance = this;
    }

    // Use this for initialization
    public void Start()
    {
        // Default intialization
        InitCampaignTutorial();
    }

    public void RunNextPhase()
    {
        if (nextIndex >= m_Phases.Count)
        {
            return;
        }
        nextIndex++;
    }

    public void Init(CampaignController campaignController, LoveEsquireSayDialogue sayDialogue)
    {
        m_CampaignController = campaignController;
        m_SayDialogue = sayDialogue;
    }

}
