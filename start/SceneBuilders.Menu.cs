using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Events.UnityEventTools;

public static partial class SceneBuilders
{
    /// <summary>The screens behind the main menu (and the VN menu and the town, which open load and options).</summary>
    private static void MenuPopups()
    {
        Host.RegisterPrefab("Popup/EditCharacterNameCanvas", EditCharacterNameCanvas);
        Host.RegisterPrefab("Popup/LoadGameCanvas", LoadGameCanvas);
        Host.RegisterPrefab("Popup/OptionsCanvas", OptionsCanvas);
        Host.RegisterPrefab("Popup/LoadingMessageCanvas", LoadingMessageCanvas);
        Host.RegisterPrefab("Popup/DebugInfo", DebugInfo);
        ExtrasPopups();
    }

    /// <summary>The new game's name field, the Easy/Normal toggles (Easy on, in one group) and OK/Cancel, wired as the
    /// prefab wires them; the input manager on the root lists the toggles (the code unlinks Normal's down).</summary>
    private static GameObject EditCharacterNameCanvas()
    {
        GameObject prefab = Host.Prefab("EditCharacterNameCanvas");
        prefab.AddComponent<Canvas>();
        var input = prefab.AddComponent<InputManager>();
        var edit = prefab.AddComponent<EditCharacterName>();
        var field = Child(prefab, "InputField").AddComponent<InputField>();
        AddVoidPersistentListener(field.onValueChanged, edit.OnValueChanged);
        AddVoidPersistentListener(field.onEndEdit, edit.OnEndEdit);
        Set(edit, "inputField", field);
        var group = prefab.AddComponent<ToggleGroup>();
        foreach (string name in new[] { "easyToggle", "normalToggle" })
        {
            GameObject toggleObject = Child(prefab, name);
            toggleObject.transform.localPosition = new Vector3(0, name == "easyToggle" ? 0 : -40, 0);
            var toggle = toggleObject.AddComponent<Toggle>();
            toggle.isOn = name == "easyToggle";
            toggle.group = group;
            AddVoidPersistentListener(toggle.onValueChanged, edit.OnToggleMode);
            Set(edit, name, toggle);
            input.navButtons.Add(NavButton(toggleObject));
        }
        Set(edit, "okButton", TextButton(prefab, "OK", edit.SaveName));
        Set(edit, "cancelButton", TextButton(prefab, "Cancel", edit.Close));
        return prefab;
    }

    /// <summary>The slot screen (new game, load, New Game+): its title, the close button, nine page tabs with their
    /// highlights, and the page template (inactive, under the scroll view's content) that LoadGame copies nine times;
    /// each page copies six slots into its left and right columns. The code wires the slots.</summary>
    private static GameObject LoadGameCanvas()
    {
        GameObject prefab = Host.Prefab("LoadGameCanvas");
        prefab.AddComponent<Canvas>();
        prefab.AddComponent<InputManager>();
        var load = prefab.AddComponent<LoadGame>();
        Set(load, "titleText", Child(prefab, "Title").AddComponent<Text>());
        AddPersistentListener(Child(prefab, "Close").AddComponent<Button>().onClick, load.OnSelectClose);
        var highlights = new List<Image>();
        Set(load, "currentPageHighlights", highlights);
        GameObject tabs = Child(prefab, "Pages");
        for (int page = 1; page <= 9; page++)
        {
            GameObject tab = Child(tabs, "Page" + page);
            AddIntPersistentListener(tab.AddComponent<Button>().onClick, load.OnPageChange, page);
            Image highlight = Child(tab, "Highlight").AddComponent<Image>();
            highlight.enabled = false;
            highlights.Add(highlight);
        }

        ScrollRect scrollRect = ScrollView(prefab, "Scroll");
        GameObject pageSource = Child(scrollRect.content.gameObject, "Page");
        pageSource.SetActive(false);
        var page0 = pageSource.AddComponent<LoadGamePage>();
        Set(page0, "slotAsset", Slot());
        Set(page0, "scrollRect", scrollRect);
        Set(page0, "leftSlotsParent", Child(pageSource, "Left").transform);
        Set(page0, "rightSlotsParent", Child(pageSource, "Right").transform);
        Set(load, "pageObjSource", pageSource);
        return prefab;
    }

    /// <summary>A save slot: its button, the scroller that brings its page into view, and the texts and images that
    /// SlotComponentsHolder fills (no chibi or border art).</summary>
    private static GameObject Slot()
    {
        GameObject slot = Host.Prefab("Slot");
        slot.AddComponent<Button>();
        slot.AddComponent<LoadGamePageScroller>();
        var holder = slot.AddComponent<SlotComponentsHolder>();
        foreach (string text in new[] { "charaName", "date", "rTime", "rDate", "noDataText", "slotNoText", "NGPlusText" })
            Set(holder, text, Child(slot, text).AddComponent<Text>());
        GameObject panel = Child(slot, "imgPanel");
        Set(holder, "imgPanel", panel);
        Set(holder, "grillImg", Child(panel, "Grill").AddComponent<Image>());
        Set(holder, "starDifficulty", Child(slot, "starDifficulty"));
        Set(holder, "borderImage", slot.AddComponent<Image>());
        return slot;
    }

    /// <summary>Options: the Gameplay tab (every setting is in its list) and the Mods tab in one group, both off until
    /// Init switches Gameplay on, which spawns the settings list under the sub-settings parent; Apply, Default and
    /// Back below them. The input manager on the root gets the list's buttons as a section.</summary>
    private static GameObject OptionsCanvas()
    {
        GameObject prefab = Host.Prefab("OptionsCanvas");
        prefab.AddComponent<Canvas>();
        prefab.AddComponent<InputManager>();
        var options = prefab.AddComponent<OptionsController>();
        Set(options, "m_SubSettingsParent", Child(prefab, "SubSettings").transform);
        Set(options, "m_AllSettings", SettingsList());
        Set(options, "m_ModSettingsObj", ModsSettings());
        var tabs = Child(prefab, "Tabs").AddComponent<ToggleGroup>();
        foreach (string tab in new[] { "Gameplay", "Mod" })
        {
            var toggle = Child(tabs.gameObject, tab).AddComponent<Toggle>();
            toggle.group = tabs;
            AddIntPersistentListener(toggle.onValueChanged, options.OpenSubSettings, tab == "Gameplay" ? 0 : 3);
            Set(options, "m_" + tab + "MenuToggle", toggle);
        }
        GameObject bottom = Child(prefab, "BottomButtons");
        Set(options, "bottomButtons", bottom);
        AddPersistentListener(Child(bottom, "Apply").AddComponent<Button>().onClick, options.SaveSettings);
        AddPersistentListener(Child(bottom, "Default").AddComponent<Button>().onClick, options.DefaultSettings);
        AddPersistentListener(Child(bottom, "Back").AddComponent<Button>().onClick, options.Close);
        return prefab;
    }

    /// <summary>The settings list: a scroll view and the spawner with its four templates (header, subheader, a
    /// choicer with its arrows, a slider whose bar reports its drags).</summary>
    internal static GameObject SettingsList()
    {
        GameObject header = Host.Prefab("Header");
        Set(header.AddComponent<SettingHeader>(), "m_SettingHeader", header.AddComponent<Text>());
        GameObject subheader = Host.Prefab("Subheader");
        Set(subheader.AddComponent<SettingSubheader>(), "m_SettingSubheader", subheader.AddComponent<Text>());

        GameObject choicer = Host.Prefab("Choicer");
        var choice = choicer.AddComponent<SettingChoicer>();
        GameObject layout = Child(choicer, "Layout");
        layout.AddComponent<ContentSizeFitter>();
        layout.AddComponent<HorizontalLayoutGroup>();
        Set(choice, "m_SettingTitle", Child(choicer, "Title").AddComponent<Text>());
        Set(choice, "m_ChoiceText", Child(layout, "Choice").AddComponent<Text>());
        Set(choice, "m_Button", choicer.AddComponent<Button>());
        AddPersistentListener(Child(choicer, "Prev").AddComponent<Button>().onClick, choice.Prev);
        AddPersistentListener(Child(choicer, "Next").AddComponent<Button>().onClick, choice.Next);

        GameObject slider = Host.Prefab("Slider");
        var sliding = slider.AddComponent<SettingSlider>();
        Set(sliding, "m_SettingTitle", Child(slider, "Title").AddComponent<Text>());
        var bar = Child(slider, "Bar").AddComponent<Slider>();
        AddObjectPersistentListener(bar.onValueChanged, sliding.OnValueChanged, bar);
        Set(sliding, "m_SettingSlider", bar);
        Set(sliding, "m_Button", slider.AddComponent<Button>());

        GameObject panel = Host.Prefab("AllSettings");
        var scroll = panel.AddComponent<ScrollRect>();
        scroll.content = (RectTransform)Child(panel, "Content").transform;
        var spawner = panel.AddComponent<SettingsSpawner>();
        Set(spawner, "m_ScrollRect", scroll);
        Set(spawner, "m_SettingHeader", header);
        Set(spawner, "m_SettingSubheader", subheader);
        Set(spawner, "m_SettingChoicer", choicer);
        Set(spawner, "m_SettingSlider", slider);
        return panel;
    }

    /// <summary>The Mods tab: the mods' rows (a row template with its install toggle and priority arrows; the rows
    /// list the mods from the last, so Up swaps with the next mod and Down with the one before), the chosen
    /// mod's description, and Apply, Toggle all, Refresh and Upload.</summary>
    private static GameObject ModsSettings()
    {
        GameObject row = Host.Prefab("ModRow");
        var item = row.AddComponent<ModItemHandler>();
        AddPersistentListener(row.AddComponent<Button>().onClick, item.ShowDetails);
        item.toggleBox = Child(row, "Toggle").AddComponent<Toggle>();
        item.toggleBox.isOn = true;
        AddObjectPersistentListener(item.toggleBox.onValueChanged, item.OnCheckBoxClick, item.toggleBox);
        item.upPrioButton = Child(row, "Up").AddComponent<Button>();
        AddIntPersistentListener(item.upPrioButton.onClick, item.SetPriority, 1);
        item.downPrioButton = Child(row, "Down").AddComponent<Button>();
        AddIntPersistentListener(item.downPrioButton.onClick, item.SetPriority, -1);
        item.priorityText = Child(row, "Priority").AddComponent<Text>();
        item.modNameText = Child(row, "Name").AddComponent<Text>();

        GameObject panel = Host.Prefab("ModsSettings");
        var mods = panel.AddComponent<ModsSettingsScript>();
        Set(mods, "descriptionText", Child(panel, "Description").AddComponent<Text>());
        Set(mods, "modsContentContainer", Child(panel, "Rows"));
        Set(mods, "modsContentRow", row);
        AddPersistentListener(Child(panel, "Apply").AddComponent<Button>().onClick, mods.ApplyModOrder);
        AddPersistentListener(Child(panel, "ToggleAll").AddComponent<Button>().onClick, mods.ToggleAll);
        AddPersistentListener(Child(panel, "Refresh").AddComponent<Button>().onClick, mods.RefreshModList);
        AddPersistentListener(Child(panel, "Upload").AddComponent<Button>().onClick, mods.UploadMod);
        return panel;
    }

    /// <summary>A message while something loads, and its OK button, shown once loaded (the code wires it).</summary>
    private static GameObject LoadingMessageCanvas()
    {
        GameObject prefab = Host.Prefab("LoadingMessageCanvas");
        prefab.AddComponent<Canvas>();
        prefab.AddComponent<InputManager>();
        var message = prefab.AddComponent<LoadingMessageCanvasScript>();
        Set(message, "textComponent", Child(prefab, "Text").AddComponent<Text>());
        GameObject sub = Child(prefab, "SubText");
        sub.SetActive(false);
        Set(message, "subTextComponent", sub.AddComponent<Text>());
        Set(message, "buttonComponent1", TextButton(prefab, "OK"));
        return prefab;
    }

    /// <summary>The debug panel (kept across scenes): the scene's debug values, Copy and Minimize, the minimized
    /// view's Maximize, the debug build's rows (add a variable, load a VN scene, the campaign test map, the voice
    /// volume) and the mod upload.</summary>
    private static GameObject DebugInfo()
    {
        GameObject prefab = Host.Prefab("DebugInfo");
        prefab.AddComponent<Canvas>();
        var debug = prefab.AddComponent<DebugInfoController>();
        debug.DebugPanel = Child(prefab, "DebugPanel");
        Set(debug, "debugText", Child(debug.DebugPanel, "Text").AddComponent<Text>());
        foreach (string note in new[] { "copiedText", "addedText", "volumeModText" })
            Set(debug, note, Child(debug.DebugPanel, note).AddComponent<Text>());
        AddPersistentListener(Child(debug.DebugPanel, "Copy").AddComponent<Button>().onClick, debug.CopyToClipboard);
        AddPersistentListener(Child(debug.DebugPanel, "Minimize").AddComponent<Button>().onClick, debug.MinimizePanel);
        debug.MaximizeButtonPanel = Child(prefab, "Maximized");
        AddPersistentListener(debug.MaximizeButtonPanel.AddComponent<Button>().onClick, debug.MaximizePanel);
        debug.AddVariableObject = Child(debug.DebugPanel, "AddVariable");
        debug.variableToAdd = debug.AddVariableObject.AddComponent<InputField>();
        AddPersistentListener(Child(debug.AddVariableObject, "Add").AddComponent<Button>().onClick, debug.AddVariableClick);
        debug.LoadSceneObject = Child(debug.DebugPanel, "LoadScene");
        debug.sceneToLoad = debug.LoadSceneObject.AddComponent<InputField>();
        AddPersistentListener(Child(debug.LoadSceneObject, "Load").AddComponent<Button>().onClick, debug.LoadSceneClick);
        debug.LoadCampaignObject = Child(debug.DebugPanel, "LoadCampaign");
        AddPersistentListener(debug.LoadCampaignObject.AddComponent<Button>().onClick, debug.LoadCampaginClick);
        debug.ModifyVolumeObject = Child(debug.DebugPanel, "ModifyVolume");
        debug.volumeText = debug.ModifyVolumeObject.AddComponent<InputField>();
        debug.SteamUploadButton = Child(debug.DebugPanel, "Upload");
        AddPersistentListener(debug.SteamUploadButton.AddComponent<Button>().onClick, debug.UploadMod);
        return prefab;
    }

    /// <summary>The scene's debug values, which the debug panel lists.</summary>
    internal static void DebugObject<T>() where T : Component
    {
        new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
