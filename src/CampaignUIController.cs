/*
 * Runs the campaign battle HUD: gold and wave counters, skill and limit-break buttons, HP bars
 * with status tooltips, the report panel, the quick-time event panel, floating info particles and
 * full-screen fades. Scene objects are assigned in the inspector, and several are exposed through
 * read-only properties. Each HP bar made by InstantiateHealthBar is kept in a list so
 * UpdateAllStatusIcons can refresh it later, and its icon hover events are routed into
 * ShowStatusTooltip and HideTooltip. The limit-break button and every skill button each take one
 * entry of renderTexts and a one-fifth-high slice of a raw image. Index 0 of renderTexts goes to
 * the limit-break button in Awake, and skill buttons take the later entries.
 */
using JsonFx.Json;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ObriTro;

public class CampaignUIController : MonoBehaviour
{

    [SerializeField]
    private CharacterStatCard m_characterStatCard1;

    [SerializeField]
    private CharacterStatCard m_characterStatCard2;

    [SerializeField]
    private GameObject m_HUDGameObject;

    [SerializeField]
    private Text m_GoldText;

    [SerializeField]
    private Text m_WaveText;

    [SerializeField]
    private SkillButton m_SkillButtonTemplate;

    [SerializeField]
    private RectTransform m_SkillButtonsPanel;

    [SerializeField]
    private GameObject m_TransitionBlockObject;

    [SerializeField]
    private GameObject m_ReportPanel;

    [SerializeField]
    private Text m_ReportText;

    [SerializeField]
    private GameObject m_HPBar;

    [SerializeField]
    private GameObject m_InfoParticle;

    [SerializeField]
    private QTEController m_QTEController;

    [SerializeField]
    private CircleMaskHandler maskHandler;

    [SerializeField]
    private WaveTransitionController m_WaveTransitionController;
    public WaveTransitionController WaveTransitionController
    {
        get { return m_WaveTransitionController; }
    }

    [SerializeField]
    private WarningTransitionController m_WarningTransitionController;
    public WarningTransitionController WarningTransitionController
    {
        get { return m_WarningTransitionController; }
    }

    [SerializeField]
    private CanvasGroup m_FadeMask;

    [SerializeField]
    private Transform m_DefaultSpeechBubblePosition;
    public Transform DefaultSpeechBubblePosition
    {
        get { return m_DefaultSpeechBubblePosition; }
    }

    [SerializeField]
    private GameObject m_LimitBreakPanel;
    public GameObject LimitBreakPanel
    {
        get { return m_LimitBreakPanel; }
    }

    [SerializeField]
    private SkillButton m_LimitBreakButton;
    public SkillButton LimitBreakButton
    {
        get { return m_LimitBreakButton; }
    }


    [SerializeField]
    private Image m_ChargeBar;

    /// <summary>
    /// Kept in creation order. Its count sets each new button's sibling index, render text and
    /// image slice.
    /// </summary>
    private List<SkillButton> m_skillButtons = new List<SkillButton>();
    public List<SkillButton> SkillButtons { get { return m_skillButtons; } }

    private List<GameObject> m_skillButtonsObjs = new List<GameObject>();
    public List<GameObject> SkillButtonObjs { get { return m_skillButtonsObjs; } }

    [SerializeField]
    private RectTransform hudContainer;
    [SerializeField]
    private List<Text> renderTexts;
        

    //Battle
    public CharacterStatCard CharacterStatCard1
    {
        get { return m_characterStatCard1; }
    }
    public CharacterStatCard CharacterStatCard2
    {
        get { return m_characterStatCard2; }
    }

    private List<SampleHPBarHandler> m_HPBars = new List<SampleHPBarHandler>();
    public CircleMaskHandler MaskHandler
    {
        get { return maskHandler; }

    }

    [SerializeField]
    Tooltip m_TooltipObject;

    /// <summary>
    /// Gives the limit-break button renderTexts[0] and the top fifth of the image (y 0.8, height
    /// 0.2). This slot is set here so that AddSkillButton can start at index 1.
    /// </summary>
    void Awake()
    {
        if (renderTexts.Count > 0)
        {
            m_LimitBreakButton.RenderText = renderTexts[0];
            m_LimitBreakButton.RawImage.uvRect = new Rect(0, 0.8f, 1, 0.2f);
        }
    }    

    public void UpdateAllStatusIcons()
    {
        // Bars whose Unity objects were destroyed compare equal to null, so they are dropped
        // before the refresh loop calls into them.
        m_HPBars.RemoveAll(item => item == null);
        foreach(SampleHPBarHandler b in m_HPBars)
        {
            b.UpdateStatusIcons();
        }
    }

    public void SetInterfaceActive(bool isActive)
    {
        m_HUDGameObject.SetActive(isActive);
    }

    public void SetBattleLogActive(bool isActive)
    {
        m_HUDGameObject.SetActive(isActive);
    }

    public void SetGold(int value)
    {
        m_GoldText.text = value.ToString();
    }

    public void SetWave(int value)
    {
        m_WaveText.text = value.ToString();
    }

    /// <summary>
    /// The controller object is activated first, so it is already enabled when StartQTE runs. The
    /// callback is passed through to it unchanged.
    /// </summary>
    public void PlayQTE(ActionQTE3Data qteData, QTEEndHandler callback)
    {
        m_QTEController.gameObject.SetActive(true);
        m_QTEController.StartQTE(qteData, callback);
    }

    public void SetTransitionBlockActive(bool active)
    {
        m_TransitionBlockObject.SetActive(active);
    }

    public void ShowReport(string text = "")
    {
        // A null or empty argument keeps the report text from the previous call and only shows the
        // panel again.
        if (!string.IsNullOrEmpty(text))
        {
            m_ReportText.text = text;
        }

        m_ReportPanel.SetActive(true);
    }

    public void HideReport()
    {
        m_ReportPanel.SetActive(false);
    }

    public void InstantiateHealthBar(CampaignCharacterController chara, bool showName = true)
    {
        if (chara == null)
        {
            return;
        }

        GameObject hpBarObject = GameObject.Instantiate(m_HPBar, hudContainer, false);
        SampleHPBarHandler script = hpBarObject.GetComponent<SampleHPBarHandler>();
        // The squire's AltName is shown as it is, while every other character's AltName is used as
        // a localization key.
        script.Init(chara, chara == CampaignController.Instance.squire? chara.CharacterData.AltName : LocalizationService.Instance.GetXMLLocalizedText(chara.CharacterData.AltName), showName, chara.hideHP);
        script.statusIconContainer.PointerEnteredIcon += OnPointerEnterIconHandler;
        script.statusIconContainer.PointerExitIcon += OnPointerExitIconHandler;

        m_HPBars.Add(script);

    }

    /// <summary>
    /// The icon container sends the status effect at index 0 and the screen position for the
    /// tooltip at index 1.
    /// </summary>
    void OnPointerEnterIconHandler(object[] param)
    {
        StatusEffectObject s = (StatusEffectObject) param[0];
        Vector3 v = (Vector3) param[1];
        ShowStatusTooltip(s, v);
    }

    void OnPointerExitIconHandler(object[] param)
    {
        HideTooltip();
    }

    /// <summary>
    /// Builds the tooltip from two localized entries keyed by status id: a title from "STATUS_" +
    /// id and a description from "STATUS_DESC_" + id. Both have their placeholders replaced before
    /// use.
    /// </summary>
    public void ShowStatusTooltip(StatusEffectObject statusEffect, Vector3 position)
    {
        m_TooltipObject.TooltipText.text = "";

        string s1 = LocalizationService.Instance.GetXMLLocalizedText("STATUS_" + statusEffect.GetStatus().id);
        s1 = ParseText(s1, statusEffect);

        // The title and its blank-line gap are left out when the parsed title is empty, so the
        // tooltip then shows only the description.
        if (s1 != "")
        {
            m_TooltipObject.TooltipText.text = s1 + "\n\n";
        }

        string s2 = LocalizationService.Instance.GetXMLLocalizedText("STATUS_DESC_" + statusEffect.GetStatus().id);
        s2 = ParseText(s2, statusEffect);

        m_TooltipObject.TooltipText.text += s2;
        m_TooltipObject.gameObject.SetActive(true);
        m_TooltipObject.transform.position = position;
    }

    public void HideTooltip()
    {
        m_TooltipObject.gameObject.SetActive(false);
    }

    /// <summary>
    /// Replaces $n with a newline, $u with the source character's AltName and $t with the target
    /// character's AltName. Both character lookups run even when the text holds no placeholder.
    /// </summary>
    string ParseText(string text, StatusEffectObject statusEffect)
    {
        return text.Replace("$n", "\n")
               .Replace("$u", CampaignController.Instance.FindCharacter(statusEffect.sourceID).CharacterData.AltName)
               .Replace("$t", CampaignController.Instance.FindCharacter(statusEffect.targetID).CharacterData.AltName);
    }

    public void SpawnInfoParticle(CampaignCharacterController character, string infoText, Color textColor, int state, float delay = 0)
    {
        StartCoroutine(SpawnInfoParticletask(character, infoText, textColor, state, delay));
    }

    /// <summary>
    /// Waits the delay, then spawns the particle as a child of this UI object at the character
    /// sprite's world position.
    /// </summary>
    IEnumerator SpawnInfoParticletask(CampaignCharacterController character, string infoText, Color textColor, int state, float delay)
    {
        yield return new WaitForSeconds(delay);

        GameObject g = GameObject.Instantiate(m_InfoParticle,transform);
        InfoParticleController script = g.GetComponent<InfoParticleController>();

        g.transform.position = character.characterSpriteController.characterSpriteRenderer.transform.position;
        script.Init(infoText, state, textColor);
    }

    public void Fade(Color color, bool isFadeIn, UnityEngine.Events.UnityAction callback = null, float duration = 1)
    {
        StartCoroutine(FadeTask(color, isFadeIn, callback, duration));
    }


    /// <summary>
    /// Each frame moves the mask alpha by deltaTime / duration toward 1 for a fade-in or toward 0
    /// for a fade-out. Example: a fade-in from alpha 0.3 with duration 1 lasts about 0.7 s. Because
    /// the alpha is clamped, it lands exactly on the target and the equality test ends the loop.
    /// The callback runs only after that.
    /// </summary>
    IEnumerator FadeTask(Color color, bool isFadeIn, UnityEngine.Events.UnityAction callback = null, float duration = 1)
    {

        m_FadeMask.GetComponent<Image>().color = color;

        float targetAlpha = 1;
        float coefficient = 1;

        if (!isFadeIn)
        {
            targetAlpha = 0;
            coefficient = -1;
        }

        // The mask becomes interactable at the start of every fade, including a fade-in. Only a
        // finished fade-out clears it again.
        m_FadeMask.interactable = true;

        while (true)
        {
            m_FadeMask.alpha += Time.deltaTime * coefficient / duration;
            m_FadeMask.alpha = Mathf.Clamp(m_FadeMask.alpha, 0, 1);

            if (m_FadeMask.alpha == targetAlpha)
            {
                if (!isFadeIn)
                {
                    m_FadeMask.interactable = false;
                }

                break;
            }
            yield return null;
        }

        if (callback != null)
        {
            callback();
        }
    }

    /// <summary>
    /// Does nothing unless both the template and the panel are assigned. The template is hidden so
    /// it never shows as a button of its own, and only its clones are activated.
    /// </summary>
    public void AddSkillButton(string displayName, UnityAction onClickCallback)
    {
        if (m_SkillButtonTemplate != null && m_SkillButtonsPanel != null)
        {
            if (m_SkillButtonTemplate.gameObject.activeSelf)
            {
                m_SkillButtonTemplate.gameObject.SetActive(false);
            }
            SkillButton skillButton = (SkillButton)GameObject.Instantiate(m_SkillButtonTemplate, m_SkillButtonsPanel);
            skillButton.gameObject.SetActive(true);
            // The sibling index is taken before the button is added to the list, so each new
            // button goes after the earlier ones.
            skillButton.transform.SetSiblingIndex(m_skillButtons.Count);
            skillButton.Button.onClick.AddListener(onClickCallback);

            m_skillButtons.Add(skillButton);
            // The list count is read after the add, so the first skill gets renderTexts[1], the
            // second gets renderTexts[2], and so on. renderTexts must therefore hold more entries
            // than there are skill buttons.
            skillButton.RenderText = renderTexts[m_skillButtons.Count];
            skillButton.SetText(displayName);
            // The slice moves down one fifth per button. The first skill gets y = 1 − 0.2 × 2 =
            // 0.6 and the second gets 0.4, both below the limit-break slice at 0.8.
            skillButton.RawImage.uvRect = new Rect(0, 1- 0.2f * (m_skillButtons.Count + 1), 1, 0.2f);


            m_skillButtonsObjs.Add(skillButton.Button.gameObject);
        }
    }

    /// <summary>
    /// Has to be run as a coroutine. The selection is put off until the end of the current frame.
    /// </summary>
    public IEnumerator SelectButton(Button button)
    {
        yield return new WaitForEndOfFrame();
        button.Select();
    }
}
