/*
 * A settings row that cycles through labelled choices. Init reads the stored choice under the
 * versioned key and keeps a copy for ResetSettings; ScreenResolution is stored as a string and
 * TextureQualityLevel as a remapped int. While the row's button is selected, Update binds the left
 * and right arrows to Prev and Next, and it unbinds them on deselect. SaveSettings writes the
 * choice back with the same encodings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using ObriTro;

public class SettingChoicer : SettingBase
{
    [SerializeField]
    private Text m_SettingTitle;
    [SerializeField]
    private Text m_ChoiceText;
    [SerializeField]
    private Button m_Button;

    InputManager m_inputManager;
    /// <summary>
    /// Keys serve as positions: Next and Prev wrap within 0..Count-1 and index the dictionary
    /// directly, so it needs exactly those keys.
    /// </summary>
    private Dictionary<int, string> m_Choices;
    private int m_CurrentChoice;
    private int m_OrigChoice;
    private string m_PrefKey;

    public Button GetButton {
        get { return m_Button; }
    }

    /// <summary>
    /// The didReg flag makes binding and unbinding happen once per change of selection, not every
    /// frame.
    /// </summary>
    void Update() {
        if (m_Button.GetComponent<SelectionHandler>())
        {
            if (m_Button.GetComponent<SelectionHandler>().isSelected && !didReg) {
                didReg = true;
                StartCoroutine(DelayedRegister());
            }
            if (!m_Button.GetComponent<SelectionHandler>().isSelected && didReg) {
                didReg = false;
                m_inputManager.RemoveFunction(KBKeyTypes.OnLeftArrowKeyPressed);
                m_inputManager.RemoveFunction(KBKeyTypes.OnRightArrowKeyPressed);
            }
        }
    }

    bool didReg = false;
    System.Collections.IEnumerator DelayedRegister() {
        yield return new WaitForEndOfFrame();
        m_inputManager.AssignFunctions(KBKeyTypes.OnLeftArrowKeyPressed, Prev, "");
        m_inputManager.AssignFunctions(KBKeyTypes.OnRightArrowKeyPressed, Next, "");
    }
    public void Init(int settingID, string prefKey, string title, Dictionary<int, string> choices, int defaultChoice = 0, InputManager inputManager = null)
    {
        m_inputManager = inputManager;
        m_SettingID = settingID;
        m_PrefKey = GameData.PLAYER_PREFS_VERSION + prefKey;
        m_SettingTitle.text = LocalizationService.Instance.GetLocalizedText(title);
        if (m_PrefKey == GameData.PLAYER_PREFS_VERSION + "ScreenResolution")
        {
            int val;
            // A value that cannot be parsed leaves val at 0.
            Int32.TryParse(PlayerPrefs.GetString(m_PrefKey, defaultChoice.ToString()), out val);
            m_CurrentChoice = val;
        }
        else if (m_PrefKey == GameData.PLAYER_PREFS_VERSION + "TextureQualityLevel")
        {
            if (PlayerPrefs.HasKey(m_PrefKey))
            {
                // Mapping from stored level to choice: 0 gives choice 2, 5 gives choice 0, and any
                // other value gives choice 1. This is the inverse of SaveSettings, so a stored 3
                // becomes choice 1 and is saved back as 3.
                int val = PlayerPrefs.GetInt(m_PrefKey);
                if (val == 0)
                    m_CurrentChoice = 2;
                else if (val == 5)
                    m_CurrentChoice = 0;
                else
                    m_CurrentChoice = 1;
            }
            else
                m_CurrentChoice = defaultChoice;
        }
        else
        {
            m_CurrentChoice = PlayerPrefs.GetInt(m_PrefKey, defaultChoice);
            // A negative stored language index is clamped to the first choice.
            if (m_PrefKey == GameData.PLAYER_PREFS_VERSION + "LanguageSelected" && m_CurrentChoice < 0)
            {
                m_CurrentChoice = 0;
            }
        }
        // Kept so that ResetSettings can return to the value that was loaded.
        m_OrigChoice = m_CurrentChoice;

        m_Choices = choices;
        m_ChoiceText.text = m_Choices[m_CurrentChoice];
        Canvas.ForceUpdateCanvases();
        var layoutParent = m_ChoiceText.transform.parent;
        // After one forced layout pass, the layout components are disabled, so the row keeps that
        // size when later choice texts replace the label.
        layoutParent.GetComponent<ContentSizeFitter>().enabled = false;
        layoutParent.GetComponent<HorizontalLayoutGroup>().enabled = false;
    }

    public void Next()
    {
        // The row is marked changed even when a full cycle returns to the original choice.
        m_CurrentChoice = m_CurrentChoice + 1;
        DidSettingChanged = true;
        if (m_CurrentChoice >= m_Choices.Count)
        {
            m_CurrentChoice = 0;
        }
        m_ChoiceText.text = m_Choices[m_CurrentChoice];
    }

    public void Prev()
    {
        m_CurrentChoice = m_CurrentChoice - 1;
        DidSettingChanged = true;
        if (m_CurrentChoice < 0)
        {
            m_CurrentChoice = m_Choices.Count - 1;
        }
        m_ChoiceText.text = m_Choices[m_CurrentChoice];
    }

    public override void SaveSettings()
    {
        if (m_PrefKey == GameData.PLAYER_PREFS_VERSION + "ScreenResolution")
        {
            PlayerPrefs.SetString(m_PrefKey, m_CurrentChoice.ToString());
        }
        else if (m_PrefKey == GameData.PLAYER_PREFS_VERSION + "TextureQualityLevel")
        {
            int toSave = 3;
            switch (m_CurrentChoice)
            {
                case 0:
                    toSave = 5;
                    break;
                case 2:
                    toSave = 0;
                    break;
                default:
                    toSave = 3;
                    break;
            }
            PlayerPrefs.SetInt(m_PrefKey, toSave);
            // The flag is raised on every save of this row, whether or not the choice changed.
            OptionsController.TextureQualityChanged = true;
        }
        else
        {
            PlayerPrefs.SetInt(m_PrefKey, m_CurrentChoice);
        }

        
    }

    /// <summary>
    /// val must be a boxed int. This does not mark the row as changed.
    /// </summary>
    public override void SetDefault(object val)
    {
        m_CurrentChoice =  (int)val;
        m_ChoiceText.text = m_Choices[m_CurrentChoice];
    }

    public override void ResetSettings()
    {
        m_CurrentChoice = m_OrigChoice;
        m_ChoiceText.text = m_Choices[m_CurrentChoice];
    }
}
