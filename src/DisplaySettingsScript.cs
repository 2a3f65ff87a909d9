
/*
 * Holds references to the display settings controls: screen mode, texture quality, resolution and
 * language toggles, plus their windows. When enabled outside mainMenuScene, it hides the texture
 * quality, language and resolution windows and shows the not-available text for each one. In the
 * main menu it changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class DisplaySettingsScript : MonoBehaviour
{
    public Toggle m_FullScreenDisplay;
    public Toggle m_WindowScreenDisplay;

    [Space]
    public Toggle m_HighTQualityToggle;
    public Toggle m_MidTQualityToggle;
    public Toggle m_LowTQualityToggle;


    [Space]
    public ScreenResoToggleScript m_ScreenResolutionToggle;
    public RectTransform m_ScreenResoTogglesTransform;
    
    [Space]
    public LanguageToggleScript  m_LanguageToggle;
    public RectTransform m_LanguageToggleTransform;

    [Space]
    public GameObject m_TextureQualWindow;
    public GameObject m_LangWindow;
    public GameObject m_ResWindow;

    public GameObject m_TextureNotAvailText;
    public GameObject m_LangNotAvailText;
    public GameObject m_ResNotAvailText;

    /// <summary>
    /// Hidden from the Inspector; both lists start empty.
    /// </summary>
    [HideInInspector]
    public List<ScreenResoToggleScript> m_ResolutionToggles = new List<ScreenResoToggleScript>();
    [HideInInspector]
    public List<LanguageToggleScript> m_LangToggles = new List<LanguageToggleScript>();

    private void OnEnable()
    {
        // Nothing is re-enabled on the main-menu path, so the windows keep whatever active state
        // they already had.
        if (SceneService.Instance.CurrentScene != "mainMenuScene")
        {
            m_TextureQualWindow.SetActive(false);
            m_TextureNotAvailText.SetActive(true);

            m_LangWindow.SetActive(false);
            m_LangNotAvailText.SetActive(true);

            m_ResWindow.SetActive(false);
            m_ResNotAvailText.SetActive(true);
        }
    }
}
