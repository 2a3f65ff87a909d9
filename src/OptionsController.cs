/*
 * Runs the options popup. Init points the canvas at the popup camera, shows the mods tab only in
 * the main menu scene, selects the gameplay tab and binds Escape, Backspace and Enter to Close,
 * DefaultSettings and SaveSettings. OpenSubSettings creates the settings panel (index 0) or the
 * mod panel (index 3) under one parent on first use, then hides whichever is not chosen.
 * SaveSettings has the panel's SettingsSpawner write PlayerPrefs, then reads those prefs back to
 * apply runtime options, resolution, language and texture reloads. Close reapplies the stored
 * volumes before closing, which discards slider previews, and the static TextureQualityChanged
 * flag carries a texture change from SettingChoicer to SaveSettings.
 */
using System;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using ObriTro;

#region Serializable Classes

/// <summary>
/// Holds a width and height plus the index that the ScreenResolution pref stores; SaveSettings
/// looks for the entry whose m_index equals the stored value and applies that size.
/// </summary>
[Serializable]
public class ScreenResolutionSize
{
    public int m_Width;
    public int m_Height;
    public int m_index;

    public ScreenResolutionSize(int _Width, int _Height, int _Index)
    {
        m_Width = _Width;
        m_Height = _Height;
        m_index = _Index;
    }
}
#endregion

public class OptionsController : MonoBehaviour
{
    /// <summary>
    /// Set by SettingChoicer.SaveSettings for the texture quality row; SaveSettings clears it and
    /// reloads asset bundles, so a change takes effect only on apply.
    /// </summary>
    public static bool TextureQualityChanged = false;
    [SerializeField]
    private Transform m_SubSettingsParent;
    /// <summary>
    /// Created by the first OpenSubSettings(0) call; SaveSettings, DefaultSettings and DownSection
    /// dereference it, so they need that call to have run first.
    /// </summary>
    private GameObject m_GameplaySubSettingObj;
    private GameObject m_DisplaySubSettingObj;
    private GameObject m_SoundSubSettingObj;
    private GameObject m_ModsSubSettingObj;

    [SerializeField, Space]
    private GameObject m_ModSettingsObj;
    [SerializeField]
    private GameObject m_AllSettings;

    [SerializeField, Space]
    private Toggle m_GameplayMenuToggle;
    [SerializeField]
    private Toggle m_DisplayMenuToggle;
    [SerializeField]
    private Toggle m_SoundMenuToggle;
    [SerializeField]
    private Toggle m_ModMenuToggle;

    private InputManager m_InputManager;
    /// <summary>
    /// Only case 3 of OpenSubSettings writes this, and OnDestroy does not persist it while it holds
    /// 3.
    /// </summary>
    private int m_OptionsLastMenuOpened = 0;
    int currentIdx = -1;

    [SerializeField]
    private GameObject bottomButtons;

    [HideInInspector]
    public UnityEvent OnSettingsSaved;

    public void Init()
    {
        this.GetComponent<Canvas>().worldCamera = PopupService.Instance.mainCamera;

        if (SceneService.Instance.CurrentScene != "mainMenuScene")
        {
            m_ModMenuToggle.gameObject.SetActive(false);
        } 
        else 
        {
            m_ModMenuToggle.gameObject.SetActive(true);
        }    

        m_GameplayMenuToggle.isOn = true;

        // The component is looked up once and reused if Init runs again.
        if (m_InputManager == null)
            m_InputManager = this.GetComponent<InputManager>();
        if (m_InputManager != null)
        {
            m_InputManager.Init(null, true);
            // Escape discards changes, Backspace restores defaults and Enter applies; each binding
            // also passes a string key along with the handler.
            m_InputManager.AssignFunctions(KBKeyTypes.OnEscapePressed, Close, "closeText");
            m_InputManager.AssignFunctions(KBKeyTypes.OnBackspacePressed, DefaultSettings, "hintDefault");
            m_InputManager.AssignFunctions(KBKeyTypes.OnEnterPressed, SaveSettings, "apply");
        }
    }

    public void SaveSettings()
    {
        // Writes the panel's values to PlayerPrefs first, so the reads below see the new values
        // rather than the previous ones.
        m_GameplaySubSettingObj.GetComponent<SettingsSpawner>().SaveSettings();

        // Booleans are stored as ints, and only 1 counts as on.
        Application.runInBackground = (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "RunInBackground") == 1);
        PopupService.Instance.ShowDebugInfo(PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "DebugInfo") == 1);

        bool DisplayMode = PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "DisplayMode") == 1;

        int val;
        // The resolution index is stored as a string; if parsing fails, TryParse leaves val at 0.
        // For a stored "2", the loop applies the entry whose m_index is 2, and if no entry
        // matches, the resolution stays as it is.
        Int32.TryParse(PlayerPrefs.GetString(GameData.PLAYER_PREFS_VERSION + "ScreenResolution", "0"), out val);

        foreach (var resoSize in SettingsSpawner.getAvailableResolutions())
        {
            if (val == resoSize.m_index)
            {
                // The third argument is Unity's fullscreen flag, so DisplayMode 1 means
                // fullscreen.
                Screen.SetResolution(resoSize.m_Width, resoSize.m_Height, DisplayMode);
                break;
            }
        }
       
        LocalizationService.Instance.RefreshLanguage();

        // Listeners run after the prefs have been applied, so they see the saved state.
        OnSettingsSaved.Invoke();

        // The flag is cleared before the reload. Resources.FindObjectsOfTypeAll also returns
        // inactive objects, so active ones refresh now and inactive ones get isSpawned cleared
        // instead.
        if (TextureQualityChanged)
        {
            TextureQualityChanged = false;
            AssetService.Instance.UnloadAllBundles(true);
            AssetBundleVariantBase[] assetBundleRefreshables = Resources.FindObjectsOfTypeAll<AssetBundleVariantBase>();
            foreach (var refreshable in assetBundleRefreshables)
            {
                if (refreshable.isActiveAndEnabled)
                    refreshable.Refresh();
                else
                    refreshable.isSpawned = false;
            }
        }

        SoundService.Instance.UpdateSourceVolumes();

        // Closes the popup on the apply path.
        Fade(true);
    }

    public void DefaultSettings()
    {
        m_GameplaySubSettingObj.GetComponent<SettingsSpawner>().SetDefault();
    }

    /// <summary>
    /// Moves the input focus one section down. When the gameplay panel has unsaved edits, it first
    /// asks whether to save: confirming saves them, declining resets them, and both paths then move
    /// down.
    /// </summary>
    public void DownSection()
    {
        if (!m_InputManager)
            return;

        var settingsHandler = m_GameplaySubSettingObj.GetComponent<SettingsSpawner>();
        // No move when the input manager reports it is at root section 0, or when the panel is
        // hidden.
        if (m_InputManager.IsInRootSection(0))
            return;

        if (!m_GameplaySubSettingObj.activeInHierarchy)
            return;

        if (settingsHandler.DidSettingsChanged())
        {
            PopupService.Instance.ShowConfirmationPopup(() =>
            {
                settingsHandler.SaveSettings();
                m_InputManager.SectionDown();
            }, () =>
            {
                settingsHandler.ResetSettings();
                m_InputManager.SectionDown();
            }, "Some of the settings have been changed. Do you wish to save?", "", "", "");
        }
        else
            m_InputManager.SectionDown();
    }

    /// <summary>
    /// Moves one section up unless the input manager is already in a leaf section.
    /// </summary>
    public void UpSection()
    {
        if (!m_InputManager)
            return;

        if (!m_InputManager.IsInLeafSection())
            m_InputManager.SectionUp();
    }

    void InitiateLangugePanel()
    {
        for (int i = 1; i < Enum.GetValues(typeof(SqlText.Language)).Length; i++)
        {
        }
    }

    /// <summary>
    /// Only index 0 (the gameplay panel) and index 3 (the mod panel) are handled, and any other
    /// index just logs an error. Each panel is instantiated from its prefab once and reactivated on
    /// later visits.
    /// </summary>
    public void OpenSubSettings(int index)
    {
        if (currentIdx != index)
        {
            currentIdx = index;
            
        }

        switch (currentIdx)
        {
            case 0:
                if (!m_GameplaySubSettingObj)
                {
                    m_GameplaySubSettingObj = GameObject.Instantiate(m_AllSettings, m_SubSettingsParent);
                    m_GameplaySubSettingObj.GetComponent<SettingsSpawner>().Init();
                }
                else
                    m_GameplaySubSettingObj.SetActive(true);

                TurnOffOtherDisplays(m_GameplaySubSettingObj);
                break;
            case 3:
                if (m_ModsSubSettingObj == null)
                    m_ModsSubSettingObj = GameObject.Instantiate(m_ModSettingsObj, m_SubSettingsParent);
                else
                    m_ModsSubSettingObj.SetActive(true);
                TurnOffOtherDisplays(m_ModsSubSettingObj);
                // Only the mods tab is recorded, so OnDestroy can tell it was the last tab opened.
                m_OptionsLastMenuOpened = index;
                break;
            default:
                Debug.LogError("SUBSETTING INDEX NOT FOUND");
                break;
        }
    }

    /// <summary>
    /// Hides every created panel except windowToRemain. The bottom buttons stay visible for all
    /// panels except the mod panel.
    /// </summary>
    private void TurnOffOtherDisplays(GameObject windowToRemain)
    {
        if (m_GameplaySubSettingObj != null && m_GameplaySubSettingObj != windowToRemain)
        {
            m_GameplaySubSettingObj.SetActive(false);
        }

        if (m_ModsSubSettingObj != null && m_ModsSubSettingObj != windowToRemain)
        {
            m_ModsSubSettingObj.SetActive(false);
        } 

        bottomButtons.SetActive(m_ModsSubSettingObj != windowToRemain);
    }

    void SetupSoundSliders(string pref, Slider slider, UnityAction<float> action)
    {
        // The stored value is set before the listener is added, so loading the initial value does
        // not invoke the action.
        slider.value = PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + pref);
        slider.onValueChanged.AddListener(action);
    }

    /// <summary>
    /// Pushes the saved volumes back into SoundService, which undoes any live previews that
    /// SettingSlider.OnValueChanged applied without saving, and then closes.
    /// </summary>
    public void Close()
    {
        SoundService serv = SoundService.Instance;
        string basePrefString = GameData.PLAYER_PREFS_VERSION;
        serv.OnMasterVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "MasterVolume"));
        serv.OnBGMVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "BGMVolume"));
        serv.OnSFXVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "SFXVolume"));
        serv.OnVoiceVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "VoiceVolume"));
        serv.OnAmelieVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "AmelieVolume"));
        serv.OnBeatriceVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "BeatriceVolume"));
        serv.OnGiselleVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "GiselleVolume"));
        serv.OnKamalaVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "KamalaVolume"));
        serv.OnVelVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "VelVolume"));
        serv.OnSquireVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "SquireVolume"));
        serv.OnHughVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "HughVolume"));
        serv.OnOthersVolumeChanged(PlayerPrefs.GetFloat(basePrefString + "OthersVolume"));
        Fade(false);
    }

    /// <summary>
    /// Does nothing when no popup is open. Otherwise it fades the main UI back in if an
    /// ActionSelectionScript exists in the scene, then closes the topmost popup.
    /// </summary>
    void Fade(bool fromApply)
    {
        var actionSelection = FindObjectOfType<ActionSelectionScript>();
        if (!PopupService.Instance.CheckIfHasPopup())
        {
            return;
        }
        if (actionSelection != null)
            actionSelection.TweenFadeMainUI(true);
        PopupService.Instance.CloseTopestPopup(false, true);
    }

    /// <summary>
    /// Clears OnSettingsSaved listeners. It saves the last opened tab to PlayerPrefs unless that
    /// tab was the mods tab, in which case it resets the field and returns without saving.
    /// </summary>
    private void OnDestroy()
    {
        OnSettingsSaved.RemoveAllListeners();
        if (m_OptionsLastMenuOpened == 3)
        {
            m_OptionsLastMenuOpened = 0;
            return;
        }
        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "OptionsLastMenuOpened", m_OptionsLastMenuOpened);
        PlayerPrefs.Save();
    }
}
