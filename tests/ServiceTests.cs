using System;
using System.IO;
using ObriTro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Localised text, scene loading, assets, settings.</summary>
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
    public void SettingsHiddenOnPlayAndTheModsTabShowOnlyInTheMainMenu()
    {
        Boot.MainMenu();
        SceneService.Instance.LoadScene("endDemoScene", fadeOut: false);
        Host.Frame();
        PopupService.Instance.ShowOptionsPopup();
        var options = UnityEngine.Object.FindObjectOfType<OptionsController>();

        Assert.Null(Menu.Setting<SettingChoicer>(options, "LanguageSelected"));
        Assert.NotNull(Menu.Setting<SettingChoicer>(options, "DisplayMode"));
        Assert.False(options.transform.Find("Tabs/Mod").gameObject.activeSelf);
    }
}
