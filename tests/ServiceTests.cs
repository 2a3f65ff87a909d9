using System;
using System.IO;
using System.Linq;
using System.Reflection;
using ObriTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Jobs 2, 3, 4 and 27: localised text, scene loading, assets, settings.</summary>
public class ServiceTests
{
    private static readonly string Prefix = GameData.PLAYER_PREFS_VERSION;

    [Fact]
    public void TextComesInTheSelectedLanguage()
    {
        Boot.MainMenu();
        LocalizationService loc = LocalizationService.Instance;
        Assert.Equal("Mon", loc.GetLocalizedText("abbrMondayText"));
        int raised = 0;
        SqlText.Instance.OnLanguageChanged += () => raised++;

        PlayerPrefs.SetInt(Prefix + "LanguageSelected", (int)SqlText.Language.DEUTSCH);
        loc.RefreshLanguage();

        Assert.Equal(1, raised);
        Assert.Equal("Mo", loc.GetLocalizedText("abbrMondayText"));
        Assert.Equal("Was antwortest du?", loc.GetLocalizedVNText("AMYGIFTLOVE_002"));
        Assert.Equal("Ein neuer Knappe", loc.GetXMLLocalizedText("ACHIEVEMENT_1"));
        Assert.Equal("A New Squire", loc.GetXMLDefaultText("ACHIEVEMENT_1"));
    }

    [Fact]
    public void AnUnknownTokenOrAnEmptyColumnGivesTheTokenBack()
    {
        Boot.MainMenu();
        LocalizationService loc = LocalizationService.Instance;
        Assert.Equal("noSuchText", loc.GetLocalizedText("noSuchText"));
        Assert.Equal("Squire's cut", loc.GetLocalizedText("Squire's cut"));
        Assert.Equal("", loc.GetLocalizedText(null));

        PlayerPrefs.SetInt(Prefix + "LanguageSelected", (int)SqlText.Language.RUSSIAN);
        loc.RefreshLanguage();
        Assert.Equal("abbrMondayText", loc.GetLocalizedText("abbrMondayText"));
    }

    [Fact]
    public void LoadSceneFadesOutLoadsByNameAndRunsTheAfterLoadAndReturnActions()
    {
        Boot.MainMenu();
        bool loadedInBlack = false, returned = false;
        SceneService.Instance.LoadScene("endDemoScene", () => loadedInBlack = TransitionHandler.Instance.IsScreenBlack(), () => returned = true);

        Assert.True(Host.RunUntil(() => SceneManager.GetActiveScene().name == "endDemoScene", 200));
        Assert.True(loadedInBlack);
        Assert.False(returned);
        Assert.Equal("endDemoScene", SceneService.Instance.CurrentScene);
        Assert.True(Host.RunUntil(() => !TransitionHandler.Instance.Transitioning && !TransitionHandler.Instance.IsScreenBlack(), 200));

        SceneService.Instance.LoadScene("mainMenuScene", fadeOut: false);
        Host.Frame();
        Assert.Equal("mainMenuScene", SceneService.Instance.CurrentScene);
        Assert.True(returned);

        bool asyncLoaded = false;
        SceneService.Instance.LoadSceneAsync("endDemoScene", () => asyncLoaded = true);
        Assert.True(Host.RunUntil(() => asyncLoaded, 300));
        Assert.Equal("endDemoScene", SceneManager.GetActiveScene().name);
        Assert.True(Host.RunUntil(() => !PopupService.Instance.CheckIfHasPopup(), 100), "the loading screen stayed");
    }

    [Fact]
    public void AssetsComeFromTheCacheTheBundleOrResources()
    {
        Boot.MainMenu();
        AssetService assets = AssetService.Instance;
        TextAsset items = assets.GetRegularAsset<TextAsset>("textfiles", "ItemData", true);
        Assert.Contains("<ItemData", items.text);
        Assert.Same(items, assets.GetRegularAsset<TextAsset>("textfiles", "ItemData"));
        Assert.Null(assets.GetRegularAsset<TextAsset>("textfiles", "NoSuchFile"));
        Assert.NotNull(assets.GetRegularAsset<TextAsset>("SceneData/LESceneEvents"));
        Assert.Null(assets.TryLoadXMLExternally("GalleryData"));
    }

    [Fact]
    public void AnAssetMissingFromItsBundleComesFromTheDemoBundle()
    {
        string dir = Boot.Fresh();
        string streaming = Path.Combine(dir, "StreamingAssets");
        Directory.CreateDirectory(Path.Combine(streaming, "Linux", "demoresources"));
        File.WriteAllText(Path.Combine(streaming, "Linux", "demoresources", "DemoNote.txt"), "demo");
        Application.streamingAssetsPath = streaming;
        try
        {
            var assets = new GameObject("Assets").AddComponent<AssetService>();
            Assert.Equal("demo", assets.GetRegularAsset<TextAsset>("campaign", "DemoNote").text);
        }
        finally
        {
            Application.streamingAssetsPath = null;
        }
    }

    [Fact]
    public void SettingsSavedOnTheOptionsPanelAreReadBackByTheGame()
    {
        Boot.MainMenu();
        SettingsSpawner panel = OptionsPanel();
        panel.Init();
        SettingSlider sfx = Setting<SettingSlider>(panel, "SFXVolume");
        SettingChoicer language = Setting<SettingChoicer>(panel, "LanguageSelected");
        Assert.NotNull(Setting<SettingChoicer>(panel, "RunInBackground"));

        sfx.Decrease();
        for (int i = 0; i < 4; i++) language.Next();
        Setting<SettingChoicer>(panel, "RunInBackground").Next();
        panel.SaveSettings();

        Assert.Equal(0.4f, PlayerPrefs.GetFloat(Prefix + "SFXVolume"), 3);
        Assert.Equal((int)SqlText.Language.DEUTSCH, PlayerPrefs.GetInt(Prefix + "LanguageSelected"));
        Assert.Equal(1, PlayerPrefs.GetInt(Prefix + "RunInBackground"));
        SoundService.Instance.Init();
        Assert.Equal(0.4f, SoundService.Instance.SFXVolume, 3);
        LocalizationService.Instance.RefreshLanguage();
        Assert.Equal("Mo", LocalizationService.Instance.GetLocalizedText("abbrMondayText"));
        Assert.Equal(1, PlayerPrefs.GetInt(Prefix + "SkipVideo"));
        Assert.Equal(1, PlayerPrefs.GetInt(Prefix + "SkipMapAnimation"));
    }

    [Fact]
    public void SettingsHiddenOnPlayShowOnlyInTheMainMenuAndResetRestoresTheStoredChoice()
    {
        Boot.MainMenu();
        SettingsSpawner panel = OptionsPanel();
        panel.Init();
        SettingChoicer display = Setting<SettingChoicer>(panel, "DisplayMode");
        display.Prev();
        Assert.True(panel.DidSettingsChanged());
        panel.ResetSettings();
        panel.SaveSettings();
        Assert.Equal(1, PlayerPrefs.GetInt(Prefix + "DisplayMode"));

        SceneService.Instance.LoadScene("endDemoScene", fadeOut: false);
        Host.Frame();
        SettingsSpawner inGame = OptionsPanel();
        inGame.Init();
        Assert.Null(Setting<SettingChoicer>(inGame, "LanguageSelected"));
        Assert.NotNull(Setting<SettingChoicer>(inGame, "DisplayMode"));
    }

    /// <summary>The options panel's scroll view with the four prefabs it spawns settings from, as its prefab holds them.</summary>
    private static SettingsSpawner OptionsPanel()
    {
        GameObject header = Host.Prefab("Header");
        SceneBuilders.Set(header.AddComponent<SettingHeader>(), "m_SettingHeader", header.AddComponent<Text>());
        GameObject subheader = Host.Prefab("Subheader");
        SceneBuilders.Set(subheader.AddComponent<SettingSubheader>(), "m_SettingSubheader", subheader.AddComponent<Text>());

        GameObject choicer = Host.Prefab("Choicer");
        var choice = choicer.AddComponent<SettingChoicer>();
        GameObject layout = SceneBuilders.Child(choicer, "Layout");
        layout.AddComponent<ContentSizeFitter>();
        layout.AddComponent<HorizontalLayoutGroup>();
        SceneBuilders.Set(choice, "m_SettingTitle", SceneBuilders.Child(choicer, "Title").AddComponent<Text>());
        SceneBuilders.Set(choice, "m_ChoiceText", SceneBuilders.Child(layout, "Choice").AddComponent<Text>());
        SceneBuilders.Set(choice, "m_Button", choicer.AddComponent<Button>());

        GameObject slider = Host.Prefab("Slider");
        var sliding = slider.AddComponent<SettingSlider>();
        SceneBuilders.Set(sliding, "m_SettingTitle", SceneBuilders.Child(slider, "Title").AddComponent<Text>());
        SceneBuilders.Set(sliding, "m_SettingSlider", SceneBuilders.Child(slider, "Bar").AddComponent<Slider>());
        SceneBuilders.Set(sliding, "m_Button", slider.AddComponent<Button>());

        var panel = new GameObject("Settings");
        panel.SetActive(false);
        var scroll = panel.AddComponent<ScrollRect>();
        scroll.content = (RectTransform)SceneBuilders.Child(panel, "Content").transform;
        var spawner = panel.AddComponent<SettingsSpawner>();
        SceneBuilders.Set(spawner, "m_ScrollRect", scroll);
        SceneBuilders.Set(spawner, "m_SettingHeader", header);
        SceneBuilders.Set(spawner, "m_SettingSubheader", subheader);
        SceneBuilders.Set(spawner, "m_SettingChoicer", choicer);
        SceneBuilders.Set(spawner, "m_SettingSlider", slider);
        panel.SetActive(true);
        return spawner;
    }

    private static T Setting<T>(SettingsSpawner panel, string prefKey) where T : SettingBase
    {
        return panel.GetComponentsInChildren<T>().FirstOrDefault(s =>
            ((string)typeof(T).GetField("m_PrefKey", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(s)).EndsWith(prefKey));
    }
}
