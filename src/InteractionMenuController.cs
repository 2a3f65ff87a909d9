/*
 * A popup menu that clones one button per InteractionData from a template and places its panel at
 * the anchors and position of a given RectTransform. Start points the canvas at the popup camera
 * and hides the template; Close pops the topmost popup.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class InteractionMenuController : MonoBehaviour
{

    [SerializeField]
    private InteractionButton m_InteractionButtonTemplate;
    [SerializeField]
    private RectTransform m_ButtonContainer;
    [SerializeField]
    private GameObject m_MenuPanelObject;

    private List<InteractionButton> interactionButtons = new List<InteractionButton>();

    void Start ()
	{
        GetComponent<Canvas>().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;
        m_InteractionButtonTemplate.gameObject.SetActive(false);
	}

    /// <summary>
    /// The anchor copy sits inside the loop, so it repeats with the same values for each button,
    /// and an empty list leaves the panel unmoved. Buttons from earlier Init calls stay in
    /// interactionButtons and in the container.
    /// </summary>
    public void Init(List<InteractionData> interactions, RectTransform rectTransform)
    {
        foreach (var interaction in interactions)
        {
            // Cloning from the component returns the clone's InteractionButton, which is activated
            // here because the template is switched off in Start.
            InteractionButton temp = Instantiate(m_InteractionButtonTemplate, m_ButtonContainer);
            temp.gameObject.SetActive(true);
            temp.Init(interaction);
            interactionButtons.Add(temp);

            m_MenuPanelObject.GetComponent<RectTransform>().anchorMax = rectTransform.anchorMax;
            m_MenuPanelObject.GetComponent<RectTransform>().anchorMin = rectTransform.anchorMin;
            m_MenuPanelObject.GetComponent<RectTransform>().anchoredPosition = rectTransform.anchoredPosition;
        }
    }

	public void Close()
	{
        BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup();
	}
}
