using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class TopicButton : MonoBehaviour
{
    [SerializeField]
    private Button m_Button;

    [SerializeField]
    private Text m_Text;

    [SerializeField]
    private Image m_BgImage;

    [SerializeField]
    private Image m_BorderImage;

    public Button Button => m_Button;

    Topic assignedTopic;

    // Use this for initialization
    private void Start() { }

    // Update is called once per frame
    private void Update() { }

    /// <summary>
    /// Creates the button
    /// </summary>
    /// <param name="t">The topic data</param>
    public void Init(Topic t)
    {
        m_Text.text = t.name;
    }

    /// <summary>
    /// Creates the button
    /// </summary>
    /// <param name="t">The topic data</param>
    public void Init(Topic t, UnityEngine.Events.UnityAction unityAction, bool buttonActive)
    {
        if (t != null)
        {
            m_Text.text = LocalizationService.Instance.GetXMLLocalizedText(t.assetName);
        }

        if (t.isUnlocked)
        {
            assignedTopic = t;
            m_Button.interactable = buttonActive;
            m_Button.onClick.RemoveAllListeners();
            m_Button.onClick.AddListener(unityAction);
            if (! buttonActive)
                SetButtonDisabled();
        }
        else
        {
            SetButtonDisabled();
        }
    }

    /// <summary>
    /// Disables the TopicButton gameObject and turns it transparent
    /// </summary>
    public void SetButtonDisabled()
    {
        m_Button.enabled = false;
        m_Button.interactable = false;

        float circleColor = ObriTroUtilities.Remap(200, 0, 255, 0, 1);

        Color transparentColor = new Color(
            circleColor,
            circleColor,
            circleColor,
            ObriTroUtilities.Remap(128, 0, 255, 0, 1)
        );
        m_Text.color = transparentColor;
        m_BorderImage.color = transparentColor;
    }
}
