/*
 * A non-interactive subheader row that stores its ID and shows localized text; the base class's
 * empty save methods are left as they are.
 */
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class SettingSubheader : SettingBase
{
    [SerializeField]
    private Text m_SettingSubheader;
    
    public void Init(int settingID, string subheaderTitle)
    {
        m_SettingID = settingID;
        m_SettingSubheader.text = LocalizationService.Instance.GetLocalizedText(subheaderTitle);
    }
}
