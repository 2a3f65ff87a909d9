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
        Set(edit, "okButton", LabelledButton(prefab, "OK", edit.SaveName));
        Set(edit, "cancelButton", LabelledButton(prefab, "Cancel", edit.Close));
        return prefab;
    }

    /// <summary>A button with its image and label, its click wired to the given handler.</summary>
    private static Button LabelledButton(GameObject parent, string name, UnityEngine.Events.UnityAction onClick)
    {
        GameObject go = Child(parent, name);
        go.AddComponent<Image>();
        Child(go, "Text").AddComponent<Text>();
        var button = go.AddComponent<Button>();
        AddPersistentListener(button.onClick, onClick);
        return button;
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

        GameObject scroll = Child(prefab, "Scroll");
        var scrollRect = scroll.AddComponent<ScrollRect>();
        scrollRect.viewport = (RectTransform)Child(scroll, "Viewport").transform;
        scrollRect.content = (RectTransform)Child(scrollRect.viewport.gameObject, "Content").transform;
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

    /// <summary>The scene's debug values, which the debug panel lists.</summary>
    internal static void DebugObject<T>() where T : Component
    {
        new GameObject(typeof(T).Name).AddComponent<T>();
    }
}
