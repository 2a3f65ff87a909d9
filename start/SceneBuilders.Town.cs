using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>gameSceneV2: TownController with the town's places and its say dialogue (hidden until a screen shows
    /// it; the transitions read its mask), the player's marker that a new day puts back home, the training
    /// activities and the shop's entry that the town's screens call, and the TutorialManager.</summary>
    private static void Town()
    {
        GameObject town = Inactive("Town");
        foreach (TownLocations location in Enum.GetValues(typeof(TownLocations)))
        {
            if (location != TownLocations.NONE) Child(town, location.ToString()).AddComponent<TownPlaceController>().location = location;
        }
        Training(town, TownLocations.BARRACKS, PlayerStats.STRENGTH);
        Training(town, TownLocations.ARCHIVES, PlayerStats.INTELIGENCE);
        Training(town, TownLocations.TAVERN, PlayerStats.CHARISMA);
        var shop = Child(town.transform.Find(TownLocations.PLAZA.ToString()).gameObject, "Shop").AddComponent<ShopActivity>();
        shop.shopID = "MarketShop";

        GameObject player = Child(town, "Player");
        player.AddComponent<Image>();
        player.AddComponent<BobbingAnimation>();
        GameObject icon = Child(player, "Icon");
        Image iconImage = icon.AddComponent<Image>();
        icon.AddComponent<FrameByFrameAnimation>();
        Set(player.AddComponent<PlayerTownController>(), "playerIcon", iconImage);

        GameObject say = Child(town, "TownSayDialogue");
        say.SetActive(false);
        var dialogue = say.AddComponent<TownSayDialogue>();
        dialogue.m_NextMask = Child(say, "NextMask").AddComponent<Image>();
        Child(town, "TownController").AddComponent<TownController>().townSayDialogue = dialogue;
        Child(town, "Tutorial").AddComponent<TutorialManager>();
        town.SetActive(true);
    }

    private static void Training(GameObject town, TownLocations place, PlayerStats stat)
    {
        var activity = Child(town.transform.Find(place.ToString()).gameObject, "Train" + stat).AddComponent<TrainingActivity>();
        activity.StatToTrain = stat;
        activity.statToTrain.Add(new StatusTime { trainingType = TrainingTypes.LIGHT, StatValue = 10, trainTime = 60 });
        activity.SetTimeDuration(60);
    }

    /// <summary>The five girls under GirlsDataContainer, with what their controllers read: id, name, a week's
    /// schedule, gift responses, topic display and the variables they keep. Amy's texts ship in Resources; her
    /// gift activity (the place screen's gift button) answers the gifts it knows with a shipped scene.</summary>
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
        Set(girl, "variablesToKeepTxt", new TextAsset());
        return girl;
    }
}
