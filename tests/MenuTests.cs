using System.Linq;
using ObriTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

/// <summary>Clicks and keys on the main menu and the screens behind it, as a player gives them.</summary>
public static class Menu
{
    /// <summary>The main menu up, its fade-in done and its keys live.</summary>
    public static ActionSelectionScript Up(string dir = null)
    {
        Boot.MainMenu(dir);
        var menu = Object.FindObjectOfType<ActionSelectionScript>();
        Assert.True(Host.RunUntil(() => !menu.isFading && InputService.Instance.isKBNavActive && !TransitionHandler.Instance.Transitioning, 300), "the menu's keys stayed blocked");
        return menu;
    }

    /// <summary>Clicks the named button (or toggle) under the root, then lets a frame pass.</summary>
    public static void Click(Component root, string path)
    {
        Click(root.transform.Find(path).gameObject);
    }

    /// <summary>Once no popup is fading and no input block is up, as a player waits to click.</summary>
    public static void Click(GameObject target)
    {
        Host.RunUntil(() => !PopupService.Instance.isFading && InputService.Instance.isKBNavActive, 100);
        foreach (IPointerClickHandler handler in target.GetComponents<IPointerClickHandler>())
            handler.OnPointerClick(new PointerEventData(EventSystem.current));
        Host.Frame();
    }

    /// <summary>Waits for a popup of the given controller to be up with its keys live and the fades before it done,
    /// as a player waits to click.</summary>
    public static T Screen<T>(int frames = 100) where T : Component
    {
        T screen = null;
        Assert.True(Host.RunUntil(() => (screen = PopupService.Instance.PopupStack.Select(p => p.gameObject.GetComponentInChildren<T>()).FirstOrDefault(t => t != null)) != null, frames),
            typeof(T).Name + " did not open");
        Assert.True(Host.RunUntil(() => !PopupService.Instance.isFading && InputService.Instance.isKBNavActive
            && InputService.Instance.activeManager == screen.GetComponentInChildren<InputManager>(), 100), "the screen's keys stayed blocked");
        Host.RunFrames(2);
        return screen;
    }

    /// <summary>The confirmation's question, then a click on its first (yes) or second (no) button.</summary>
    public static string Answer(bool yes)
    {
        var confirm = Screen<ConfirmationCanvasScript>();
        string question = confirm.transform.Find("Text").GetComponent<Text>().text;
        Click(confirm, yes ? "buttonComponent1" : "buttonComponent2");
        return question;
    }

    /// <summary>Main menu → New Game → the name → Normal → OK → Yes → slot 1: the intro's scene loads.</summary>
    public static string NewGame(string name = "Robin")
    {
        ActionSelectionScript menu = Up();
        Click(menu, "NewGame");
        var edit = Screen<EditCharacterName>();
        edit.transform.Find("InputField").GetComponent<InputField>().text = name;
        Click(edit, "normalToggle");
        Click(edit, "OK");
        Answer(true);
        var slots = Screen<LoadGame>();
        Assert.True(Host.RunUntil(() => slots.GetComponentInChildren<SlotComponentsHolder>() != null, 50));
        Click(slots.GetComponentInChildren<SlotComponentsHolder>().gameObject);
        return Application.persistentDataPath;
    }
}

/// <summary>Jobs 5, 7, 23-30 from the main menu, by clicks and keys.</summary>
public class MenuTests
{
    [Fact]
    public void NewGameRefusesAnEmptyNameThenStartsTheIntroInTheChosenSlot()
    {
        ActionSelectionScript menu = Menu.Up();
        Menu.Click(menu, "NewGame");
        var edit = Menu.Screen<EditCharacterName>();
        Menu.Click(edit, "OK");
        Host.RunFrames(5);
        Assert.Null(Object.FindObjectOfType<ConfirmationCanvasScript>());

        edit.transform.Find("InputField").GetComponent<InputField>().text = "Robin";
        Menu.Click(edit, "normalToggle");
        Menu.Click(edit, "OK");
        Assert.Equal("Your name is Robin." + System.Environment.NewLine + "Proceed?", Menu.Answer(true));
        var slots = Menu.Screen<LoadGame>();
        Assert.Equal("Select a slot", slots.transform.Find("Title").GetComponent<Text>().text);
        Assert.True(Host.RunUntil(() => slots.GetComponentInChildren<SlotComponentsHolder>() != null, 50));
        Menu.Click(slots.GetComponentInChildren<SlotComponentsHolder>().gameObject);

        Assert.True(Host.RunUntil(() => VNManager.Instance != null && VNManager.Instance.DefaultSayDialog.storyText.text != "", 300), "the intro did not start");
        Assert.Equal("vnScene/Intro", VNDataManager.Instance.SceneToLoad);
        Assert.Equal("Robin", PlayerDataContainer.Instance.SquireName);
        var saved = GameUtility.GetGameData().GetSaveData(1);
        Assert.Equal("Robin", saved["mcName"]);
        Assert.Equal("1", saved["difficulty"]);
    }

    [Fact]
    public void LoadGameTurnsThePagesSaysAnEmptySlotIsEmptyAndLoadsTheSavedDayInTheTown()
    {
        string dir = Menu.NewGame();
        Assert.True(Host.RunUntil(() => VNManager.Instance != null, 300));
        TimeDataContainer.Instance.SetDateTime(new MedivalDateTime(1, 5, 6, 0));
        LEDataContainerManager.Instance.UpdateSaveDataOnNewDay(null);
        Host.RunFrames(20);
        PlayerPrefs.Save();

        ActionSelectionScript menu = Menu.Up(dir);
        Menu.Click(menu, "LoadGame");
        var load = Menu.Screen<LoadGame>();
        Assert.Equal("Load game", load.transform.Find("Title").GetComponent<Text>().text);
        Turn(load, 9);
        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LoadGame>() == null && !menu.isFading, 100), "Esc did not close the slots");
        Menu.Click(menu, "LoadGame");
        load = Menu.Screen<LoadGame>();
        Turn(load, 1);
        Turn(load, 9);
        Turn(load, 2);
        Menu.Click(Page(load, 2).SlotObjects[0].gameObject);
        Assert.Equal("This slot is empty.", Menu.Answer(true));
        Turn(load, 1);
        SlotComponentsHolder slot = Page(load, 1).SlotObjects[0];
        Assert.Equal("Robin", slot.transform.Find("charaName").GetComponent<Text>().text);
        Menu.Click(slot.gameObject);
        Assert.Equal("Load the save in slot 1?", Menu.Answer(true));

        Assert.True(Host.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "gameSceneV2", 300), "the town did not load");
        Assert.Equal(1, TimeDataContainer.Instance.CurrentDateTime.Month);
        Assert.Equal(5, TimeDataContainer.Instance.CurrentDateTime.Day);
        Assert.Equal("Robin", PlayerDataContainer.Instance.SquireName);
    }

    /// <summary>A click on the page's tab, then the frames its keys' set-up takes.</summary>
    private static void Turn(LoadGame load, int page)
    {
        Menu.Click(load, "Pages/Page" + page);
        Host.RunFrames(10);
    }

    private static LoadGamePage Page(LoadGame load, int page)
    {
        return load.GetComponentsInChildren<LoadGamePage>().First(p => p.pageId == page);
    }
}
