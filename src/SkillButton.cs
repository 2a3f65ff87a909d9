/*
 * Drives one skill button: its label, cooldown text, interactable state, and a rainbow overlay
 * shown in limit break mode. The overlay texture scrolls continuously. Both IsInteractable and
 * IsLimitBreak funnel into UpdateVisual, so the overlay reflects the latest pair of flags.
 */
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class SkillButton : MonoBehaviour {

    private bool isInteractable = true;

    [SerializeField] private Button m_Button;
    [SerializeField] private Text m_NameText;
    [SerializeField] private Text m_CooldownText;
    [SerializeField] private RawImage m_RawImage;

    [SerializeField] private Texture m_RainbowTexture;

    private bool isLimitBreak;
    private bool previousFrameLimitBreakMode;

    private float offset;

    private Text renderText;

	private void Update () {
        offset += 1 * Time.deltaTime;
        // The offset grows by 1 per second of frame time, scrolling the texture horizontally on
        // the image's material.
        m_RawImage.material.SetTextureOffset("_MainTex", new Vector2(offset, 0));
    }

    public void SetCooldownText(int amount)
    {
        if (amount > 0)
        {
            m_CooldownText.gameObject.SetActive(true);
        }
        else
        {
            m_CooldownText.gameObject.SetActive(false);
        }
        // The text is set even when hidden, for example "0 " followed by the localized turns word.
        m_CooldownText.text = amount.ToString() + " " + BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("turnsText");
    }

    public Button Button {
        get { return m_Button; }
    }

    public bool IsInteractable{
        get{
            return isInteractable;
        }
        set{
            isInteractable = value;
            m_Button.interactable = value;
            UpdateVisual();
        }
    }

    // Limit Break stuff
    public void IsLimitBreak(bool active)
    {
        isLimitBreak = active;
        UpdateVisual();
    }

    private void UpdateVisual()
    {
        if (isInteractable) {
            if (isLimitBreak) {
                m_RawImage.gameObject.SetActive(true);
                m_RawImage.texture = m_RainbowTexture;
            }
            else {
                m_RawImage.gameObject.SetActive(false);
                m_RawImage.texture = null;
                m_RawImage.color = Color.white;
            }
        }
        else {
            m_RawImage.gameObject.SetActive(false);
            // A disabled button hides the overlay and tints it gray but keeps whatever texture it
            // had.
            m_RawImage.color = Color.gray;
        }
    }

    public void SetText (string text) {
        m_NameText.text = text;
        // RenderText must be assigned before this is called, since both texts are written.
        renderText.text = text;
    }

    public Text nameText {
        get { return m_NameText; }
    }
    public RawImage RawImage {
        get { return m_RawImage; }
    }
    public Text RenderText {
        set { renderText = value; }
    }
}
