/*
 * Labels a settings header by storing its ID and showing its localized title.
 */
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class SettingHeader : SettingBase
{
    [SerializeField]
    private Text m_SettingHeader;
    
    public void Init(int settingID, string headerTitle)
    {
        m_SettingID = settingID;
        // headerTitle is a localization key, not the text that is displayed.
        m_SettingHeader.text = LocalizationService.Instance.GetLocalizedText(headerTitle);
    }
}
