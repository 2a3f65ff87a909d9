using UnityEngine;

public static partial class SceneBuilders
{
    /// <summary>The new game's tutorial, as the TutorialManager's phases hold it: each phase's target in the town's
    /// scene (a place's button or a map node), the helper's line over it, the targets it disables meanwhile, the
    /// narrations and the scenes it plays. Day one: the calendar, breakfast, out to the map, the tavern and its
    /// training, home again, the stats, rest; day two opens with a narration, and so does a new game+'s fifth day. The phases the calendar, the stats and
    /// the training window pass through point at what those open. Then the chains that shipped scenes start: the
    /// gift (out to the yard, Bessy, Amy, the say dialogue's gift button, the milk), skip time (out of the tavern,
    /// the time panel's clock, the popup, back to the tavern) and a morning (downstairs, breakfast, up to the room,
    /// the journal).</summary>
    static partial void TutorialPhases(GameObject town)
    {
        var manager = town.GetComponentInChildren<TutorialManager>(true);
        GameObject room = Place(town, SpecificLocations.FARM_HOUSE_ROOM), living = Place(town, SpecificLocations.FARM_HOUSE_LIVINGROOM);
        GameObject outside = Place(town, SpecificLocations.FARM_HOUSE_EXTERIOR), tavern = Place(town, SpecificLocations.TAVERN);
        GameObject[] roomButtons = { Find(room, "Back"), Find(room, "Rest"), Find(room, "Stats"), Find(room, "Journal"), Find(room, "Calendar") };

        Helper<FirstPhase>(manager, "firstPhase", Find(room, "Calendar"), "tutorial_calendar", roomButtons);
        Helper<SecondPhase>(manager, "secondPhase", null, "tutorial_calendar_day");
        Narrate<SecondFirstPhase>(manager, "secondFirstPhase", "tutorial_calendar_line1");
        Helper<ThirdPhase>(manager, "thirdPhase", Find(room, "Back"), "tutorial_leave_room", roomButtons);
        Scene<ForthPhase>(manager, "forthPhase", "TutorialBreakfast");
        Helper<FifthPhase>(manager, "fifthPhase", Find(living, "Back"), "tutorial_go_outside", Find(living, "FARM_HOUSE_ROOM"));
        Helper<SixthPhase>(manager, "sixthPhase", Find(outside, "Back"), "tutorial_to_map", Find(outside, "FARM_HOUSE_LIVINGROOM"));
        Location<TenthPhase>(manager, "tenthPhase", town, TownLocations.TAVERN, "tutorial_to_tavern");
        Scene<EleventhPhase>(manager, "eleventhPhase", "TutorialTavern");
        Helper<TwelfthPhase>(manager, "twelfthPhase", Find(tavern, "Train"), "tutorial_train", Find(tavern, "Back"));
        Helper<ForteenthPhase>(manager, "forteenthPhase", Find(town, "TrainingWindow/Start"), "tutorial_train_start", Find(town, "TrainingWindow/Close"));
        Helper<FifteenthPhase>(manager, "fifteenthPhase", Find(town, "TrainingWindow/Result/OK"), "tutorial_train_result");
        Scene<SixteenthPhase>(manager, "sixteenthPhase", "TutorialTavernAfter");
        Helper<SeventeenthPhase>(manager, "seventeenthPhase", Find(tavern, "Back"), "tutorial_leave_tavern", Find(tavern, "Train"));
        Location<EighteenthPhase>(manager, "eighteenthPhase", town, TownLocations.FARM_HOUSE, "tutorial_to_farm");
        Helper<NinteenthPhase>(manager, "ninteenthPhase", Find(outside, "FARM_HOUSE_LIVINGROOM"), "tutorial_go_inside", Find(outside, "Back"));
        Helper<TwentythPhase>(manager, "twentythPhase", Find(living, "FARM_HOUSE_ROOM"), "tutorial_to_room", Find(living, "Back"));
        Helper<TwentyFirstPhase>(manager, "twentyFirstPhase", Find(room, "Stats"), "tutorial_stats", roomButtons);
        Narrate<TwentyFirstHalfPhase>(manager, "twentyFirstHalfPhase", "tutorial_stats_line1");
        Helper<TwentySecondPhase>(manager, "twentySecondPhase", Find(room, "Rest"), "tutorial_rest", roomButtons);
        Narrate<Day2StartScene>(manager, "day2StartScene", "tutorial_day2_line1");
        Narrate<NGPlusNarrate>(manager, "ngPlusTutorial", "tutorial_ngplus_line1");

        GameObject amy = Find(outside, "Girls/FARMER"), arrow = Child(Find(town, "CircleMask"), "Arrow");
        arrow.SetActive(false);
        Helper<GiftMoveToFarm>(manager, "gift01", Find(living, "Back"), "tutorial_go_outside", Find(living, "FARM_HOUSE_ROOM"));
        Scene<GiftPlayFarmScene>(manager, "gift02", "TutorialGiftYard");
        var bessy = Helper<GiftClickBessy>(manager, "gift03", null, "tutorial_gift_bessy", Find(outside, "Back"), Find(outside, "FARM_HOUSE_LIVINGROOM"));
        Set(bessy, "amySlot", amy);
        Set(bessy, "ShowCircleMask", false);
        Narrate<GiftBessyFeedback>(manager, "gift03_5", "tutorial_gift_milk_line1");
        Narrate<GiftFeedbackDisplay>(manager, "gift04", "tutorial_gift_feedback_line1");
        Helper<GiftHighlightAmy>(manager, "gift05", amy, "tutorial_gift_amy", Find(outside, "Back"), Find(outside, "FARM_HOUSE_LIVINGROOM"));
        Set(Helper<GiftHighlightGiftButton>(manager, "gift06", Find(town, "TownSayDialogue/Action"), "tutorial_gift_button"), "bobbingArrowAnimation", arrow);
        Set(Helper<GiftSelectMilkButton>(manager, "gift07", null, "tutorial_gift_milk"), "bobbingArrowAnimation", arrow);
        Scene<GiftAfterGiftScene>(manager, "gift08", "TutorialGiftThanks");
        Narrate<GiftAfterAmyBanter>(manager, "gift09", "tutorial_gift_end_line1");

        GameObject map = Find(town, "Map");
        GameObject[] nodes = System.Array.ConvertAll(map.GetComponentsInChildren<MapNodeController>(true), n => n.gameObject);
        Helper<SkipOutOfTavernPhase>(manager, "skip01", Find(tavern, "Back"), "tutorial_skip_leave", Find(tavern, "Train"));
        Helper<SkipShowSkipDialoge>(manager, "skip02", Find(town, "TimeUI/SkipTime/Skip"), "tutorial_skip_open", nodes);
        Set(Helper<SkipTimeTimePhase>(manager, "skip03", null, "tutorial_skip_hours"), "ShowCircleMask", false);
        Helper<SkipBackToTavernPhase>(manager, "skip04", Find(map, "TAVERN"), "tutorial_to_tavern", nodes);
        Scene<SkipTavernScene>(manager, "skip05", "TutorialSkipAfter");

        Helper<TwentyThirdPhase>(manager, "twentyThirdPhase", Find(room, "Back"), "tutorial_leave_room", roomButtons);
        Scene<TwentyForthPhase>(manager, "twentyForthPhase", "TutorialMorningBreakfast");
        Scene<TwentyFifthPhase>(manager, "twentyFifthPhase", "TutorialMorningJournal");
        Helper<TwentySixthPhase>(manager, "twentySixthPhase", Find(living, "FARM_HOUSE_ROOM"), "tutorial_to_room");
        Narrate<TwentySeventhPhase>(manager, "twentySeventhPhase", "tutorial_journal_line1");
        Set(Helper<TwentyEightPhase>(manager, "twentyEightPhase", Find(room, "Journal"), "tutorial_journal", roomButtons), "inputManager", room.GetComponent<InputManager>());
    }

    private static GameObject Place(GameObject town, SpecificLocations place) { return Find(town, "Places/" + place); }

    private static GameObject Find(GameObject parent, string path) { return parent.transform.Find(path).gameObject; }

    private static T Phase<T>(TutorialManager manager, string field) where T : TutorialPhase, new()
    {
        var phase = new T();
        Set(manager, field, phase);
        return phase;
    }

    /// <summary>A phase that points at a target with the helper's line and disables the other buttons of the
    /// screen meanwhile (the target itself among them is left alone).</summary>
    private static T Helper<T>(TutorialManager manager, string field, GameObject target, string text, params GameObject[] others) where T : HelperPhase, new()
    {
        T phase = Phase<T>(manager, field);
        Set(phase, "mainTarget", Target(target, text, false));
        Set(phase, "others", System.Array.ConvertAll(System.Array.FindAll(others, o => o != target), o => Target(o, "", true)));
        return phase;
    }

    private static HelperTarget Target(GameObject target, string text, bool disable)
    {
        var helper = new HelperTarget { name = target != null ? target.name : "", TargetObject = target };
        Set(helper, "helperText", text);
        Set(helper, "helperSide", HelperSide.BOTTOM);
        Set(helper, "DisableMe", disable);
        return helper;
    }

    /// <summary>A walk on the map to a place: its node is the target, the other nodes are disabled.</summary>
    private static void Location<T>(TutorialManager manager, string field, GameObject town, TownLocations place, string text) where T : LocationPhase, new()
    {
        GameObject map = Find(town, "Map");
        var others = new System.Collections.Generic.List<GameObject>();
        foreach (MapNodeController node in map.GetComponentsInChildren<MapNodeController>(true)) others.Add(node.gameObject);
        T phase = Helper<T>(manager, field, Find(map, place.ToString()), text, others.ToArray());
        Set(phase, "targetLocation", place);
    }

    private static void Narrate<T>(TutorialManager manager, string field, params string[] lines) where T : NarratePhase, new()
    {
        Set(Phase<T>(manager, field), "linesOfText", lines);
    }

    private static void Scene<T>(TutorialManager manager, string field, string scene) where T : VNPhase, new()
    {
        T phase = Phase<T>(manager, field);
        Set(phase, "vnSceneRoot", "tutorial");
        Set(phase, "vnSceneToLoad", scene);
    }
}
