using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>The town's popups of the squire's room and the time panel: stats, journal, calendar with a day's
    /// events, skip time, and the fertility day's question.</summary>
    private static void TownPopups()
    {
        Host.RegisterPrefab("Popup/StatsCanvas", Stats);
        Host.RegisterPrefab("Popup/JournalCanvas", Journal);
        Host.RegisterPrefab("Popup/CalendarCanvas", Calendar);
        Host.RegisterPrefab("Popup/CalendarEventDescCanvas", CalendarEventDesc);
        Host.RegisterPrefab("Popup/SkipTimeCanvas", SkipTime);
        Host.RegisterPrefab("Popup/FertilityPopupCanvas", Fertility);
    }

    private static readonly string[] HeartFields = { "aHeart", "bHeart", "gHeart", "vHeart", "kHeart" };

    /// <summary>The squire's stats (his and Hugh's numbers, experience bars, gold, the bag's items) and the
    /// relationship panel (a beating heart, a progress bar, a lock-in mark and a reset button per girl, in the order
    /// of the Girls enum); the tabs, close and reset buttons; Esc closes (code-wired). Each girl's progress tracker
    /// has one arc with no tracked scene yet.</summary>
    private static GameObject Stats()
    {
        GameObject prefab = Host.Prefab("StatsCanvas");
        prefab.AddComponent<Canvas>();
        prefab.AddComponent<InputManager>();
        var stats = prefab.AddComponent<StatsUIScript>();
        GameObject statsPanel = Child(prefab, "StatsPanel");
        GameObject relationship = Child(prefab, "RelationshipPanel");
        Set(stats, "statsPanel", statsPanel);
        Set(stats, "relationshipPanel", relationship);
        UnityEventTools.AddIntPersistentListener(TextButton(prefab, "StatsTab").onClick, stats.OpenPanel, 0);
        UnityEventTools.AddIntPersistentListener(TextButton(prefab, "RelationshipTab").onClick, stats.OpenPanel, 1);
        TextButton(prefab, "Close", stats.OnClickClose);

        Set(stats, "itemGrid", Child(statsPanel, "Items").transform);
        Set(stats, "itemCell", StatsItemCell());
        foreach (string text in new[] { "playerName", "charaHP", "charaStr", "charaInt", "charaCha", "hughHP", "hughStr", "strExp", "intExp", "chaExp", "goldText" })
            Set(stats, text, Child(statsPanel, text).AddComponent<Text>());
        Text noGift = Child(statsPanel, "noGiftText").AddComponent<Text>();
        noGift.enabled = false;
        Set(stats, "noGiftText", noGift);
        foreach (string slider in new[] { "strSlider", "intSlider", "chaSlider" }) Set(stats, slider, Child(statsPanel, slider).AddComponent<Slider>());

        var resets = new GameObject[5];
        var trackers = new List<RelationshipProgTrack>();
        for (int i = 0; i < 5; i++)
        {
            string letter = HeartFields[i].Substring(0, 1);
            GameObject girl = Child(relationship, ((Girls)i).ToString());
            Set(stats, HeartFields[i], (RectTransform)Child(girl, "Heart").transform);
            Set(stats, letter + "Prog", Child(girl, "Progress").AddComponent<Image>());
            Image lockIn = Child(girl, "LockIn").AddComponent<Image>();
            lockIn.enabled = false;
            Set(stats, letter + "LockInImg", lockIn);
            Button reset = TextButton(girl, "Reset");
            UnityEventTools.AddIntPersistentListener(reset.onClick, stats.ResetGrill, i);
            resets[i] = reset.gameObject;
            trackers.Add(new RelationshipProgTrack { trackedGirl = (Girls)i, arcTrackers = new List<ArcTracker> { new ArcTracker { trackedScenes = new List<TrackedScene>() } } });
        }
        Set(stats, "ResetButtons", resets);
        Set(stats, "ProgressTrackers", trackers);
        return prefab;
    }

    private static GameObject StatsItemCell()
    {
        GameObject prefab = Host.Prefab("StatsItemCell");
        var cell = prefab.AddComponent<StatsUIItemCellScript>();
        cell.itemImage = Child(prefab, "Image").AddComponent<Image>();
        cell.itemCountText = Child(prefab, "Count").AddComponent<Text>();
        cell.tooltipObj = Child(prefab, "Tooltip");
        cell.tooltipObj.AddComponent<Canvas>();
        cell.tooltipObj.SetActive(false);
        cell.itemNameText = Child(cell.tooltipObj, "Name").AddComponent<Text>();
        cell.itemDescriptionText = Child(cell.tooltipObj, "Description").AddComponent<Text>();
        cell.starObj = Child(Child(prefab, "Stars"), "Star");
        cell.starObj.SetActive(false);
        return prefab;
    }

    /// <summary>The journal: a beating heart per girl and the close button.</summary>
    private static GameObject Journal()
    {
        GameObject prefab = Host.Prefab("JournalCanvas");
        prefab.AddComponent<Canvas>();
        var journal = prefab.AddComponent<JournalUIScript>();
        for (int i = 0; i < 5; i++) Set(journal, HeartFields[i], (RectTransform)Child(prefab, ((Girls)i) + "Heart").transform);
        Set(journal, "ResetButtons", new GameObject[0]);
        TextButton(prefab, "Close", journal.CloseJournal);
        return prefab;
    }

    /// <summary>The calendar: the month's thirty day cells (a template the script copies), the month's number, the
    /// backer's picture (with its own canvas) and name tag for each of the four months, the back, next and previous
    /// month buttons, its input manager (Esc, the triggers: code-wired) and the tutorial's own input manager.</summary>
    private static GameObject Calendar()
    {
        GameObject prefab = Host.Prefab("CalendarCanvas");
        prefab.AddComponent<Canvas>();
        prefab.AddComponent<InputManager>();
        var calendar = prefab.AddComponent<CalendarUIScript>();
        GameObject backer = Child(prefab, "Backer");
        backer.AddComponent<Canvas>();
        calendar.backerImg = backer.AddComponent<Image>();
        calendar.backerNameTag = Child(backer, "NameTag").AddComponent<Image>();
        var backers = new List<BackerSprites>();
        for (int month = 1; month <= 4; month++)
            backers.Add(new BackerSprites { backerSprite = "CalendarBacker" + month, backerSpriteNameTag = "CalendarBackerName" + month });
        Set(calendar, "backerImgs", backers);
        calendar.monthText = Child(prefab, "Month").AddComponent<Text>();
        calendar.cellParent = Child(prefab, "Cells").transform;
        calendar.calendarCell = CalendarCell();
        calendar.backButton = TextButton(prefab, "Back", calendar.OnClickBack);
        calendar.nextMonthButton = TextButton(prefab, "NextMonth", calendar.OnClickNextMonth);
        calendar.prevMonthButton = TextButton(prefab, "PrevMonth", calendar.OnClickPrevMonth);
        calendar.tutInputManager = Child(prefab, "Tutorial").AddComponent<InputManager>();
        return prefab;
    }

    /// <summary>A day cell: its date, the icon panel with the icon template, the nine icons' sprites (blank), and the
    /// button that opens the day's events.</summary>
    private static GameObject CalendarCell()
    {
        GameObject prefab = Host.Prefab("CalendarCell");
        prefab.AddComponent<Image>();
        var cell = prefab.AddComponent<CalendarCellUI>();
        cell.date = Child(prefab, "Date").AddComponent<Text>();
        cell.iconPanel = Child(prefab, "Icons").transform;
        cell.icon = Child(cell.iconPanel.gameObject, "Icon");
        cell.icon.AddComponent<Image>();
        cell.icon.SetActive(false);
        cell.iconSprites = new Sprite[Enum.GetValues(typeof(Icons)).Length];
        UnityEventTools.AddPersistentListener(prefab.AddComponent<Button>().onClick, cell.SelectCell);
        return prefab;
    }

    /// <summary>A day's events: its date, the event list (a toggle per kind of event, in a toggle group) and the
    /// descriptions of the one chosen (templates the script copies), the texts shown when there is none, the skip
    /// to this date and close buttons, and its input manager (Esc, Backspace: code-wired).</summary>
    private static GameObject CalendarEventDesc()
    {
        GameObject prefab = Host.Prefab("CalendarEventDescCanvas");
        prefab.AddComponent<Canvas>();
        prefab.AddComponent<InputManager>();
        var desc = prefab.AddComponent<CalendarEventDescScript>();
        Set(desc, "dateText", Child(prefab, "Date").AddComponent<Text>());
        GameObject events = Child(prefab, "Events");
        var group = events.AddComponent<ToggleGroup>();
        GameObject eventCell = Child(events, "Event");
        eventCell.SetActive(false);
        var eventScript = eventCell.AddComponent<CalendarEventCellScript>();
        Set(eventScript, "eventChibi", Child(eventCell, "Chibi").AddComponent<Image>());
        Set(eventScript, "eventName", Child(eventCell, "Name").AddComponent<Text>());
        var toggle = eventCell.AddComponent<Toggle>();
        toggle.group = group;
        UnityEventTools.AddVoidPersistentListener(toggle.onValueChanged, eventScript.SelectEvent);
        Set(desc, "eventCell", eventCell);
        GameObject descCell = Child(Child(prefab, "Descriptions"), "Description");
        descCell.SetActive(false);
        var descScript = descCell.AddComponent<CalendarEventDescCellScript>();
        Set(descScript, "eventDescription", Child(descCell, "Text").AddComponent<Text>());
        Set(descScript, "breakLine", Child(descCell, "BreakLine"));
        Set(desc, "eventDescCell", descCell);
        foreach (string empty in new[] { "noRecText", "noEntryText" })
        {
            GameObject text = Child(prefab, empty);
            text.AddComponent<Text>();
            text.SetActive(false);
            Set(desc, empty, text);
        }
        Set(desc, "skipButton", TextButton(prefab, "Skip", desc.SkipTimeToThisDate).gameObject);
        TextButton(prefab, "Close", desc.Close);
        return prefab;
    }

    /// <summary>Skip time: the hours to skip and the time they lead to, minus and plus, OK and cancel, and its input
    /// manager (arrows, Enter, Esc: code-wired).</summary>
    private static GameObject SkipTime()
    {
        GameObject prefab = Host.Prefab("SkipTimeCanvas");
        prefab.AddComponent<Canvas>();
        prefab.AddComponent<CanvasGroup>();
        var skip = prefab.AddComponent<SkipTimePopup>();
        Set(skip, "inputManager", prefab.AddComponent<InputManager>());
        Set(skip, "hourText", Child(prefab, "Hours").AddComponent<Text>());
        Set(skip, "resultText", Child(prefab, "Result").AddComponent<Text>());
        skip.minusTimeButton = TextButton(prefab, "Minus", skip.MinusSkipTime);
        skip.addTimeButton = TextButton(prefab, "Plus", skip.PlusSkipTime);
        skip.okButton = TextButton(prefab, "OK", skip.SkipTime);
        skip.cancelButton = TextButton(prefab, "Cancel", skip.Close);
        return prefab;
    }

    /// <summary>The fertility day's question to a girl: where she stands, the yes and no choices, its input manager;
    /// each girl as she stands, with the variable that says she can be asked and her scene (not shipped).</summary>
    private static GameObject Fertility()
    {
        GameObject prefab = Host.Prefab("FertilityPopupCanvas");
        prefab.AddComponent<Canvas>();
        var fertility = prefab.AddComponent<FertilityCanvasController>();
        Set(fertility, "inputManager", prefab.AddComponent<InputManager>());
        fertility.CharaRoot = Child(prefab, "Character").transform;
        fertility.ChoicesPanel = Child(prefab, "Choices");
        fertility.YesTxt = TextButton(fertility.ChoicesPanel, "Yes", fertility.PlayFertilityDayScene).transform.Find("Text").GetComponent<Text>();
        fertility.NoTxt = TextButton(fertility.ChoicesPanel, "No", fertility.Close).transform.Find("Text").GetComponent<Text>();
        foreach (var girl in new[] { (Girls.FARMER, "Amelie", "Amy"), (Girls.PRINCESS, "Beatrice", "Beatrice"), (Girls.NURSE, "Giselle", "Giselle"), (Girls.WARRIOR, "Vel", "Vel"), (Girls.HANDMAIDEN, "Kamala", "Kamala") })
            fertility.Characters.Add(new FertilityDayCharacterDisplay { TargetGirl = girl.Item1, CharacterObject = TownCharacter(girl.Item2).gameObject,
                AskableVariable = "Can_FertilityDay_" + girl.Item3, FertilityDayScene = girl.Item3 + "/" + girl.Item3 + "FertilityDay" });
        return prefab;
    }
}
