/*
 * Builds the options list at runtime from the shared settings data. Init merges the ids of
 * headers, subheaders, choice bars and sliders, then spawns a prefab for each under the scroll
 * view content in ascending id order. It then links the interactive buttons for up/down navigation
 * and registers them with the input manager. Every spawned element is kept in one list, so reset,
 * defaults, save and change checks are forwarded to each of them. Screen-size and language choice
 * bars get generated option lists in place of their data strings, and static helpers filter a
 * fixed table of screen sizes to those that fit the desktop and pick the closest one.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using ObriTro;

/// <summary> super hardcoded data that init and make an opt. scroll view </summary>
public class SettingsSpawner : MonoBehaviour {
    [SerializeField] private ScrollRect m_ScrollRect;
    [SerializeField] private InputManager m_InputManager;
    [SerializeField] private GameObject m_SettingHeader;
    [SerializeField] private GameObject m_SettingSubheader;
    [SerializeField] private GameObject m_SettingSlider;
    [SerializeField] private GameObject m_SettingChoicer;

    /// <summary>
    /// Every spawned element in spawn order, headers and subheaders included; reset, default, save
    /// and change checks loop over this list.
    /// </summary>
    private List<SettingBase> m_SettingList = new List<SettingBase>();
    /// <summary>
    /// Only the choice bar and slider buttons, in spawn order; this order decides the up/down
    /// navigation chain and the input manager section.
    /// </summary>
    private List<Button> m_ButtonsToAdd = new List<Button>();
    private SettingsData m_SettingsData = new SettingsData();
    private OptionsController optionsController;

    //Resolutions Settings
    private Dictionary<int, string> m_ResolutionList = new Dictionary<int, string>();

    //Language Setting
    private Dictionary<int, string> m_LanguageList = new Dictionary<int, string>();

    private void Awake() {
        // Replaces the field's initial empty data with the loaded settings, so Init, which reads
        // from it, has to run after Awake.
        m_SettingsData = GameLoader.Instance.SettingsData;
    }

    private void OnDisable() {
        DeInitInputManagerSections();
    }

    /// <summary>   
    /// Spawn settings into the scroll view.
    /// </summary>
    public void Init() {
        // Both references are looked up from parents here, overwriting any serialized input
        // manager; if none is found, section registration is skipped.
        m_InputManager = GetComponentInParent<InputManager>();
        optionsController = GetComponentInParent<OptionsController>();
        var headers = m_SettingsData.Headers;
        var subHeaders = m_SettingsData.Subheaders;
        var choices = m_SettingsData.Choicers;
        var sliders = m_SettingsData.Sliders;

        // These lists must be filled before spawning, because SpawnSettingChoicer swaps them in
        // for the screen-size and language entries.
        InitiateScreenSizePanel();
        InitiateLangugePanel();

        // Entries marked hidden on play are left out unless the current scene is "mainMenuScene".
        // The ids of all four kinds go into one sorted list, and the loop spawns in that order, so
        // ids set the vertical order in the scroll view.
        var idList = headers.Where((data) => !data.isHiddenOnPlay || BELRENEXSingletonBase<SceneService>.Instance.CurrentScene == "mainMenuScene").Select(data => data.id).ToList();
        idList.AddRange(subHeaders.Where((data) => !data.isHiddenOnPlay || BELRENEXSingletonBase<SceneService>.Instance.CurrentScene == "mainMenuScene").Select(data => data.id));
        idList.AddRange(choices.Where((data) => !data.isHiddenOnPlay || BELRENEXSingletonBase<SceneService>.Instance.CurrentScene == "mainMenuScene").Select(data => data.id));
        idList.AddRange(sliders.Where((data) => !data.isHiddenOnPlay || BELRENEXSingletonBase<SceneService>.Instance.CurrentScene == "mainMenuScene").Select(data => data.id));
        idList.Sort();
        for (var i = 0; i <= idList[idList.Count - 1]; i++) {
            if (idList.Contains(i)) {
                var id = idList.Find(y => y == i);
                // Lookups go header, subheader, choicer, slider and stop at the first match, so an
                // id present in more than one list spawns only the earliest kind; id 3 in both
                // headers and sliders yields just a header.
                var header = headers.Find(x => x.id == id);
                SettingSubHeaderData subheader = null;
                if (header == null) {
                    subheader = subHeaders.Find(x => x.id == id);
                }
                SettingChoiceData choicer = null;
                if (subheader == null) {
                    choicer = choices.Find(x => x.id == id);
                }
                SettingSliderData slider = null;
                if (choicer == null) {
                    slider = sliders.Find(x => x.id == id);
                }
                if (header != null) {
                    SpawnSettingHeader(header.id, header.title);
                } else if (subheader != null) {
                    SpawnSettingSubheader(subheader.id, subheader.title);
                } else if (choicer != null) {
                    var choiceList = new Dictionary<int, string>();
                    // The comma-separated choices become keys 0, 1, 2 and so on with trimmed,
                    // localized labels: "Low, High" gives {0: localized Low, 1: localized High}.
                    // Fewer than two entries logs an error and spawns nothing for that id.
                    var split = choicer.choices.Split(',');
                    if (split.Length > 1) {
                        for (var x = 0; x < split.Length; x++) {
                            choiceList.Add(x, BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText(split[x].Trim()));
                        }
                        SpawnSettingChoicer(choicer.id, choicer.prefKey, choicer.title, choiceList, choicer.defaultValue);
                    } else {
                        Debug.LogError(choicer.title + " setting have no or only 1 choice.");
                    }
                } else if (slider != null) {
                    SpawnSettingSlider(slider.id, slider.prefKey, slider.isVol, slider.title, slider.defaultValue);
                }
            }
        }

        // Navigation and input sections are set only after every button exists, because both walk
        // the complete button list.
        SetupNavigation();
        InitInputManagerSections();
    }

    private void InitInputManagerSections() {
        if (!m_InputManager) {
            return;
        }

        // All the buttons' objects form a single section, and SectionUp runs right after it is
        // added.
        var sections = m_ButtonsToAdd.Select((btn) => btn.gameObject).ToList();
        m_InputManager.AddSection(sections);
        m_InputManager.SectionUp();
    }

    private void DeInitInputManagerSections() {
        if (m_InputManager) {
            m_InputManager.RemoveSections();
        }
    }

    /// <summary>
    /// Spawns a text; Mainly used to head categories.
    /// </summary>
    /// <param name="headerTitle">Self-explanatory;</param>
    private void SpawnSettingHeader(int id, string headerTitle) {
        // Each copy is appended to the scroll content, so spawn order becomes display order;
        // SetActive(true) makes it visible whatever the template's active state.
        var header = Instantiate(m_SettingHeader, m_ScrollRect.content);
        header.SetActive(true);
        var headerSetting = header.GetComponent<SettingHeader>();
        headerSetting.Init(id, headerTitle);
        m_SettingList.Add(headerSetting);
    }

    /// <summary>
    /// Spawns a text; Mainly used to subHead categories.
    /// </summary>
    /// <param name="subheaderTitle">Self-explanatory;</param>
    private void SpawnSettingSubheader(int id, string subheaderTitle) {
        var subheader = Instantiate(m_SettingSubheader, m_ScrollRect.content);
        subheader.SetActive(true);
        var subheaderSetting = subheader.GetComponent<SettingSubheader>();
        subheaderSetting.Init(id, subheaderTitle);
        m_SettingList.Add(subheaderSetting);
    }

    /// <summary>
    /// Spawn Setting Choicer Bar to Option Panel;
    /// </summary>
    /// <param name="prefKey">unique for PlayerPref</param>
    /// <param name="title">title of the setting</param>
    private void SpawnSettingChoicer(int id, string prefKey, string title, Dictionary<int, string> choices, int defVal) {
        var choicer = Instantiate(m_SettingChoicer, m_ScrollRect.content);
        choicer.SetActive(true);

        var choiceSetting = choicer.GetComponent<SettingChoicer>();
        // With a controller, pressing the choice bar's button also saves all settings through the
        // options controller.
        if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER) {
            choiceSetting.GetButton.onClick.AddListener(optionsController.SaveSettings);
        }
        m_ButtonsToAdd.Add(choiceSetting.GetButton);
        // For these two pref keys the parsed choices are discarded: screen size uses keys that are
        // table indices (such as 11 for 1920 x 1080) rather than positions, and language uses enum
        // positions.
        switch (prefKey) {
            case "ScreenResolution":
                choices = m_ResolutionList;
                break;
            case "LanguageSelected":
                choices = m_LanguageList;
                break;
        }
        choiceSetting.Init(id, prefKey, title, choices, defVal, m_InputManager);
        m_SettingList.Add(choiceSetting);
    }


    /// <summary>
    /// Spawn Setting Slider to Option Panel;
    /// </summary>
    /// <param name="prefKey">unique for PlayerPref</param>
    /// <param name="isVol">is it Volume slider or not</param>
    /// <param name="title">title of the setting</param>
    private void SpawnSettingSlider(int id, string prefKey, bool isVol, string title, float val) {
        var sliderObject = Instantiate(m_SettingSlider, m_ScrollRect.content);
        sliderObject.SetActive(true);

        var slider = sliderObject.GetComponent<SettingSlider>();
        if (GameData.INPUT_DEVICE == INPUT_DEVICE_ENUM.CONTROLLER) {
            slider.GetButton.onClick.AddListener(optionsController.SaveSettings);
        }
        m_ButtonsToAdd.Add(slider.GetButton);

        slider.Init(id, prefKey, isVol, title, val, m_InputManager);
        m_SettingList.Add(slider);
    }

    private void SetupNavigation() {
        // Builds an explicit up/down chain in which button i goes down to i+1 and up to i-1, with
        // nothing above the first or below the last. With three buttons, the middle one links to
        // both neighbours and each end links to one.
        for (int i = 0; i < m_ButtonsToAdd.Count; i++) {
            Navigation customNav = new Navigation {
                mode = Navigation.Mode.Explicit,
                selectOnDown = i + 1 >= m_ButtonsToAdd.Count ? null : m_ButtonsToAdd[i + 1],
                selectOnUp = i - 1 < 0 ? null : m_ButtonsToAdd[i - 1]
            };

            m_ButtonsToAdd[i].navigation = customNav;
        }
    }

    public void ResetSettings() {
        // Forwards to every spawned element, headers included.
        foreach (var setting in m_SettingList) {
            setting.ResetSettings();
        }
    }

    public void SetDefault() {
        // Nothing changes unless the popup is confirmed; cancelling runs an empty callback.
        BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(() => {
            foreach (var setting in m_SettingList) {
                // Each element is matched by its setting id against choicers first, then sliders;
                // headers and subheaders match neither and are skipped. The defaults are then
                // written out by SaveSettings.
                var choice = m_SettingsData.Choicers.Find((x) => x.id == setting.m_SettingID);
                if (choice != null) {
                    setting.SetDefault(choice.defaultValue);
                    continue;
                }
                var slider = m_SettingsData.Sliders.Find((x) => x.id == setting.m_SettingID);
                if (slider != null) {
                    setting.SetDefault(slider.defaultValue);
                }
            }
            SaveSettings();
        }, () => { }, BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("setDefaultText"));
    }

    public void SaveSettings() {
        foreach (var setting in m_SettingList) {
            setting.SaveSettings();
        }
        // Writes the values each setting stored in PlayerPrefs to disk.
        PlayerPrefs.Save();
        // After saving, the input device becomes MOUSE_KB when the hints are off (mouse and
        // keyboard) and CONTROLLER otherwise; the changed flag is true when this differs from the
        // previous device.
        GameData.INPUT_DEVICE = BELRENEXSingletonBase<InputService>.Instance.CurrentControllerType() == ControllerType.Off ? INPUT_DEVICE_ENUM.MOUSE_KB : INPUT_DEVICE_ENUM.CONTROLLER;
        BELRENEXSingletonBase<InputService>.Instance.didInputDeviceChanged = BELRENEXSingletonBase<InputService>.Instance.prevInputDevice == GameData.INPUT_DEVICE ? false : true;
    }

    public bool DidSettingsChanged() {
        // True as soon as any spawned element reports a change.
        return m_SettingList.Any(setting => setting.DidSettingChanged);
    }

    private void InitiateLangugePanel() {
        // Initiates languaga list if it hasn't been filled yet.
        if (m_LanguageList.IsNullOrEmpty()) {
            // One entry per Language enum value, keyed 0 to count minus 1, with each key cast back
            // to the enum to get its abbreviation.
            for (var i = 0; i < System.Enum.GetValues(typeof(SqlText.Language)).Length; i++) {
                m_LanguageList.Add(i, BELRENEXSingletonBase<LocalizationService>.Instance.GetLangAbbr((SqlText.Language)i));
            }
        }
    }

    /// <summary>
    /// The table lists sizes from largest to smallest with fixed indices 13 down to 0, and only
    /// sizes no wider and no taller than the desktop are kept. A 1366 x 768 desktop keeps indices
    /// 7, 6, 5, 4, 2, 1 and 0, dropping 1152 x 864 because of its height.
    /// </summary>
    public static List<ScreenResolutionSize> getAvailableResolutions() {
        List<ScreenResolutionSize> list = new List<ScreenResolutionSize>();
        list.Add(new ScreenResolutionSize(3840, 2160, 13));
        list.Add(new ScreenResolutionSize(2560, 1440, 12));
        list.Add(new ScreenResolutionSize(1920, 1080, 11));
        list.Add(new ScreenResolutionSize(1680, 1050, 10));
        list.Add(new ScreenResolutionSize(1600, 900, 9));
        list.Add(new ScreenResolutionSize(1440, 900, 8));
        list.Add(new ScreenResolutionSize(1366, 768, 7));
        list.Add(new ScreenResolutionSize(1360, 768, 6));
        list.Add(new ScreenResolutionSize(1280, 768, 5));
        list.Add(new ScreenResolutionSize(1280, 720, 4));
        list.Add(new ScreenResolutionSize(1152, 864, 3));
        list.Add(new ScreenResolutionSize(1024, 768, 2));
        list.Add(new ScreenResolutionSize(800, 600, 1));
        list.Add(new ScreenResolutionSize(640, 480, 0));

        int getWidth = ActionSelectionScript.DesktopSize.m_Width;
        int getHeight = ActionSelectionScript.DesktopSize.m_Height;
        return list.Where(t => getHeight >= t.m_Height && getWidth >= t.m_Width).ToList();
    }

    public static bool CheckIfResolutionSupported(int index) {
        // The argument is a table index, not a list position, and it counts as supported only if
        // that size survives the desktop filter.
        return (getAvailableResolutions().FindIndex(x => x.m_index == index) != -1);
    }

    public static ScreenResolutionSize GetResolutionByIndex(int index) {
        // Returns the default value when the index is absent or has been filtered out.
        return getAvailableResolutions().Find(x => x.m_index == index);
    }

    public static ScreenResolutionSize GetOptimalScreenResolution() {
        // Without a desktop size, an error is logged and a 0 x 0 size with index 0 is returned.
        if (ActionSelectionScript.DesktopSize == null) {
            D.Error("SOMETHING MIGHT BE WRONG, CANNOT GET SCREEN RESOLUTION AT: " + Application.loadedLevelName);
            return new ScreenResolutionSize(0, 0, 0);
        }
        int getWidth = ActionSelectionScript.DesktopSize.m_Width;
        int getHeight = ActionSelectionScript.DesktopSize.m_Height;
        List<ScreenResolutionSize> resolutionList = getAvailableResolutions();
        int index = 0;
        int smallestResolutionDifference = int.MaxValue;
        for (int i = 0; i < resolutionList.Count; i++) {
            // Distance is the sum of the width and height gaps, and strict less-than keeps the
            // earlier, larger size on ties. On a 1920 x 1080 desktop, 1920 x 1080 scores 0 and
            // wins.
            int heightAndWidthDifference = Mathf.Abs(getHeight - resolutionList[i].m_Height) + Mathf.Abs(getWidth - resolutionList[i].m_Width);
            if (heightAndWidthDifference < smallestResolutionDifference) {
                smallestResolutionDifference = heightAndWidthDifference;
                index = i;
            }
        }
        return resolutionList[index];
    }

    /// <summary>
    /// Generate screen resolution size available to the monitor.
    /// </summary>
    private void InitiateScreenSizePanel() {
        // Filled only once; keys are table indices and labels read like "1920 x 1080".
        if (m_ResolutionList.IsNullOrEmpty()) {
            foreach (var resolution in getAvailableResolutions()) {
                m_ResolutionList.Add(resolution.m_index, resolution.m_Width + " x " + resolution.m_Height);
            }
        }
    }
}
