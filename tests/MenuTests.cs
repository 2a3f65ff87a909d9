using System.IO;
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
        return Ready();
    }

    /// <summary>Once the started game's menu is up: its fade-in done and its keys live.</summary>
    public static ActionSelectionScript Ready()
    {
        var menu = Object.FindObjectOfType<ActionSelectionScript>();
        Assert.True(Host.RunUntil(() => !menu.isFading && InputService.Instance.isKBNavActive && !TransitionHandler.Instance.Transitioning
            && InputService.Instance.activeManager == menu.GetComponent<InputManager>(), 300), "the menu's keys stayed blocked");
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

    /// <summary>What the game logs (what the user sees), its errors too, while the action runs.</summary>
    public static string Log(System.Action action)
    {
        var log = new StringWriter();
        System.IO.TextWriter console = System.Console.Out, errors = System.Console.Error;
        System.Console.SetOut(log);
        System.Console.SetError(log);
        try { action(); }
        finally { System.Console.SetOut(console); System.Console.SetError(errors); }
        return log.ToString();
    }

    /// <summary>The options list's setting of the given pref key.</summary>
    public static T Setting<T>(OptionsController options, string prefKey) where T : SettingBase
    {
        return options.GetComponentsInChildren<T>().FirstOrDefault(s =>
            ((string)typeof(T).GetField("m_PrefKey", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(s)).EndsWith(prefKey));
    }

    /// <summary>Main menu → New Game → the name → Normal (or Easy, as it opens) → OK → Yes → slot 1: the intro's scene loads.</summary>
    public static string NewGame(string name = "Robin", string dir = null, bool easy = false)
    {
        ActionSelectionScript menu = Up(dir);
        Click(menu, "NewGame");
        var edit = Screen<EditCharacterName>();
        edit.transform.Find("InputField").GetComponent<InputField>().text = name;
        Host.Frame();
        if (!easy) Click(edit, "normalToggle");
        Click(edit, "OK");
        Answer(true);
        var slots = Screen<LoadGame>();
        Assert.True(Host.RunUntil(() => slots.GetComponentInChildren<SlotComponentsHolder>() != null, 50));
        Click(slots.GetComponentInChildren<SlotComponentsHolder>().gameObject);
        return Application.persistentDataPath;
    }
}

/// <summary>New game, load, options, mods, gallery, extras, credits and the debug panel from the main menu, by clicks and keys.</summary>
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

    [Fact]
    public void OptionsChangeTextSpeedLanguageAndVolumeThenApplyRestoreTheDefaultsAndGoBack()
    {
        string dir = Boot.Fresh();
        PlayerPrefs.SetString(GameData.PLAYER_PREFS_VERSION + "ScreenResolution", "99");
        PlayerPrefs.Save();
        ActionSelectionScript menu = Menu.Up(dir);
        Menu.Click(menu, "Options");
        var options = Menu.Screen<OptionsController>();
        Assert.Equal("1920 x 1080", Menu.Setting<SettingChoicer>(options, "ScreenResolution").transform.Find("Layout/Choice").GetComponent<Text>().text);

        for (int i = 0; i < 4; i++) Menu.Click(Menu.Setting<SettingChoicer>(options, "LanguageSelected"), "Next");
        Menu.Setting<SettingSlider>(options, "SFXVolume").transform.Find("Bar").GetComponent<Slider>().value = 0.3f;
        Assert.Equal(0.3f, SoundService.Instance.SFXVolume, 3);
        Host.Press(KeyCode.UpArrow);
        Host.RunFrames(2);
        var textSpeed = Menu.Setting<SettingSlider>(options, "TextSpeed");
        for (int i = 0; i < 20 && EventSystem.current.currentSelectedGameObject != textSpeed.gameObject; i++)
        {
            Host.Press(KeyCode.DownArrow);
            Host.RunFrames(2);
        }
        Host.Press(KeyCode.RightArrow);
        Host.RunFrames(2);
        Menu.Click(options, "BottomButtons/Apply");

        Assert.Equal("Neues Spiel", menu.transform.Find("NewGame/Text").GetComponent<Text>().text);
        Assert.Equal(0.7f, PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "TextSpeed"), 3);
        Assert.Equal(0.3f, PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "SFXVolume"), 3);
        Assert.Equal("Mo", LocalizationService.Instance.GetLocalizedText("abbrMondayText"));
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<OptionsController>() == null && !menu.isFading, 100), "Apply did not close the options");
        Menu.Click(menu, "Options");
        options = Menu.Screen<OptionsController>();
        Assert.Equal("Textgeschwindigkeit", Menu.Setting<SettingSlider>(options, "TextSpeed").transform.Find("Title").GetComponent<Text>().text);
        Menu.Click(options, "BottomButtons/Default");
        Assert.Equal("Standardeinstellungen wiederherstellen?", Menu.Answer(true));
        Assert.Equal(0.6f, PlayerPrefs.GetFloat(GameData.PLAYER_PREFS_VERSION + "TextSpeed"), 3);
        Menu.Click(options, "BottomButtons/Back");
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<OptionsController>() == null, 100), "Back did not close the options");
    }

    [Fact]
    public void TheModsTabTurnsAModOffAndAppliesTheOrderBehindALoadingMessage()
    {
        string persistent = Boot.Fresh();
        string mods = ModTests.DataPath(persistent);
        ModTests.Zip(mods, "First.zip", "config.txt", "name: First", "VNScenes/amy/AmyTalkFarm.txt", "first");
        ModTests.Zip(mods, "Second.zip", "config.txt", "name: Second", "VNScenes/amy/AmyTalkFarm.txt", "second");
        Boot.StartGame();
        ActionSelectionScript menu = Menu.Ready();
        Assert.Equal("second", File.ReadAllText(Path.Combine(persistent, "Mods", "VNScenes", "amy", "AmyTalkFarm.txt")));
        Menu.Click(menu, "Options");
        var options = Menu.Screen<OptionsController>();
        Menu.Click(options, "Tabs/Mod");
        Assert.False(options.transform.Find("BottomButtons").gameObject.activeSelf);
        var rows = options.GetComponentsInChildren<ModItemHandler>();
        Assert.Equal(3, rows.Length);
        string[] order = rows.Select(r => r.modNameText.text).ToArray();
        Menu.Click(rows[1].upPrioButton.gameObject);
        Host.RunFrames(2);
        Assert.Equal(new[] { order[1], order[0], order[2] }, options.GetComponentsInChildren<ModItemHandler>().Select(r => r.modNameText.text));
        Menu.Click(options.GetComponentsInChildren<ModItemHandler>()[0].downPrioButton.gameObject);
        Host.RunFrames(2);
        Assert.Equal(order, options.GetComponentsInChildren<ModItemHandler>().Select(r => r.modNameText.text));
        rows = options.GetComponentsInChildren<ModItemHandler>();
        ModItemHandler second = rows.First(r => r.modNameText.text == "Second");
        Assert.True(second.toggleBox.isOn);
        Menu.Click(second.toggleBox.gameObject);
        Host.RunFrames(2);
        Assert.False(options.GetComponentsInChildren<ModItemHandler>().First(r => r.modNameText.text == "Second").toggleBox.isOn);

        Menu.Click(options, "SubSettings/ModsSettings(Clone)/Apply");
        Assert.Equal("Do you want to apply the current configuration?", Menu.Answer(true));
        var loading = Menu.Screen<LoadingMessageCanvasScript>();
        Assert.True(Host.RunUntil(() => loading.Loaded, 100), "the mods did not finish loading");
        Assert.Equal("Done Loading Mods!", loading.transform.Find("Text").GetComponent<Text>().text);
        Menu.Click(loading, "OK");
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<LoadingMessageCanvasScript>() == null, 50), "OK did not close the message");
        Assert.Equal("first", File.ReadAllText(Path.Combine(persistent, "Mods", "VNScenes", "amy", "AmyTalkFarm.txt")));
    }

    [Fact]
    public void TheGalleryShowsAnUnlockedImageFullscreenAndGoesBack()
    {
        ActionSelectionScript menu = Menu.Up();
        GameUtility.GetGameData().setGalleryUnlocked("FarmHouseRoom");
        Menu.Click(menu, "Gallery");
        var gallery = Menu.Screen<GalleryController>();
        Menu.Click(gallery, "Categories/Category1");
        Assert.Equal("Amy - 0%", gallery.GetComponentsInChildren<GalleryButton>().Single().transform.Find("Text").GetComponent<Text>().text);
        Menu.Click(gallery, "Categories/Category0");
        GalleryImage[] images = gallery.GetComponentsInChildren<GalleryImage>();
        Assert.Equal(new[] { false, true }, images.Select(i => i.transform.Find("Padlock").gameObject.activeSelf));

        Menu.Click(images[0].gameObject);
        Assert.NotNull(Object.FindObjectOfType<GalleryFullScreenScript>().transform.Find("Canvas").GetComponentInChildren<SpriteRenderer>().sprite);
        Assert.True(Host.RunUntil(() => InputService.Instance.isKBNavActive, 100), "the fullscreen kept the keys");
        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<GalleryFullScreenScript>() == null && InputService.Instance.isKBNavActive, 100), "Esc did not close the fullscreen");
        Menu.Click(gallery, "Back");
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<GalleryController>() == null && !menu.isFading, 100), "Back did not close the gallery");
        Assert.Same(menu.GetComponent<InputManager>(), InputService.Instance.activeManager);
    }

    [Fact]
    public void ExtrasListTheAchievementsUnderTheirOwnNamesAndLockTheScenesNotYetPlayed()
    {
        ActionSelectionScript menu = Menu.Up();
        GameUtility.GetGameData().SetAchievementUnlocked("73");
        Menu.Click(menu, "Extras");
        var extras = Menu.Screen<ExtrasController>();
        AchievementCellScript[] cells = extras.GetComponentsInChildren<AchievementCellScript>();
        Assert.Equal(49, cells.Length);
        Assert.Equal("???", extras.transform.Find("Achievements/Name").GetComponent<Text>().text);
        string log = Menu.Log(() =>
        {
            TownTests.Key(KeyCode.Return);
            TownTests.Key(KeyCode.RightArrow);
            Assert.Same(cells[0].gameObject, EventSystem.current.currentSelectedGameObject);
            TownTests.Key(KeyCode.RightArrow);
            Assert.Same(cells[1].gameObject, EventSystem.current.currentSelectedGameObject);
            TownTests.Key(KeyCode.Return);
        });
        Assert.DoesNotContain("Exception", log);
        Assert.Equal("Collector", extras.transform.Find("Achievements/Name").GetComponent<Text>().text);
        Assert.Equal("Unlock the first set of achievements.", extras.transform.Find("Achievements/Description").GetComponent<Text>().text);

        Menu.Click(extras, "Tabs/scenesButton");
        Menu.Click(extras, "Scenes/NOTGIRL");
        Assert.Equal(new[] { "A morning on the farm" }, extras.GetComponentsInChildren<SceneCellScript>().Select(c => c.GetComponentInChildren<Text>().text));
        Menu.Click(extras, "Scenes/FARMER");
        SceneCellScript[] scenes = extras.GetComponentsInChildren<SceneCellScript>();
        Assert.Equal("Restless cows", scenes[0].GetComponentInChildren<Text>().text);
        Assert.False(scenes[0].GetComponent<Button>().interactable, "a scene not yet played can be replayed");
    }

    [Fact]
    public void CreditsRunToTheirEndOrStopOnEscTheProloguePlaysAndTheMusicRoomOffersTheSoundtrack()
    {
        ActionSelectionScript menu = Menu.Up();
        Menu.Click(menu, "Extras");
        var extras = Menu.Screen<ExtrasController>();
        Menu.Click(extras, "Tabs/Credits");
        var credits = Menu.Screen<CreditsPoolData>();
        Assert.True(Host.RunUntil(() => credits.mainParent.GetComponentsInChildren<Text>().Any(t => t.text == "The Writer"), 200), "the credits did not roll");
        Assert.True(Host.RunUntil(() => credits.mainParent.GetComponentsInChildren<Text>().Any(t => t.text == "A Backer"), 300), "the backers did not show");
        Assert.True(Host.RunUntil(() => credits == null, 600), "the credits did not end");
        Menu.Click(extras, "Tabs/Credits");
        credits = Menu.Screen<CreditsPoolData>();
        Host.Press(KeyCode.Escape);
        Assert.True(Host.RunUntil(() => credits == null, 100), "Esc did not end the credits");

        Menu.Screen<ExtrasController>();
        Menu.Click(extras, "Tabs/Prologue");
        Assert.NotNull(Object.FindObjectOfType<BELRENEXVideoPlayer>());
        Assert.True(Host.RunUntil(() => Object.FindObjectOfType<BELRENEXVideoPlayer>() == null, 100), "the prologue did not end");

        Menu.Click(extras, "Tabs/musicRoomButton");
        string log = Menu.Log(() => Assert.Equal("The soundtrack is not installed. Buy it now?", Menu.Answer(true)));
        Assert.Contains("OpenURL: https://store.steampowered.com/app/0/", log);
    }

    [Fact]
    public void TheDebugPanelShowsTheScenesValuesAndMinimizes()
    {
        string dir = Boot.Fresh();
        PlayerPrefs.SetInt(GameData.PLAYER_PREFS_VERSION + "DebugInfo", 1);
        PlayerPrefs.Save();
        Menu.NewGame(dir: dir);
        Assert.True(Host.RunUntil(() => VNManager.Instance != null, 300));
        var debug = Object.FindObjectOfType<DebugInfoController>();
        Assert.True(Host.RunUntil(() => debug.transform.Find("DebugPanel/Text").GetComponent<Text>().text.Contains("Current VN Scene: vnScene/Intro"), 50), "the panel does not show the VN's values");
        Assert.Contains("GameScene: vnScene", debug.transform.Find("DebugPanel/Text").GetComponent<Text>().text);

        Menu.Click(debug, "DebugPanel/Copy");
        Assert.Contains("Name: Robin", GUIUtility.systemCopyBuffer);
        Menu.Click(debug, "DebugPanel/Minimize");
        Assert.False(debug.DebugPanel.activeSelf);
        Menu.Click(debug, "Maximized");
        Assert.True(debug.DebugPanel.activeSelf);
    }

    [Fact]
    public void TheEndDemoLinksOffersNewGamePlusInASlotOrGoesBackToTheMenu()
    {
        var end = TownTests.EndOfTheDemo();
        Assert.Contains("OpenURL: https://survey.example/demo-feedback", Menu.Log(() => TownTests.EndDemoButton("SurveyLink")));
        TownTests.NewGamePlus(end);
        Assert.Equal("1", GameUtility.GetGameData().GetGlobalVariable("Has_Clear_Data"));
        Assert.Equal("Lance", GameUtility.GetGameData().GetSaveData(2)["mcName"]);

        end = TownTests.EndOfTheDemo();
        TownTests.EndDemoButton("OnBack");
        Assert.Equal("Return to the main menu?", Menu.Answer(true));
        Assert.True(Host.RunUntil(() => UnityEngine.SceneManagement.SceneManager.GetActiveScene().name == "mainMenuScene", 300), "Back did not go to the menu");
        ActionSelectionScript menu = Menu.Ready();
        Assert.True(menu.waifuAnimations.gameObject.activeSelf);
    }
}
