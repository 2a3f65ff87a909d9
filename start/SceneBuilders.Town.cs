using System;
using System.Collections.Generic;
using System.Linq;
using Fungus;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>gameSceneV2, in the order its controllers wake: TownController (with the town's places and the
    /// activities the screens call), the player's marker, the TutorialManager, the time UI with the game menu, the
    /// circle mask, the girls' pool, the say dialogue, the map, the place screens and the training window, and last
    /// NewTownPlacesController, which opens the player's place at once. HelperService outlives the scene
    /// (DontDestroyOnLoad), so it is made once.</summary>
    private static void Town()
    {
        if (HelperService.Instance == null) Helper();
        DebugObject<TownDebugController>();
        GameObject town = Inactive("Town");
        foreach (TownLocations location in Enum.GetValues(typeof(TownLocations)))
        {
            if (location != TownLocations.NONE) Child(town, location.ToString()).AddComponent<TownPlaceController>().location = location;
        }
        Training(town, TownLocations.BARRACKS, PlayerStats.STRENGTH);
        Training(town, TownLocations.ARCHIVES, PlayerStats.INTELIGENCE);
        Training(town, TownLocations.TAVERN, PlayerStats.CHARISMA);

        var controller = Child(town, "TownController").AddComponent<TownController>();
        GameObject player = Child(town, "Player");
        player.AddComponent<Image>();
        player.AddComponent<BobbingAnimation>();
        GameObject icon = Child(player, "Icon");
        Image iconImage = icon.AddComponent<Image>();
        icon.AddComponent<FrameByFrameAnimation>();
        Set(player.AddComponent<PlayerTownController>(), "playerIcon", iconImage);
        Child(town, "Tutorial").AddComponent<TutorialManager>();
        controller.TimeUI = TimeUI(town);
        CircleMask(town);
        GrillsPool(Child(town, "GrillsPool"));
        controller.townSayDialogue = TownSayDialogue(town);
        Set(controller, "townBGManager", Map(town, player));
        var places = Child(town, "NewTownPlaces").AddComponent<NewTownPlacesController>();
        places.enabled = false;
        places.SpecificTownPlaces = Places(town);
        Set(places, "m_TrainingWindow", TrainingWindow(town));
        TutorialPhases(town);
        town.SetActive(true);
        places.enabled = true;
    }

    /// <summary>The TutorialManager's phases and their targets, the tutorial's part: set on the built scene before
    /// it wakes.</summary>
    static partial void TutorialPhases(GameObject town);

    private static void Training(GameObject town, TownLocations place, PlayerStats stat)
    {
        var activity = Child(town.transform.Find(place.ToString()).gameObject, "Train" + stat).AddComponent<TrainingActivity>();
        activity.StatToTrain = stat;
        activity.statToTrain.Add(new StatusTime { trainingType = TrainingTypes.LIGHT, StatValue = 10, trainTime = 60 });
        activity.statToTrain.Add(new StatusTime { trainingType = TrainingTypes.MEDIUM, StatValue = 25, trainTime = 120 });
        activity.statToTrain.Add(new StatusTime { trainingType = TrainingTypes.LARGE, StatValue = 50, trainTime = 180 });
        activity.SetTimeDuration(60);
    }

    /// <summary>The exclamation marks over the map's places that have an event (kept across scenes).</summary>
    private static void Helper()
    {
        GameObject helper = Inactive("HelperService");
        GameObject mark = Child(helper, "Exclamation");
        mark.SetActive(false);
        mark.AddComponent<Image>();
        Set(helper.AddComponent<HelperService>(), "exclamationIcon", mark);
        helper.SetActive(true);
    }

    /// <summary>The time UI: the date and time, the menu button that opens the game menu's choices (load, options,
    /// main menu, quit; listed for the arrow keys, the first selected first), and the skip-time panel's button.</summary>
    private static GameObject TimeUI(GameObject town)
    {
        GameObject ui = Child(town, "TimeUI");
        ui.AddComponent<Canvas>();
        ui.AddComponent<CanvasGroup>();
        var time = Child(ui, "Time").AddComponent<GameMenuUITime>();
        time.timeText = Child(time.gameObject, "TimeText").AddComponent<Text>();
        time.dateText = Child(time.gameObject, "DateText").AddComponent<Text>();
        time.meridiemText = Child(time.gameObject, "MeridiemText").AddComponent<Text>();
        var menu = ui.AddComponent<GameMenuUI>();
        GameObject menuButton = Child(ui, "Menu");
        menuButton.AddComponent<Button>();
        Set(menu, "menuInputMan", menuButton.AddComponent<InputManager>());
        UnityEventTools.AddPersistentListener(menuButton.GetComponent<Button>().onClick, menu.ShowMenuChoices);
        GameObject choices = Child(ui, "Choices");
        Set(menu, "choicesPanel", (RectTransform)choices.transform);
        menu.choicesInputMan = choices.AddComponent<InputManager>();
        foreach (var choice in new (string, UnityAction)[] { ("Load", menu.OnClickLoadGame), ("Options", menu.OnClickOptions), ("MainMenu", menu.OnClickReturnToMainMenu), ("Quit", menu.OnClickQuitGame) })
            menu.choicesInputMan.navButtons.Add(NavButton(TextButton(choices, choice.Item1, choice.Item2).gameObject));
        Column(choices);
        Selectable load = choices.GetComponentInChildren<Button>(true);
        menu.choicesInputMan.navProfile = new NavStartProfile(load, load, load, load);
        menu.skipTimePanel = Child(ui, "SkipTime");
        TextButton(menu.skipTimePanel, "Skip", menu.OnDateTimeClick);
        return ui;
    }

    /// <summary>Sets the buttons and toggles under the root in a column, in their order (automatic navigation goes
    /// by position).</summary>
    private static void Column(GameObject root)
    {
        Selectable[] all = root.GetComponentsInChildren<Selectable>(true);
        for (int i = 0; i < all.Length; i++) all[i].transform.position = new Vector3(0, -i);
    }

    /// <summary>The tutorial's dark cover with the circle cut where a phase points (hidden until then).</summary>
    private static void CircleMask(GameObject town)
    {
        GameObject root = Child(town, "CircleMask");
        var mask = root.AddComponent<CircleMaskHandler>();
        mask.blackMaskCanvas = root.AddComponent<Canvas>();
        mask.blackBgObject = Child(root, "BlackBg").AddComponent<Image>();
        mask.blackBgObject.gameObject.SetActive(false);
        mask.maskObject = Child(root, "Mask").AddComponent<Image>();
        mask.maskObject.gameObject.SetActive(false);
        UnityEventTools.AddPersistentListener(mask.maskObject.gameObject.AddComponent<Button>().onClick, mask.OnMaskClick);
    }

    /// <summary>The say dialogue that the town's screens share: story and name texts, the name panels and their
    /// top and bottom places, the action and leave buttons, the next-line mask, the nameless speaker, the girls'
    /// characters (a girl speaks with her name panel and heart), the choices that the campaign map offers, and its
    /// input manager.</summary>
    private static TownSayDialogue TownSayDialogue(GameObject town)
    {
        GameObject say = Child(town, "TownSayDialogue");
        say.SetActive(false);
        say.AddComponent<Canvas>();
        say.AddComponent<CanvasGroup>();
        var dialogue = say.AddComponent<TownSayDialogue>();
        dialogue.m_InputManager = say.AddComponent<InputManager>();
        dialogue.storyTextPanel = (RectTransform)Child(say, "StoryPanel").transform;
        dialogue.storyText = Child(dialogue.storyTextPanel.gameObject, "StoryText").AddComponent<Text>();
        foreach (string rect in new[] { "textTopRect", "textBotRect", "nameTopRect", "nameBotRect" })
            Set(dialogue, rect, (RectTransform)Child(say, rect).transform);
        GameObject namePanel = Child(dialogue.nameBotRect.gameObject, "NamePanel");
        dialogue.nameText = Child(namePanel, "NameText").AddComponent<Text>();
        Set(dialogue, "NormalNamePanel", namePanel);
        GameObject waifuPanel = Child(dialogue.nameBotRect.gameObject, "WaifuNamePanel");
        waifuPanel.SetActive(false);
        Set(waifuPanel.AddComponent<WaifuNamePanelScript>(), "heartContainer", Child(waifuPanel, "Heart"));
        Set(dialogue, "WaifuNamePanel", waifuPanel);
        Set(dialogue, "waifuNameText", Child(waifuPanel, "NameText").AddComponent<Text>());
        dialogue.autoNextIndicator = Child(say, "AutoNext");
        Set(dialogue, "_buttonsPanel", Child(say, "Buttons"));
        dialogue.m_ActionButton = TextButton(say, "Action");
        dialogue.m_LeaveButton = TextButton(Child(say, "LeavePanel"), "Leave");
        dialogue.m_NextMask = Child(say, "NextMask").AddComponent<Image>();
        dialogue.m_ChoicesPanel = Child(say, "Choices");
        dialogue.m_ChoicesPanel.SetActive(false);
        dialogue.m_ChoicesContainer = Child(say, "ChoicesContainer").transform;
        dialogue.m_ChoiceButton = TextButton(dialogue.m_ChoicesPanel, "Choice");
        dialogue.m_ChoiceButton.gameObject.SetActive(false);
        Column(say);
        dialogue.nullPrefab = Host.Prefab("NullCharacter").AddComponent<Character>();
        Set(dialogue, "Girls", Array.ConvertAll(townGirls, g => new AssignedCharacterObj { name = g.Item2, girlChara = TownCharacter(g.Item2), girlID = g.Item1 }).ToList());
        return dialogue;
    }

    /// <summary>The girls as the place screens show them (who may be met, the sprite names of her standing and
    /// sitting looks, the topic screen's default greetings).</summary>
    private static void GrillsPool(GameObject parent)
    {
        var configs = new List<SelectableGrillData>();
        foreach (Girls girl in new[] { Girls.FARMER, Girls.PRINCESS, Girls.NURSE, Girls.WARRIOR, Girls.HANDMAIDEN })
        {
            var config = new SelectableGrillData { name = girl.ToString(), standingData = new SelectableSpritesData(), sittingData = new SelectableSpritesData() };
            Set(config, "assignedGirl", girl);
            Set(config, "cantSit", true);
            if (girl == Girls.FARMER) Set(config, "firstMeetVariable", "Met_Amy");
            var greeting = new TopicDialogueGreetingData();
            greeting.AssignDefaultGreeting("smile", "");
            greeting.AssignDefaultNotAvailGreeting("smile", "");
            Set(config, "topicGreetingData", greeting);
            configs.Add(config);
        }
        Set(parent.AddComponent<SelectableGrillsPoolScript>(), "_selectableGrillData", configs);
    }

    /// <summary>The five girls under GirlsDataContainer, with what their controllers read: id, name, a week's
    /// schedule, gift responses, topic display, the variable her route's end sets and the variables they keep. Amy's
    /// texts ship in Resources; her gift activity (the place screen's gift button) answers the gifts it knows with a
    /// shipped scene.</summary>
    internal static void GirlsUnder(GameObject parent)
    {
        GirlController amy = Girl(parent, Girls.FARMER, "Amelie", "Amy", (6, 12, SpecificLocations.FARM_HOUSE_EXTERIOR), (12, 21, SpecificLocations.MARKET));
        Set(amy.GiftResponsesCollection, "giftResponsesText", Resources.Load<TextAsset>("SceneData/AmyGiftResponses"));
        Set(amy.GiftResponsesCollection, "firstLoveScene", "AmyGiftLove");
        Set(amy.GiftResponsesCollection, "FirstLoveCheck", "Amy_FirstLove = 1");
        Set(amy, "variablesToKeepTxt", Resources.Load<TextAsset>("SceneData/AmyVariablesToKeep"));
        var gift = Child(amy.gameObject, "Gift").AddComponent<GiftActivity>();
        gift.SetTimeDuration(30);
        foreach (GiftResponseTypes type in new[] { GiftResponseTypes.NEUTRAL, GiftResponseTypes.DISLIKE })
        {
            var response = new GiftResponse();
            Set(response, "_giftResponseType", type);
            Set(response, "_dialogue", "AmyGiftThanks");
            gift.giftResponses.Add(response);
        }
        Girl(parent, Girls.PRINCESS, "Beatrice", "Beatrice", (6, 21, SpecificLocations.CASTLE_HALL));
        Girl(parent, Girls.NURSE, "Giselle", "Giselle", (6, 21, SpecificLocations.CLINIC));
        Girl(parent, Girls.WARRIOR, "Vel", "Vel", (6, 21, SpecificLocations.BARRACKS));
        Girl(parent, Girls.HANDMAIDEN, "Kamala", "Kamala", (6, 21, SpecificLocations.CASTLE_THRONE));
    }

    private static GirlController Girl(GameObject parent, Girls id, string name, string root, params (int from, int to, SpecificLocations place)[] day)
    {
        var girl = Child(parent, name).AddComponent<GirlController>();
        Set(girl, "_GirlID", id);
        girl.girlData.CharacterName = name;
        var week = new WeeklySchedule();
        foreach (Days d in Enum.GetValues(typeof(Days)))
            foreach (var block in day) week.AddSchedule(d, block.from, 0, block.to, 0, block.place);
        Set(girl, "_GameSchedules", new[] { week });
        Set(girl.GiftResponsesCollection, "giftResponsesText", new TextAsset());
        Set(girl.GreetingCollection, "girlID", id);
        Set(girl.GreetingCollection, "talksRoot", root);
        Set(girl, "_clearVariable", root.ToLowerInvariant() + "_clear");
        Set(girl, "variablesToKeepTxt", new TextAsset());
        return girl;
    }
}
