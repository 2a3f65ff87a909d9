using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>The town's popups that its places open: the topic screen (with the gift panel), the shop and its
    /// sell popup, and the rest selection.</summary>
    private static void TownScreens()
    {
        Host.RegisterPrefab("Popup/TopicSelectionCanvas", TopicSelection);
        Host.RegisterPrefab("Popup/ShopCanvas", Shop);
        Host.RegisterPrefab("Popup/SellItemCanvas", SellItem);
        Host.RegisterPrefab("Popup/RestSelectionCanvas", RestSelection);
        townCharacters.Clear();
    }

    /// <summary>The girls the town's screens show: who she is, her character's name, the folder of her talks.</summary>
    private static readonly (Girls, string, string)[] townGirls = { (Girls.FARMER, "Amelie", "Amy"), (Girls.PRINCESS, "Beatrice", "Beatrice"), (Girls.NURSE, "Giselle", "Giselle"), (Girls.WARRIOR, "Vel", "Vel"), (Girls.HANDMAIDEN, "Kamala", "Kamala") };

    private static readonly Dictionary<string, SplitCharacter> townCharacters = new Dictionary<string, SplitCharacter>();

    /// <summary>A split character asset as the town's screens show it (her expressions' config shipped in
    /// Resources/SceneData), one per name, so the screens and the say dialogue refer to the same one.</summary>
    private static SplitCharacter TownCharacter(string name)
    {
        if (!townCharacters.TryGetValue(name, out SplitCharacter character)) townCharacters[name] = character = SplitGirl(Host.Prefab(name), name.ToLowerInvariant());
        return character;
    }

    /// <summary>The topic screen: the girl as she stands (one display per girl, her greeting when none ships, the
    /// folder of her talk scenes), the four topic buttons (shown one a topic) and the template of the scrolled list,
    /// and the gift panel (hidden until the say dialogue's Gift button): a cell template per gift in the bag, whose
    /// click gives it, and the text shown when the bag is empty.</summary>
    private static GameObject TopicSelection()
    {
        GameObject prefab = Host.Prefab("TopicSelectionCanvas");
        prefab.AddComponent<Canvas>();
        var topics = prefab.AddComponent<TopicsController>();
        topics.inpManager = prefab.AddComponent<InputManager>();
        topics.splitCharacterHolder = Child(prefab, "Character").transform;
        var characters = new List<TopicCharacterDisplay>();
        foreach (var girl in townGirls)
        {
            var display = new TopicCharacterDisplay { name = girl.Item3 };
            Set(display, "girlID", girl.Item1);
            Set(display, "characterObject", TownCharacter(girl.Item2));
            Set(display, "talksRoot", girl.Item3);
            Set(display, "defultText", "Hello, {$mcName}!");
            characters.Add(display);
        }
        Set(topics, "characters", characters);
        topics.TopicSelectionPanel = Child(prefab, "Topics");
        topics.normalPanel = Child(topics.TopicSelectionPanel, "Normal");
        var buttons = new TopicButton[4];
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i] = TopicButtonUnder(topics.normalPanel, "Topic" + i);
            buttons[i].gameObject.SetActive(false);
        }
        Set(topics, "topicButtons", buttons);
        topics.scrollablePanel = Child(topics.TopicSelectionPanel, "Scrollable");
        topics.buttonsHolder = topics.scrollablePanel.transform;
        topics.topicButton = TopicButtonUnder(topics.scrollablePanel, "Topic").gameObject;
        topics.topicButton.SetActive(false);

        topics.GiftSelectionPanel = Child(prefab, "Gifts");
        topics.GiftSelectionPanel.SetActive(false);
        var gifts = topics.GiftSelectionPanel.AddComponent<GiftController>();
        Set(gifts, "topicsController", topics);
        Set(gifts, "inpManager", topics.GiftSelectionPanel.AddComponent<InputManager>());
        gifts.tutInputManager = Child(topics.GiftSelectionPanel, "TutorialInput").AddComponent<InputManager>();
        Set(gifts, "noGiftText", Child(topics.GiftSelectionPanel, "NoGift").AddComponent<Text>());
        var scroll = Child(topics.GiftSelectionPanel, "Scroll").AddComponent<ScrollRect>();
        scroll.content = (RectTransform)Child(scroll.gameObject, "Content").transform;
        Set(gifts, "scrollRect", scroll);
        Set(gifts, "giftCellParent", scroll.content);
        GameObject cell = Child(topics.GiftSelectionPanel, "Cell");
        cell.SetActive(false);
        var handler = cell.AddComponent<GiftCellHandler>();
        handler.giftImage = Child(cell, "Image").AddComponent<Image>();
        handler.giftName = Child(cell, "Name").AddComponent<Text>();
        handler.giftDesc = Child(cell, "Description").AddComponent<Text>();
        handler.quantity = Child(cell, "Quantity").AddComponent<Text>();
        handler.starObj = Child(Child(cell, "Stars"), "Star");
        handler.starObj.SetActive(false);
        var click = cell.AddComponent<Button>();
        handler.button = click;
        UnityEventTools.AddPersistentListener(click.onClick, handler.OnClick);
        Set(gifts, "giftCellTemplate", cell);
        Column(prefab);
        return prefab;
    }

    private static TopicButton TopicButtonUnder(GameObject parent, string name)
    {
        GameObject go = Child(parent, name);
        var topic = go.AddComponent<TopicButton>();
        Set(topic, "m_Button", go.AddComponent<Button>());
        Set(topic, "m_Text", Child(go, "Text").AddComponent<Text>());
        Set(topic, "m_BgImage", go.AddComponent<Image>());
        Set(topic, "m_BorderImage", Child(go, "Border").AddComponent<Image>());
        return topic;
    }

    /// <summary>Serena's shop: her split character and lines (shipped in Resources/SceneData), the buy and sell
    /// tabs as toggles of one group, the scrolled list of item buttons (a template whose click offers to buy or
    /// sell the item), the gold and description texts.</summary>
    private static GameObject Shop()
    {
        GameObject prefab = Host.Prefab("ShopCanvas");
        prefab.AddComponent<Canvas>();
        var shop = prefab.AddComponent<ShopController>();
        Set(shop, "inputManager", prefab.AddComponent<InputManager>());
        Set(shop, "serenaResponsesData", Resources.Load<TextAsset>("SceneData/SerenaResponses"));
        Set(shop, "serenaDescriptionsData", Resources.Load<TextAsset>("SceneData/SerenaDescriptions"));
        Set(shop, "serenaSplitCharacter", TownCharacter("Serena").gameObject);
        Set(shop, "characterHolder", Child(prefab, "Character").transform);
        foreach (string image in new[] { "shopChara", "shopBG" }) Set(shop, image, Child(prefab, image).AddComponent<Image>());
        foreach (string text in new[] { "goldText", "descriptionText", "shopName", "charaName" }) Set(shop, text, Child(prefab, text).AddComponent<Text>());
        GameObject tabs = Child(prefab, "Tabs");
        var group = tabs.AddComponent<ToggleGroup>();
        var toggles = new Toggle[2];
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i] = Child(tabs, i == 0 ? "Buy" : "Sell").AddComponent<Toggle>();
            toggles[i].group = group;
            UnityEventTools.AddVoidPersistentListener(toggles[i].onValueChanged, shop.ToggleItemDisplay);
        }
        Set(shop, "toogles", toggles);
        Set(shop, "buyTab", toggles[0]);
        Set(shop, "sellTab", toggles[1]);
        var scroll = Child(prefab, "Items").AddComponent<ScrollRect>();
        scroll.viewport = (RectTransform)scroll.transform;
        scroll.content = (RectTransform)Child(scroll.gameObject, "Content").transform;
        Set(shop, "scrollRect", scroll);

        GameObject item = Child(prefab, "Item");
        item.SetActive(false);
        item.AddComponent<Image>();
        var button = item.AddComponent<ShopItemButton>();
        foreach (string text in new[] { "m_NameText", "m_DescriptionText", "m_PriceText", "m_StockText" }) Set(button, text, Child(item, text).AddComponent<Text>());
        Set(button, "m_itemImage", Child(item, "Image").AddComponent<Image>());
        GameObject star = Child(Child(item, "Stars"), "Star");
        star.SetActive(false);
        Set(button, "starObj", star);
        Button buy = TextButton(item, "Buy");
        button.m_Button = buy;
        Set(button, "m_ButtonText", buy.transform.Find("Text").GetComponent<Text>());
        Set(button, "m_ButtonImage", buy.image);
        button.buyButtonCanvasGroup = buy.gameObject.AddComponent<CanvasGroup>();
        UnityEventTools.AddPersistentListener(buy.onClick, button.ShowBuySellPopup);
        Set(shop, "shopItemTemplate", item);
        return prefab;
    }

    /// <summary>How many of an item to sell: the quantity, the gold it brings and the quantity held, the first,
    /// previous, next and last buttons, Sell and Cancel, and the input manager.</summary>
    private static GameObject SellItem()
    {
        GameObject prefab = Host.Prefab("SellItemCanvas");
        prefab.AddComponent<Canvas>();
        Child(prefab, "Input").AddComponent<InputManager>();
        var sell = prefab.AddComponent<SellConfirmationController>();
        sell.SellQuantityText = Child(prefab, "Quantity").AddComponent<Text>();
        sell.GoldAmountText = Child(prefab, "Gold").AddComponent<Text>();
        sell.QuantityHeldText = Child(prefab, "Held").AddComponent<Text>();
        foreach (var step in new (string, UnityAction)[] { ("StartButton", sell.GoToOne), ("PrevButton", sell.PrevNumber), ("NextButton", sell.NextNumber), ("LastButton", sell.GoToLast) })
        {
            Button button = TextButton(prefab, step.Item1);
            UnityEventTools.AddPersistentListener(button.onClick, step.Item2);
            Set(sell, step.Item1, button);
        }
        TextButton(prefab, "Sell", sell.Sell);
        TextButton(prefab, "Cancel", sell.Cancel);
        Column(prefab);
        return prefab;
    }

    /// <summary>Rest and save, rest without saving, and close, with the input manager that closes it on Esc.</summary>
    private static GameObject RestSelection()
    {
        GameObject prefab = Host.Prefab("RestSelectionCanvas");
        prefab.AddComponent<Canvas>();
        Child(prefab, "Input").AddComponent<InputManager>();
        var rest = prefab.AddComponent<RestSelectionController>();
        foreach (var choice in new (string, string, UnityAction)[] { ("RestAndSave", "m_restSaveButton", rest.RestAndSave), ("Rest", "m_restButton", rest.Rest), ("Close", "m_closeButton", rest.Close) })
        {
            Button button = TextButton(prefab, choice.Item1);
            UnityEventTools.AddPersistentListener(button.onClick, choice.Item3);
            Set(rest, choice.Item2, button);
        }
        Column(prefab);
        return prefab;
    }
}
