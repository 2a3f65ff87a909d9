/*
 * Shows a stage's info panel. Init takes the stage number, stage data and callbacks, fills the
 * texts, builds the reward icons and activates the panel. The Start and Close buttons hide the
 * panel and call the matching callback, and disabling the panel releases the input manager that
 * Init set up. Icons are clones of a hidden template and are destroyed on the next Init.
 */
using System.Collections.Generic;
using JsonFx.Json;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class StageInfoController : MonoBehaviour {

    [SerializeField]private Text m_StageNumberText;
    [SerializeField]private Text m_TitleText;
    [SerializeField]private Text m_DescriptionText;

    [SerializeField]private RectTransform m_EnemyIconContainer;
    [SerializeField]private RectTransform m_RewardIconContainer;
    [SerializeField]private GameObject m_IconTemplate;

    [SerializeField]private Button m_StartButton;
    [SerializeField]private Button m_CloseButton;

    [SerializeField]private InputManager m_InputManager;

    private List<GameObject> m_EnemyIcons = new List<GameObject>();
    private List<GameObject> m_RewardIcons = new List<GameObject>();

    private UnityEngine.Events.UnityAction onStartStageCallback;
    private UnityEngine.Events.UnityAction onCloseCallback;

    enum IconSection { Enemy, Item }
    
	void Start () {
        if(m_StartButton != null)
        {
            m_StartButton.onClick.AddListener(OnStartStage);
        }
        if(m_CloseButton != null)
        {
            m_CloseButton.onClick.AddListener(OnClose);
        }


        // The template stays inactive so it never shows itself; AddIcon activates each clone.
        m_IconTemplate.SetActive(false);

	}
	
	void Update () {
		
	}

    public void Init(int stageNumber, CampaignStage stageData, UnityEngine.Events.UnityAction onStartStageCallback, UnityEngine.Events.UnityAction onCloseCallback = null)
    {
        if (m_InputManager != null)
        {
            m_InputManager.Init(null, true);
        }
        // Clearing first keeps icons from an earlier Init from piling up when the panel is reused.
        ClearAllIcons();

        // Stage 2 reads as the localized "stageText" followed by " 2".
        m_StageNumberText.text = BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("stageText")+" " +(stageNumber);
        m_TitleText.text = stageData.name;
        m_DescriptionText.text = stageData.stageDescription;

		this.onStartStageCallback = onStartStageCallback;
		this.onCloseCallback = onCloseCallback;

		// Rewards are shown as two fixed icons, gold and treasure, whatever the stage data holds.
		AddIcon(IconSection.Item, "CoinsIcon", toolTipText:"Gold");
        AddIcon(IconSection.Item, "TreasureChestIcon", toolTipText:"Treasure");
			
		this.gameObject.SetActive(true);
    }

    private void AddIcon(IconSection iconSection, string iconName, string toolTipText = "")
    {
		Sprite sprite = BELRENEXSingletonBase<AssetService>.Instance.GetRegularAsset<Sprite>(AssetBundleConstants.CAMPAIGN_SPRITES, iconName, false, AssetUse.DEFAULT);
		// A missing sprite skips the icon silently.
		if (sprite == null)
        {
            return;
        }

        RectTransform iconParent;
        switch (iconSection)
        {
            // Any unlisted section falls through to the enemy container.
            default:
            case IconSection.Enemy:
                iconParent = m_EnemyIconContainer;
                break;
            case IconSection.Item:
                iconParent = m_RewardIconContainer;
                break;
        }

        GameObject icon = GameObject.Instantiate(m_IconTemplate, iconParent);
        icon.SetActive(true);
        // Every icon, enemy or reward, is tracked in this list, and ClearAllIcons destroys them.
        m_EnemyIcons.Add(icon);

        // The sprite goes to the first Image found under the template's first child.
        icon.transform.GetChild(0).GetComponentInChildren<Image>().sprite = sprite;

        Tooltip tooltip = icon.GetComponent<Tooltip>();
        if (tooltip != null)
        {
            tooltip.Init(toolTipText, "");
        }

    }

    public void ClearAllIcons()
    {
        foreach (GameObject icon in m_EnemyIcons)
        {
            GameObject.Destroy(icon);
        }
        m_EnemyIcons.Clear();
        foreach (GameObject icon in m_RewardIcons)
        {
            GameObject.Destroy(icon);
        }
        m_RewardIcons.Clear();
    }
       

    public void OnStartStage()
    {
        gameObject.SetActive(false);
        // This call has no null check, so Init must receive a start callback; the close callback
        // is optional.
        onStartStageCallback();
    }

	public void OnClose()
	{
		gameObject.SetActive(false);
		if (onCloseCallback != null)
		{
			onCloseCallback ();
		}
	}

    void OnDisable()
    {
		// Runs whenever either button hides the panel, pairing with the Init call on the input
		// manager.
		if (m_InputManager != null)
		{
			m_InputManager.DeInit(true);
		}
    }
}
