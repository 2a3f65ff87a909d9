/*
 * A settings row for a float value, saved under the versioned key. Init loads the stored value, or
 * defaultValue if none, and keeps a copy for ResetSettings. OnValueChanged records the slider
 * value and, for volume rows, sends it straight to SoundService so it is heard before saving.
 * While the row's button is selected, arrow keys step the value by 0.1 within 0..1, using the same
 * binding scheme as SettingChoicer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using TMPro;
using ObriTro;

public class SettingSlider : SettingBase
{
    [SerializeField]
    private Text m_SettingTitle;
    [SerializeField]
    private Slider m_SettingSlider;


    [SerializeField]
    private Button m_Button;

    InputManager m_InputManager;
    private float m_CurrentValue;
    private float m_OrigValue;
    private string m_PrefKey;
    private bool m_IsVol;

    public Button GetButton {
        get { return m_Button; }
    }

    void Update() {
        if (m_Button.GetComponent<SelectionHandler>())
        {
            if (m_Button.GetComponent<SelectionHandler>().isSelected && !didReg) {
                didReg = true;
                StartCoroutine(DelayedRegister());
            }
            if (!m_Button.GetComponent<SelectionHandler>().isSelected && didReg) {
                didReg = false;
                m_InputManager.RemoveFunction(KBKeyTypes.OnLeftArrowKeyPressed);
                m_InputManager.RemoveFunction(KBKeyTypes.OnRightArrowKeyPressed);
            }
        }
    }

    bool didReg = false;
    System.Collections.IEnumerator DelayedRegister() {
        yield return new WaitForEndOfFrame();
        m_InputManager.AssignFunctions(KBKeyTypes.OnLeftArrowKeyPressed, Decrease, "");
        m_InputManager.AssignFunctions(KBKeyTypes.OnRightArrowKeyPressed, Increase, "");
    }
    public void Init(int settingID, string prefKey, bool isVol, string title, float defaultValue = 1f, InputManager inputManager = null)
    {
        m_InputManager = inputManager;
        m_SettingID = settingID;
        // The key is stored without the version prefix because the volume switch compares it with
        // bare names; the prefix is added on each read and write.
        m_PrefKey = prefKey;
        m_IsVol = isVol;

        m_SettingTitle.text = LocalizationService.Instance.GetLocalizedText(title);

        m_CurrentValue = PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + m_PrefKey, defaultValue);
        m_OrigValue = m_CurrentValue;
        m_SettingSlider.SetValue(m_CurrentValue);
    }

    public void OnValueChanged(Slider slider)
    {
        DidSettingChanged = true;

        m_CurrentValue = slider.value;
        var service = SoundService.Instance;
        if (m_IsVol)
        {
            // A key not in this list changes only m_CurrentValue and plays no sound.
            switch (m_PrefKey)
            {
                case "MasterVolume":
                    service.OnMasterVolumeChanged(m_CurrentValue);
                    break;
                case "BGMVolume":
                    service.OnBGMVolumeChanged(m_CurrentValue);
                    break;
                case "SFXVolume":
                    service.OnSFXVolumeChanged(m_CurrentValue);
                    break;
                case "VoiceVolume":
                    service.OnVoiceVolumeChanged(m_CurrentValue);
                    break;
                case "AmelieVolume":
                    service.OnAmelieVolumeChanged(m_CurrentValue);
                    break;
                case "BeatriceVolume":
                    service.OnBeatriceVolumeChanged(m_CurrentValue);
                    break;
                case "GiselleVolume":
                    service.OnGiselleVolumeChanged(m_CurrentValue);
                    break;
                case "KamalaVolume":
                    service.OnKamalaVolumeChanged(m_CurrentValue);
                    break;
                case "VelVolume":
                    service.OnVelVolumeChanged(m_CurrentValue);
                    break;
                case "SquireVolume":
                    service.OnSquireVolumeChanged(m_CurrentValue);
                    break;
                case "HughVolume":
                    service.OnHughVolumeChanged(m_CurrentValue);
                    break;
                case "OthersVolume":
                    service.OnOthersVolumeChanged(m_CurrentValue);
                    break;
            }
        }
    }

    public override void SaveSettings()
    {
        PlayerPrefs.SetFloat(GameData.PLAYER_PREFS_VERSION + m_PrefKey, m_CurrentValue);
    }

    public void Increase() {
        // The step is clamped: 0.95 + 0.1 gives 1.05, which becomes 1. The value goes through
        // SetDefault, so the slider control is updated as well.
        this.SetDefault(Mathf.Clamp01(m_CurrentValue + 0.1f));
    }
    public void Decrease() {
        this.SetDefault(Mathf.Clamp01(m_CurrentValue - 0.1f));
    }
    public override void SetDefault(object val)
    {
        // val must be a boxed float; passing a boxed int throws InvalidCastException when it is
        // unboxed.
        m_CurrentValue = (float) val;
        m_SettingSlider.value = m_CurrentValue;
    }

    public override void ResetSettings()
    {
        m_CurrentValue = m_OrigValue;
        m_SettingSlider.value = m_CurrentValue;
    }
}
