using Fungus;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>vnScene: VNManager with its flowchart, say dialog and menu dialog prefabs and its characters (the
    /// narrator, and Amelie as a split character), the background, the stage with its positions and split character
    /// controller, the time UI and the backlog.</summary>
    private static void VN()
    {
        Services();
        if (LEDataContainerManager.Instance == null) DataContainers();

        GameObject background = Inactive("Background");
        Set(background.AddComponent<BackgroundManager>(), "BGHolder", Child(background, "BG").AddComponent<Image>());
        background.AddComponent<BELRENEXBackgroundManager>();
        background.SetActive(true);

        GameObject stage = Inactive("Stage");
        GameObject portraits = Child(stage, "Portraits");
        portraits.AddComponent<Canvas>();
        var positions = stage.AddComponent<Stage>().Positions;
        foreach (string position in new[] { "Left", "Middle", "Right" }) positions.Add((RectTransform)Child(portraits, position).transform);
        stage.AddComponent<SplitCharacterController>();
        stage.SetActive(true);

        GameObject timeCanvas = Inactive("TimeUI");
        timeCanvas.AddComponent<Canvas>();
        timeCanvas.AddComponent<CanvasGroup>();
        var time = Child(timeCanvas, "Time").AddComponent<GameMenuUITime>();
        time.timeText = Child(time.gameObject, "TimeText").AddComponent<Text>();
        time.dateText = Child(time.gameObject, "DateText").AddComponent<Text>();
        time.meridiemText = Child(time.gameObject, "MeridiemText").AddComponent<Text>();
        timeCanvas.SetActive(true);

        GameObject backlog = Inactive("Backlog");
        backlog.AddComponent<BacklogManager>();
        backlog.SetActive(true);

        GameObject root = Inactive("VNManager");
        var manager = root.AddComponent<VNManager>();
        manager.prevScene = "gameSceneV2";
        manager.TimeUI = timeCanvas;
        manager._UIElements = new UIElements { DefualtSayDialog = SayDialogPrefab(), DefaultMenuDialog = Host.Prefab("MenuDialog") };
        manager._UIElements.DefaultMenuDialog.AddComponent<MenuDialog>();
        manager.vnSceneObject = Host.Prefab("VNScene");
        manager.vnSceneObject.AddComponent<Flowchart>();
        manager.vnSceneObject.AddComponent<BELRENEXFlowchartExtension>();
        GameObject characters = Inactive("Characters");
        manager._VNCharacters.Add(Child(characters, "Narrator").AddComponent<Character>());
        manager._VNCharacters.Add(Amelie(Child(characters, "Amelie")));
        characters.SetActive(true);
        root.SetActive(true);
    }

    /// <summary>Amelie as a split character: her expressions' config, a body and a face part.</summary>
    private static SplitCharacter Amelie(GameObject amelie)
    {
        amelie.AddComponent<CanvasGroup>();
        var split = amelie.AddComponent<SplitCharacter>();
        split.NameText = "Amelie";
        split.CharacterPartRoot = "amelie";
        split.configFile = Resources.Load<TextAsset>("SceneData/AmelieExpressions");
        GameObject body = Child(amelie, "BodyRoot");
        Set(split, "bodyObject", body);
        foreach (string name in new[] { "Body", "Face" })
        {
            var part = Child(name == "Body" ? body : amelie, name).AddComponent<CharacterPart>();
            part.name = name;
            part.partHolder = part.gameObject.AddComponent<Image>();
            split.characterParts.Add(part);
        }
        split.characterParts[0].partSprites = new[] { new PartSprite("Amelie_Body") };
        return split;
    }

    /// <summary>The game's say dialog: its story and name texts, the name panels, the auto indicator, the buttons.</summary>
    private static GameObject SayDialogPrefab()
    {
        GameObject prefab = Host.Prefab("SayDialog");
        prefab.AddComponent<CanvasGroup>();
        var dialog = prefab.AddComponent<LoveEsquireSayDialogue>();
        dialog.storyText = Child(prefab, "StoryText").AddComponent<Text>();
        GameObject namePanel = Child(prefab, "NamePanel");
        dialog.nameText = Child(namePanel, "NameText").AddComponent<Text>();
        Set(dialog, "NormalNamePanel", namePanel);
        GameObject waifuPanel = Child(prefab, "WaifuNamePanel");
        Set(waifuPanel.AddComponent<WaifuNamePanelScript>(), "heartContainer", Child(waifuPanel, "Heart"));
        Set(dialog, "WaifuNamePanel", waifuPanel);
        Set(dialog, "waifuNameText", Child(waifuPanel, "NameText").AddComponent<Text>());
        dialog.autoNextIndicator = Child(prefab, "AutoNext");
        Set(dialog, "_buttonsPanel", Child(prefab, "Buttons"));
        return prefab;
    }
}
