using System.Collections.Generic;
using CrazyMinnow.SALSA;
using Fungus;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandardAssets.ImageEffects;

public static partial class SceneBuilders
{
    /// <summary>vnScene: VNManager with its flowchart, say dialog and menu dialog prefabs and its characters (the
    /// narrator, Amelie and Beatrice as split characters, Serena), the main camera with the blur that a focus object
    /// turns on, the full-screen click catcher, the background with its location entries, the stage with its positions
    /// and split character controller, the time UI with the game menu (as in the town) and the VN's keys, and the
    /// backlog.</summary>
    private static void VN()
    {
        Services();
        if (LEDataContainerManager.Instance == null) DataContainers();
        DebugObject<VNDebugController>();

        GameObject camera = Inactive("Main Camera");
        camera.tag = "MainCamera";
        camera.AddComponent<Camera>();
        camera.AddComponent<BlurOptimized>().enabled = false;
        camera.SetActive(true);

        GameObject swallow = Inactive("ClickSwallow");
        var screen = swallow.AddComponent<PolygonCollider2D>();
        screen.isTrigger = true;
        screen.SetPath(0, new[] { new Vector2(-1e5f, -1e5f), new Vector2(1e5f, -1e5f), new Vector2(1e5f, 1e5f), new Vector2(-1e5f, 1e5f) });
        swallow.AddComponent<ClickSwallowScript>();
        swallow.SetActive(true);

        GameObject background = Inactive("Background");
        Set(background.AddComponent<BackgroundManager>(), "BGHolder", Child(background, "BG").AddComponent<Image>());
        var places = background.AddComponent<BELRENEXBackgroundManager>().belrenexBackgrounds;
        places.Add(new BELRENEXBackgroundManager.BELRENEXBackground("FarmHouseRoom", "FarmHouseRoom") { location = SpecificLocations.FARM_HOUSE_ROOM });
        places.Add(new BELRENEXBackgroundManager.BELRENEXBackground("Market", "Market") { location = SpecificLocations.MARKET });
        places.Add(new BELRENEXBackgroundManager.BELRENEXBackground("CastleHall", "CastleHall") { location = SpecificLocations.CASTLE_HALL });
        background.SetActive(true);

        GameObject stage = Inactive("Stage");
        GameObject portraits = Child(stage, "Portraits");
        portraits.AddComponent<Canvas>();
        var positions = stage.AddComponent<Stage>().Positions;
        foreach (string position in new[] { "Left", "Middle", "Right" }) positions.Add((RectTransform)Child(portraits, position).transform);
        stage.AddComponent<SplitCharacterController>();
        stage.SetActive(true);

        GameObject ui = Inactive("UI");
        GameObject timeCanvas = TimeUI(ui);
        Set(timeCanvas.GetComponent<GameMenuUI>(), "vnMenuUIScript", timeCanvas.AddComponent<VNMenuUIScript>());
        ui.SetActive(true);

        GameObject backlog = Inactive("Backlog");
        backlog.AddComponent<BacklogManager>();
        backlog.SetActive(true);

        GameObject characters = Inactive("Characters");
        var cast = new List<Character> { Child(characters, "Narrator").AddComponent<Character>() };
        cast.Add(SplitGirl(Child(characters, "Amelie"), "amelie"));
        cast.Add(SplitGirl(Child(characters, "Beatrice"), "beatrice"));
        var serena = Child(characters, "Serena").AddComponent<Character>();
        serena.NameText = "Serena";
        cast.Add(serena);
        characters.SetActive(true);

        GameObject root = Inactive("VNManager");
        var manager = root.AddComponent<VNManager>();
        manager.prevScene = "gameSceneV2";
        manager.TimeUI = timeCanvas;
        manager._UIElements = new UIElements
        {
            DefualtSayDialog = SayDialogPrefab(new Dictionary<Character, Girls> { { cast[1], Girls.FARMER }, { cast[2], Girls.PRINCESS } }),
            DefaultMenuDialog = Host.Prefab("MenuDialog"),
        };
        manager._UIElements.DefaultMenuDialog.AddComponent<MenuDialog>();
        manager.vnSceneObject = Host.Prefab("VNScene");
        manager.vnSceneObject.AddComponent<Flowchart>();
        manager.vnSceneObject.AddComponent<BELRENEXFlowchartExtension>();
        manager._VNCharacters.AddRange(cast);
        root.SetActive(true);
    }

    /// <summary>A girl as a split character (her expressions' config from SceneData/&lt;Name&gt;Expressions, a body
    /// and a face part) that bounces and shakes.</summary>
    private static SplitCharacter SplitGirl(GameObject girl, string partRoot)
    {
        girl.AddComponent<CanvasGroup>();
        var split = girl.AddComponent<SplitCharacter>();
        split.NameText = girl.name;
        split.CharacterPartRoot = partRoot;
        split.configFile = Resources.Load<TextAsset>("SceneData/" + girl.name + "Expressions");
        GameObject body = Child(girl, "BodyRoot");
        Set(split, "bodyObject", body);
        foreach (string name in new[] { "Body", "Face" })
        {
            var part = Child(name == "Body" ? body : girl, name).AddComponent<CharacterPart>();
            part.name = name;
            part.partHolder = part.gameObject.AddComponent<Image>();
            split.characterParts.Add(part);
        }
        split.characterParts[0].partSprites = new[] { new PartSprite(girl.name + "_Body") };
        girl.AddComponent<CharacterTweenHandler>();
        return split;
    }

    /// <summary>The game's say dialog: its canvas, story and name texts, the name panels (a girl's with her heart,
    /// for the characters mapped to a girl), the auto indicator, the voice's lip sync, the input manager that the VN's
    /// keys go to, and the buttons: skip, auto, insta-skip, backlog and hide.</summary>
    private static GameObject SayDialogPrefab(Dictionary<Character, Girls> girls)
    {
        GameObject prefab = Host.Prefab("SayDialog");
        prefab.AddComponent<Canvas>();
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
        var mapped = new List<AssignedCharacterObj>();
        foreach (var girl in girls) mapped.Add(new AssignedCharacterObj { name = girl.Key.name, girlChara = girl.Key, girlID = girl.Value });
        Set(dialog, "Girls", mapped);
        dialog.autoNextIndicator = Child(prefab, "AutoNext");

        var handler = prefab.AddComponent<BELRENEXSayDialogueHandler>();
        handler._salsaController = prefab.AddComponent<Salsa2D>();
        var extra = prefab.AddComponent<ExtraSayDialogueUIHandler>();
        Child(prefab, "Input").AddComponent<InputManager>();
        GameObject buttons = Child(prefab, "Buttons");
        Set(dialog, "_buttonsPanel", buttons);
        extra.skipButton = TextButton(buttons, "Skip");
        UnityEventTools.AddPersistentListener(extra.skipButton.onClick, handler.ToggleSkip);
        extra.autoToggle = Child(buttons, "Auto").AddComponent<Toggle>();
        UnityEventTools.AddVoidPersistentListener(extra.autoToggle.onValueChanged, handler.ToggleAutoNext);
        TextButton(buttons, "InstaSkip", handler.ToogleInstaSkip);
        TextButton(buttons, "Backlog", extra.ShowBacklog);
        TextButton(buttons, "Hide", dialog.PublicHideUI);
        return prefab;
    }
}
