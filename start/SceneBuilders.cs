using System;
using System.IO;
using System.Reflection;
using ObriTro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The scenes' builders: for each scene the game loads by name, the fewest objects and references
/// that its controllers read to run. Scene and prefab files are engine assets; these stand where they would.</summary>
public static partial class SceneBuilders
{
    /// <summary>Points the engine's paths at the project's Assets folder and the given save folder.</summary>
    public static void SetPaths(string persistentDataPath)
    {
        string dir = AppContext.BaseDirectory;
        while (dir != null && !Directory.Exists(Path.Combine(dir, "Assets"))) dir = Path.GetDirectoryName(dir);
        Application.dataPath = Path.Combine(dir ?? Directory.GetCurrentDirectory(), "Assets");
        Application.persistentDataPath = persistentDataPath;
    }

    public static void Register()
    {
        Popups();
        VNPopups();
        MenuPopups();
        TownScreens();
        TownPopups();
        CampaignPrefabs();
        foreach (string time in new[] { "Morning", "Afternoon", "Night" }) Host.RegisterPrefab("AnimatedBGs/Yard" + time, () => YardObjects("Yard" + time));
        Host.RegisterScene("mainMenuScene", MainMenu);
        Host.RegisterScene("campaignScene2", CampaignBattle);
        Host.RegisterScene("campaignMapTestScene", CampaignMapTest);
        Host.RegisterScene("endDemoScene", EndDemo);
        Host.RegisterScene("gameSceneV2", Town);
        Host.RegisterScene("vnScene", VN);
    }

    /// <summary>The services and data containers that the game keeps across scenes (DontDestroyOnLoad); made by
    /// the first scene that loads. The console cursor (ConsoleInputManager, off) is beside them: every arrow and
    /// Enter handler asks it.</summary>
    internal static void Services()
    {
        if (SceneService.Instance != null) return;
        GameObject services = Inactive("Services");
        services.AddComponent<SceneService>();
        services.AddComponent<SqlText>();
        services.AddComponent<LocalizationService>();
        services.AddComponent<AssetService>();
        services.AddComponent<ModService>();
        services.AddComponent<SoundService>();
        Set(services.AddComponent<InputService>(), "raycastBlock", Host.Prefab("RaycastBlock"));
        services.AddComponent<PopupService>();
        services.AddComponent<AchievementService>();
        services.AddComponent<AnalyticsService>();
        services.AddComponent<GameStateManager>();
        services.AddComponent<SaveGame>();
        services.AddComponent<TaskManager>();
        services.AddComponent<EventSystem>();
        Set(services.AddComponent<TransitionHandler>(), "TransitionMaterial", new Material(Shader.Find("Transition")));
        services.SetActive(true);

        GameObject console = Inactive("ConsoleInput");
        console.AddComponent<Canvas>();
        Set(console.AddComponent<ConsoleInputManager>(), "cursorObj", Child(console, "Cursor"));
        console.SetActive(true);
    }

    /// <summary>The game's data containers under their manager, with its difficulties' multipliers (Normal all 1, Easy
    /// 1.5 each). The manager initialises the containers, so it is enabled after them, as a later script execution order
    /// would have it.</summary>
    internal static void DataContainers()
    {
        GameObject root = Inactive("DataContainers");
        var manager = root.AddComponent<LEDataContainerManager>();
        manager.enabled = false;
        Set(manager, "StandardGameVarsToKeepTxt", Resources.Load<TextAsset>("SceneData/StandardGameVarsToKeep"));
        Set(manager, "StandardGameVarsToRemove", Resources.Load<TextAsset>("SceneData/StandardGameVarsToRemove"));
        Set(manager, "NormalMultiplier", new GameMultipliers());
        Set(manager, "EasyMultiplier", new GameMultipliers { TrainingExpMultiplier = 1.5f, RelationshipGainMultiplier = 1.5f, HughDamageMultiplier = 1.5f, SquireHPMultiplier = 1.5f, HughHPMultiplier = 1.5f });
        GameObject containers = Child(root, "Containers");
        containers.AddComponent<TimeDataContainer>();
        Squire(containers.AddComponent<PlayerDataContainer>());
        containers.AddComponent<InventoryDataContainer>();
        containers.AddComponent<ItemDataContainer>();
        containers.AddComponent<VNDataManager>();
        containers.AddComponent<ShopsManager>();
        containers.AddComponent<CampaignDataContainer>();
        Farmables(containers.AddComponent<FarmableItemDataContainer>());
        containers.AddComponent<SceneDataContainer>();
        containers.AddComponent<CalendarDataContainer>();
        containers.AddComponent<EventScenesManager>().eventScenesConfigs = new[] { Resources.Load<TextAsset>("SceneData/LESceneEvents") };
        GameObject girls = Child(root, "Girls");
        girls.AddComponent<GirlsDataContainer>();
        GirlsUnder(girls);
        root.SetActive(true);
        manager.enabled = true;
    }


    /// <summary>A new game's squire in the player container's inspector values, as the default save state has him
    /// (GamePlayer.RunDefaultStateScript): named Squire, each stat at level 1, 1000 gold.</summary>
    private static void Squire(PlayerDataContainer player)
    {
        var stats = new MCData();
        Set(stats, "_CharacterName", "Squire");
        foreach (string stat in new[] { "strengthStat", "intelligenceStat", "charismaStat" }) Set(stats, stat, new PlayerStat { Level = 1 });
        Set(stats, "_Gold", 1000f);
        Set(player, "mcStats", stats);
    }

    /// <summary>The farmable items in the container's inspector list: in the yard, Bessy's milk (her hotspot) and the
    /// wildflowers' bouquet (the flowers' hotspot), one each a day (no refresh days: every day); the keys that the
    /// hotspots' first clicks set.</summary>
    private static void Farmables(FarmableItemDataContainer farm)
    {
        foreach (var item in new[] { ("Bessy's Milk", 26, 92, "Bessy"), ("Wildflower Bouquet", 2, 2, "Flowers") })
        {
            farm.FarmableItems.Add(new FarmableItem { itemName = item.Item1, classId = item.Item2, quantity = 1, targetLocation = SpecificLocations.FARM_HOUSE_EXTERIOR,
                clickItemID = item.Item4, assignedObject = new ItemObject(item.Item3, 1), refreshDays = new Days[0], disableVariable = "" });
            farm.interactableKeys.Add(item.Item4 + "Clicked");
        }
    }

    public static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }

    public static GameObject Child(GameObject parent, string name)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>A scroll view named so: its ScrollRect, the viewport and, in it, the content named so.</summary>
    public static ScrollRect ScrollView(GameObject parent, string name, string content = "Content")
    {
        var scroll = Child(parent, name).AddComponent<ScrollRect>();
        scroll.viewport = (RectTransform)Child(scroll.gameObject, "Viewport").transform;
        scroll.content = (RectTransform)Child(scroll.viewport.gameObject, content).transform;
        return scroll;
    }

    /// <summary>A button named so, with its image and label, its click wired to the handler if one is given.</summary>
    public static Button TextButton(GameObject parent, string name, UnityEngine.Events.UnityAction onClick = null)
    {
        GameObject go = Child(parent, name);
        Child(go, "Text").AddComponent<Text>();
        var button = go.AddComponent<Button>();
        button.targetGraphic = go.AddComponent<Image>();
        if (onClick != null) UnityEngine.Events.UnityEventTools.AddPersistentListener(button.onClick, onClick);
        return button;
    }

    /// <summary>Sets a serialized field, as the scene file would.</summary>
    public static void Set(object target, string field, object value)
    {
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null) { f.SetValue(target, value); return; }
        }
        throw new MissingFieldException(target.GetType().Name, field);
    }
}
