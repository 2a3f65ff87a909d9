using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>Each place's way back: to the map (0) from a place the map opens, else to the place it is in.</summary>
    private static readonly Dictionary<SpecificLocations, SpecificLocations> placeParents = new Dictionary<SpecificLocations, SpecificLocations>
    {
        { SpecificLocations.CASTLE_GATE, SpecificLocations.CASTLE_HALL },
        { SpecificLocations.CASTLE_THRONE, SpecificLocations.CASTLE_HALL },
        { SpecificLocations.FARM_HOUSE_LIVINGROOM, SpecificLocations.FARM_HOUSE_EXTERIOR },
        { SpecificLocations.FARM_HOUSE_ROOM, SpecificLocations.FARM_HOUSE_LIVINGROOM },
        { SpecificLocations.MARKET, SpecificLocations.PLAZA },
    };

    /// <summary>The girls who may stand in a place (her schedule's places; all of them on the plaza, where a
    /// fertility day gathers them).</summary>
    private static readonly Dictionary<SpecificLocations, Girls[]> placeGirls = new Dictionary<SpecificLocations, Girls[]>
    {
        { SpecificLocations.FARM_HOUSE_EXTERIOR, new[] { Girls.FARMER } },
        { SpecificLocations.MARKET, new[] { Girls.FARMER } },
        { SpecificLocations.CASTLE_HALL, new[] { Girls.PRINCESS } },
        { SpecificLocations.CLINIC, new[] { Girls.NURSE } },
        { SpecificLocations.BARRACKS, new[] { Girls.WARRIOR } },
        { SpecificLocations.CASTLE_THRONE, new[] { Girls.HANDMAIDEN } },
        { SpecificLocations.PLAZA, new[] { Girls.FARMER, Girls.PRINCESS, Girls.NURSE, Girls.WARRIOR, Girls.HANDMAIDEN } },
    };

    /// <summary>The thirteen place screens (indexed by SpecificLocations, 0 empty), hidden until opened. Each has its
    /// controller, input manager (its buttons in a column, the arrows going from one to the next), time-of-day
    /// objects, the girls' slots and the way back; the squire's room its Rest, Stats, Journal and Calendar buttons;
    /// the farm house, castle hall and plaza the doors to their inner places (the plaza's to the market, shown once
    /// Serena has opened her shop); the market the shop; the barracks, archives and tavern their training; the
    /// outskirts the campaign.</summary>
    private static GameObject[] Places(GameObject town)
    {
        GameObject root = Child(town, "Places");
        var places = new GameObject[14];
        for (var location = SpecificLocations.CLINIC; location <= SpecificLocations.MARKET; location++)
        {
            GameObject go = Child(root, location.ToString());
            go.SetActive(false);
            var place = go.AddComponent<NewTownPlaceController>();
            var input = go.AddComponent<InputManager>();
            var buttons = new List<Button>();
            Set(place, "m_SpecificLocation", location);
            Set(place, "objectsHolder", Child(go, "Objects").AddComponent<TimedLocationObjectHolder>());
            var girls = Child(go, "Girls").AddComponent<PlaceGirlController>();
            Set(place, "m_placeGirlController", girls);
            if (placeGirls.TryGetValue(location, out Girls[] here))
                foreach (Girls girl in here) buttons.Add(GirlSlot(girls.gameObject, girl));

            bool inner = placeParents.TryGetValue(location, out SpecificLocations parent);
            place.backButton = PlaceButton(go, "Back", buttons);
            place.backButton.gameObject.AddComponent<BobbingAnimation>();
            UnityEventTools.AddIntPersistentListener(place.backButton.onClick, place.EnterPlace, inner ? (int)parent : 0);
            foreach (KeyValuePair<SpecificLocations, SpecificLocations> door in placeParents)
            {
                if (door.Value != location) continue;
                Button button = PlaceButton(go, door.Key.ToString(), buttons);
                UnityEventTools.AddIntPersistentListener(button.onClick, place.EnterPlace, (int)door.Key);
                if (door.Key == SpecificLocations.MARKET) Set(place, "MarketButton", button);
                else if (door.Key != SpecificLocations.CASTLE_GATE) Set(place, "nextButton", button);
            }
            Set(place, "m_ChildLocation", location == SpecificLocations.PLAZA ? SpecificLocations.MARKET : SpecificLocations.NONE);

            if (location == SpecificLocations.FARM_HOUSE_ROOM)
            {
                var room = go.AddComponent<SquireRoomPlaceController>();
                foreach (var action in new (string, UnityAction)[] { ("Rest", room.Rest), ("Stats", room.OpenCharacterStats), ("Journal", room.OpenJournal), ("Calendar", room.OpenCalendar) })
                    UnityEventTools.AddPersistentListener(PlaceButton(go, action.Item1, buttons).onClick, action.Item2);
            }
            PlayerStats? stat = location == SpecificLocations.BARRACKS ? PlayerStats.STRENGTH : location == SpecificLocations.ARCHIVES ? PlayerStats.INTELIGENCE
                : location == SpecificLocations.TAVERN ? PlayerStats.CHARISMA : (PlayerStats?)null;
            if (stat != null) UnityEventTools.AddIntPersistentListener(PlaceButton(go, "Train", buttons).onClick, place.TrainStat, (int)stat);
            if (location == SpecificLocations.MARKET)
            {
                Button shopButton = PlaceButton(go, "Shop", buttons);
                var shop = shopButton.gameObject.AddComponent<ShopActivity>();
                shop.shopID = "MarketShop";
                UnityEventTools.AddPersistentListener(shopButton.onClick, shop.Do);
            }
            if (location == SpecificLocations.OUTSKIRTS)
            {
                Button campaign = PlaceButton(go, "Campaign", buttons);
                Set(place, "CampaignButton", campaign);
                UnityEventTools.AddPersistentListener(campaign.onClick, place.OpenCampaign);
            }
            if (location == SpecificLocations.FARM_HOUSE_EXTERIOR) Yard(go);
            Column(go);
            input.navButtons = buttons.ConvertAll(b => NavButton(b.gameObject));
            input.navProfile = new NavStartProfile(place.backButton, place.backButton, place.backButton, place.backButton);
            places[(int)location] = go;
        }
        return places;
    }

    /// <summary>The yard's animated objects and what a click on them gives: a time-of-day object in the place's
    /// holder loads the yard's animated background for the time of day (AnimatedBGs/Yard and Morning, Afternoon or
    /// Night, built by YardObjects) and starts its clickable objects; the yard's handler gives the farmable item of a
    /// clicked object's name once the click's animation is over.</summary>
    private static void Yard(GameObject yard)
    {
        var background = Child(yard, "Animals").AddComponent<TimedSpineObject>();
        Set(background, "spineToLoad", "Yard");
        yard.GetComponentInChildren<TimedLocationObjectHolder>(true).objects = new TimedLocationObject[] { background };
        yard.AddComponent<FarmableItemsHandler>();
    }

    /// <summary>One of the yard's animated backgrounds, as TimedSpineObject loads it anew when the time of day
    /// changes: the manager of its clickable objects, Bessy (her walk's skeleton) and beside her the hotspots a click
    /// hits, Bessy's and the flowers' (a button with its image, the manager's handler of that name, whose click the
    /// manager plays).</summary>
    private static GameObject YardObjects(string name)
    {
        GameObject prefab = Host.Prefab(name);
        var manager = prefab.AddComponent<InteractableObjectsManager>();
        Set(manager, "bgSpine", prefab.AddComponent<Spine.Unity.SkeletonAnimation>());
        var bessy = Child(prefab, "Bessy").AddComponent<Spine.Unity.SkeletonAnimation>();
        bessy.gameObject.AddComponent<BessyBehaviour>();
        GameObject hotspots = Child(prefab, "Hotspots");
        foreach (var spot in new[] { ("Bessy", "BESSIE-04MOOMILK", "BESSIE-03MOO"), ("Flowers", "FLOWERS-01PICK", "FLOWERS-02SWAY") })
        {
            GameObject hotspot = Child(hotspots, spot.Item1);
            Child(hotspot, "Image").AddComponent<Image>();
            var button = hotspot.AddComponent<Button>();
            button.targetGraphic = hotspot.AddComponent<Image>();
            var handler = hotspot.AddComponent<InteractableObjectsHandler>();
            handler.interactType = InteractType.ONESHOT;
            handler.onClickAnimation = spot.Item2;
            handler.onClickAnimation2 = spot.Item3;
            handler.isPlayedKey = spot.Item1 + "Clicked";
            if (spot.Item1 == "Bessy") handler.overrideSpine = bessy;
            UnityEventTools.AddObjectPersistentListener(button.onClick, manager.OnClickObj, handler);
        }
        return prefab;
    }

    private static Button PlaceButton(GameObject place, string name, List<Button> buttons)
    {
        Button button = TextButton(place, name);
        buttons.Add(button);
        return button;
    }

    /// <summary>A girl's standing spot in a place: her button, shown when she is there.</summary>
    private static Button GirlSlot(GameObject parent, Girls girl)
    {
        GameObject go = Child(parent, girl.ToString());
        var slot = go.AddComponent<TownGrillSlot>();
        Set(slot, "DefaultGirl", new List<Girls> { girl });
        Set(slot, "forState", GrillStates.STANDING);
        var button = go.AddComponent<Button>();
        button.targetGraphic = go.AddComponent<Image>();
        Set(slot, "grillButton", button);
        UnityEventTools.AddPersistentListener(button.onClick, slot.OnGrillClick);
        return button;
    }

    /// <summary>The training window (hidden until a train button opens it): the stat's texts, the light, medium and
    /// heavy kinds as toggles of one group with their costs and locks, the experience bars, the start and close
    /// buttons (the kinds and start listed in that order for the arrow keys, light selected first), the training's
    /// frames and voice names, and the result window with its close button.</summary>
    private static TrainingWindow2Handler TrainingWindow(GameObject town)
    {
        GameObject go = Child(town, "TrainingWindow");
        go.SetActive(false);
        var input = go.AddComponent<InputManager>();
        var window = go.AddComponent<TrainingWindow2Handler>();
        window.TrainingWindow = go;
        window.canvasGroup = go.AddComponent<CanvasGroup>();
        var strings = new List<StatStrings>();
        var animations = new List<TrainAnimation>();
        var voices = new List<TrainVA>();
        foreach (PlayerStats stat in new[] { PlayerStats.STRENGTH, PlayerStats.INTELIGENCE, PlayerStats.CHARISMA })
        {
            string name = stat == PlayerStats.INTELIGENCE ? "Intelligence" : stat.ToString().Substring(0, 1) + stat.ToString().Substring(1).ToLowerInvariant();
            strings.Add(new StatStrings { name = name, AssignedStat = stat, StatStringLong = name.ToLowerInvariant() + "Text", StatStringShort = name.Substring(0, 3).ToLowerInvariant() + "Text" });
            var frames = new List<AnimationSprites>();
            foreach (TrainingTypes type in new[] { TrainingTypes.NONE, TrainingTypes.LIGHT, TrainingTypes.MEDIUM, TrainingTypes.LARGE })
                frames.Add(new AnimationSprites { trainName = type.ToString(), frameName = new[] { "1" } });
            animations.Add(new TrainAnimation { animName = name, trainAnimations = frames });
            voices.Add(new TrainVA { stat = stat, VA = new List<string> { "Squire_Train" + name } });
        }
        Set(window, "statStrings", strings);
        Set(window, "trainAnimations", animations);
        Set(window, "trainVA", voices);
        Set(window, "trainLeveledVA", voices);
        Set(window, "trainAddExpVA", voices);
        GameObject anim = Child(go, "Animation");
        Set(window, "trainAnimBG", anim.AddComponent<Image>());
        GameObject sprite = Child(anim, "Sprite");
        sprite.AddComponent<Image>();
        Set(window, "trainAnimSprite", sprite.AddComponent<FrameByFrameAnimation>());

        foreach (string text in new[] { "trainingDescription", "statShortText", "timeEndText", "durationText", "windowCostText", "playerGoldText", "prevStatText", "projStatText" })
            Set(window, text, Child(go, text).AddComponent<Text>());
        window.expBar = new EXPBar { ExpText = Child(go, "Exp").AddComponent<Text>(), CurrentExpBar = new BarSet(), ProjectedExpBar = new BarSet() };
        Button start = TextButton(go, "Start");
        window.startTrainButton = start.gameObject;
        UnityEventTools.AddPersistentListener(start.onClick, window.Train);
        TextButton(go, "Close", window.CloseTraining);
        GameObject kinds = Child(go, "Kinds");
        var group = kinds.AddComponent<ToggleGroup>();
        int cost = 50;
        foreach (var kind in new[] { (TrainingTypes.LIGHT, "Light", "lightTrnButton"), (TrainingTypes.MEDIUM, "Medium", "medTrnButton"), (TrainingTypes.LARGE, "Heavy", "heavyTrnButton") })
        {
            GameObject k = Child(kinds, kind.Item2);
            var button = k.AddComponent<TrainingButton>();
            button.trainCost = cost;
            cost *= 2;
            button.buttonObj = k.AddComponent<Toggle>();
            button.buttonObj.group = group;
            UnityEventTools.AddIntPersistentListener(button.buttonObj.onValueChanged, window.UpdateTrainingType, (int)kind.Item1);
            button.lockObj = Child(k, "Lock");
            button.costText = Child(k, "Cost").AddComponent<Text>();
            button.startButton = start;
            Set(window, kind.Item3, button);
            input.navButtons.Add(NavButton(k));
        }
        input.navButtons.Add(NavButton(start.gameObject));
        Selectable light = window.lightTrnButton.buttonObj;
        input.navProfile = new NavStartProfile(light, light, light, light);

        GameObject result = Child(go, "Result");
        result.SetActive(false);
        window.TrainingResultWindow = result;
        window.TrainingResultImage = result.AddComponent<Image>();
        Button ok = TextButton(result, "OK");
        ok.gameObject.AddComponent<InputManager>();
        UnityEventTools.AddPersistentListener(ok.onClick, window.CloseTrainResultWindow);
        window.resultExpBar = new EXPBar { ExpText = Child(result, "Exp").AddComponent<Text>(), CurrentExpBar = new BarSet(), ProjectedExpBar = new BarSet() };
        foreach (string text in new[] { "resultHeader", "resultIncreaseReport", "resultSubText" })
            Set(window, text, Child(result, text).AddComponent<Text>());
        window.resultLvlPanel = Child(result, "Level");
        foreach (string text in new[] { "resultStatString", "resultPrevStat", "resultProjStat" })
            Set(window, text, Child(window.resultLvlPanel, text).AddComponent<Text>());
        foreach (string panel in new[] { "SquireHp", "HughHp", "Atk" })
        {
            GameObject p = Child(window.resultLvlPanel, panel);
            string field = "result" + panel;
            Set(window, field + "PrevStat", Child(p, "Prev").AddComponent<Text>());
            Set(window, field + "ProjStat", Child(p, "Proj").AddComponent<Text>());
        }
        Column(go);
        return window;
    }
}
