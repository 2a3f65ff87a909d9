using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static UnityEngine.Events.UnityEventTools;

public static partial class SceneBuilders
{
    /// <summary>The main menu's Gallery and Extras, and the credits that Extras (and the game's end) plays.</summary>
    private static void ExtrasPopups()
    {
        Host.RegisterPrefab("Popup/GalleryCanvas", GalleryCanvas);
        Host.RegisterPrefab("Popup/ExtrasCanvas", ExtrasCanvas);
        Host.RegisterPrefab("Popup/CreditsCanvas2", CreditsCanvas);
    }

    /// <summary>The gallery: a tab for each shipped category (the first on), the sub-group and image templates
    /// (inactive, under the parents their copies go to), the scroll view with its scrollbar, Back, and the
    /// fullscreen view it opens for an unlocked image. The code wires the sub-groups and the images.</summary>
    private static GameObject GalleryCanvas()
    {
        GameObject prefab = Host.Prefab("GalleryCanvas");
        prefab.AddComponent<Canvas>();
        var input = prefab.AddComponent<InputManager>();
        var gallery = prefab.AddComponent<GalleryController>();
        Set(gallery, "m_InputManager", input);
        GameObject back = Child(prefab, "Back");
        AddPersistentListener(back.AddComponent<Button>().onClick, gallery.ClosePanel);
        Set(gallery, "m_BackButton", back);
        input.navButtons.Add(NavButton(back));

        var categories = Child(prefab, "Categories").AddComponent<ToggleGroup>();
        var tabs = new List<Toggle>();
        for (int i = 0; i < 2; i++)
        {
            var tab = Child(categories.gameObject, "Category" + i).AddComponent<Toggle>();
            tab.isOn = i == 0;
            tab.group = categories;
            AddIntPersistentListener(tab.onValueChanged, gallery.ButtonSelectCategory, i);
            tabs.Add(tab);
        }
        Set(gallery, "m_CategoryButtons", tabs);

        GameObject subGroups = Child(prefab, "SubGroups");
        var subGroupToggles = subGroups.AddComponent<ToggleGroup>();
        Set(gallery, "m_SubGroupRectTransform", subGroups.transform);
        GameObject subGroup = Child(subGroups, "SubGroup");
        var subGroupButton = subGroup.AddComponent<GalleryButton>();
        subGroupButton.m_Button = subGroup.AddComponent<Toggle>();
        subGroupButton.m_Button.group = subGroupToggles;
        Set(subGroupButton, "m_Text", Child(subGroup, "Text").AddComponent<Text>());
        Set(gallery, "m_SubGroupButtonTemplate", subGroupButton);

        GameObject scroll = Child(prefab, "Scroll");
        var scrollRect = scroll.AddComponent<ScrollRect>();
        scrollRect.horizontalScrollbar = Child(scroll, "Scrollbar").AddComponent<Scrollbar>();
        Set(gallery, "m_scrollView", scrollRect);
        GameObject images = Child(scroll, "Images");
        Set(gallery, "m_ImagesRectTransform", images.transform);
        GameObject image = Child(images, "Image");
        var galleryImage = image.AddComponent<GalleryImage>();
        Set(galleryImage, "m_Image", Child(image, "Thumbnail").AddComponent<Image>());
        Set(galleryImage, "m_Button", image.AddComponent<Button>());
        Set(galleryImage, "m_Padlock", Child(image, "Padlock"));
        Set(gallery, "m_GalleryImageTemplate", galleryImage);
        Set(gallery, "m_GalleryFullscreenImage", GalleryFullscreen());
        return prefab;
    }

    /// <summary>The fullscreen view: its fade (which reports its end), the canvas the image goes under, the black
    /// background and its own input manager.</summary>
    private static GameObject GalleryFullscreen()
    {
        GameObject prefab = Host.Prefab("GalleryFullscreen");
        prefab.AddComponent<Canvas>();
        prefab.AddComponent<CanvasGroup>();
        var fullscreen = prefab.AddComponent<GalleryFullScreenScript>();
        var fade = prefab.AddComponent<TweenFade>();
        fade.fromAlpha = 0;
        fade.toAlpha = 1;
        fade.enabled = false;
        AddPersistentListener(fade.finishEvent, fullscreen.FinishAnimating);
        Set(fullscreen, "m_fadeScript", fade);
        Set(fullscreen, "m_CanvasObj", Child(prefab, "Canvas").transform);
        Set(fullscreen, "m_BlackBG", Child(prefab, "BlackBG").AddComponent<Image>());
        Set(fullscreen, "inputManager", prefab.AddComponent<InputManager>());
        return prefab;
    }

    /// <summary>Extras: the Achievements, Scenes and Music room tabs (toggles in one group, each telling its panel
    /// id first), Credits, Prologue and Close, and the three panels (inactive until their tab opens them). The input
    /// manager on the root is the one the panels find.</summary>
    private static GameObject ExtrasCanvas()
    {
        GameObject prefab = Host.Prefab("ExtrasCanvas");
        prefab.AddComponent<Canvas>();
        var input = prefab.AddComponent<InputManager>();
        var extras = prefab.AddComponent<ExtrasController>();
        Set(extras, "inputManager", input);
        Set(extras, "achievementsScript", Achievements(prefab));
        Set(extras, "chaptersScript", Chapters(prefab));
        Set(extras, "musicRoomScript", MusicRoom(prefab));
        AddPersistentListener(Child(prefab, "Close").AddComponent<Button>().onClick, extras.Close);

        GameObject tabs = Child(prefab, "Tabs");
        var group = tabs.AddComponent<ToggleGroup>();
        var buttons = new List<Selectable>();
        string[] names = { "achievementsButton", "scenesButton", "Credits", "Prologue", "musicRoomButton" };
        var toggled = new UnityEngine.Events.UnityAction<Toggle>[] { extras.ToggleAchievements, extras.ToggleScenesMenu, null, null, extras.ToggleMusicRoom };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject tab = Child(tabs, names[i]);
            tab.transform.localPosition = new Vector3(100 * i, 0, 0);
            if (toggled[i] == null)
            {
                var button = tab.AddComponent<Button>();
                AddIntPersistentListener(button.onClick, extras.OpenPanel, i);
                buttons.Add(button);
                continue;
            }
            var toggle = tab.AddComponent<Toggle>();
            toggle.group = group;
            AddIntPersistentListener(toggle.onValueChanged, extras.ChangePanelId, i);
            AddObjectPersistentListener(toggle.onValueChanged, toggled[i], toggle);
            Set(extras, names[i], toggle);
            buttons.Add(toggle);
        }
        Set(extras, "buttonsList", buttons);
        return prefab;
    }

    /// <summary>The achievements panel: the cell template (its button and icon, the scroller that keeps it in view)
    /// in the scroll view's container, and the chosen achievement's image, name and text.</summary>
    private static AchievementsController Achievements(GameObject extras)
    {
        GameObject panel = Child(extras, "Achievements");
        panel.SetActive(false);
        var achievements = panel.AddComponent<AchievementsController>();
        ScrollRect scroll = ScrollView(panel, "Scroll", "Cells");
        Set(achievements, "scrollRect", scroll);
        GameObject cells = scroll.content.gameObject;
        Set(achievements, "m_ImagesContainerRectTransform", cells.transform);
        GameObject cell = Child(cells, "Cell");
        cell.SetActive(false);
        var cellScript = cell.AddComponent<AchievementCellScript>();
        cellScript.m_IconImage = Child(cell, "Icon").AddComponent<Image>();
        Set(cellScript, "m_CellButton", cell.AddComponent<Button>());
        Set(cell.AddComponent<GiftCellSelectScroller>(), "rectToCheck", cell.transform);
        Set(achievements, "m_AchievementButtonTemplate", cell);
        Set(achievements, "m_AchievementImage", Child(panel, "Image").AddComponent<Image>());
        Set(achievements, "m_AcievementName", Child(panel, "Name").AddComponent<Text>());
        Set(achievements, "m_DescriptionText", Child(panel, "Description").AddComponent<Text>());
        return achievements;
    }

    /// <summary>The scenes panel: a tab for each girl and one for the others (by Girls id), and the scene cell
    /// template whose button replays its scene.</summary>
    private static ChaptersController Chapters(GameObject extras)
    {
        GameObject panel = Child(extras, "Scenes");
        panel.SetActive(false);
        var chapters = panel.AddComponent<ChaptersController>();
        var tabs = new List<GameObject>();
        foreach (Girls girl in System.Enum.GetValues(typeof(Girls)))
        {
            GameObject tab = Child(panel, girl.ToString());
            AddIntPersistentListener(tab.AddComponent<Button>().onClick, chapters.ButtonPopulateScenes, (int)girl);
            tabs.Add(tab);
        }
        Set(chapters, "subGroupCells", tabs);
        GameObject cell = Child(Child(panel, "Cells"), "SceneCell");
        cell.SetActive(false);
        var cellScript = cell.AddComponent<SceneCellScript>();
        AddPersistentListener(cell.AddComponent<Button>().onClick, cellScript.Click);
        Set(cellScript, "sceneName", Child(cell, "Name").AddComponent<Text>());
        Set(cellScript, "lockIcon", Child(cell, "Lock").AddComponent<Image>());
        Set(chapters, "sceneCell", cell);
        return chapters;
    }

    /// <summary>The music room: the album tab, the song button template (it plays its song), the song's art and the
    /// button that opens the soundtrack's folder.</summary>
    private static MusicRoomController MusicRoom(GameObject extras)
    {
        GameObject panel = Child(extras, "MusicRoom");
        panel.SetActive(false);
        var room = panel.AddComponent<MusicRoomController>();
        GameObject album = Child(panel, "Album0");
        AddIntPersistentListener(album.AddComponent<Button>().onClick, room.ButtonPopulateSongs, 0);
        Set(room, "subGroupCells", new List<GameObject> { album });
        GameObject songs = Child(panel, "Songs");
        Set(room, "songPanel", songs.transform);
        GameObject song = Child(songs, "Song");
        song.SetActive(false);
        var data = song.AddComponent<SongButtonData>();
        data.nameText = Child(song, "Name").AddComponent<Text>();
        AddPersistentListener(song.AddComponent<Button>().onClick, data.PlaySong);
        Set(room, "songButtonObj", song);
        Set(room, "songArtImage", Child(panel, "Art").AddComponent<Image>());
        AddPersistentListener(Child(panel, "OpenFolder").AddComponent<Button>().onClick, room.OpenFolder);
        return room;
    }

    /// <summary>The credits: the scrolling parent, the pool of entries it fills from the credits data (headers,
    /// texts, a role with its name template, backers, blank spaces), the backers' three columns, the backgrounds,
    /// the music it plays (its length sets the scroll's) and the input manager (Esc skips).</summary>
    private static GameObject CreditsCanvas()
    {
        GameObject prefab = Host.Prefab("CreditsCanvas2");
        prefab.AddComponent<Canvas>();
        prefab.AddComponent<CanvasGroup>();
        var credits = prefab.AddComponent<CreditsPoolData>();
        Set(credits, "inputManager", prefab.AddComponent<InputManager>());
        Set(credits, "clip", "BGMCredits");
        Set(credits, "clip2", "BGMCreditsEnd");
        Set(credits, "m_backGround", Child(prefab, "Background").AddComponent<Image>());
        Set(credits, "m_BGWhite", Child(prefab, "White").AddComponent<Image>());
        credits.mainParent = Child(prefab, "Main").transform;
        Set(credits, "spacer", Child(credits.mainParent.gameObject, "Spacer").AddComponent<LayoutElement>());
        GameObject pool = Child(prefab, "Pool");
        credits.poolParent = pool.transform;
        credits.pooledBlankSpaces = Pooled(pool, "Blank", 1, false);
        credits.pooledBlankSpace3s = Pooled(pool, "Blank3", 2, false);
        credits.pooledCreditsMainHeader = Pooled(pool, "MainHeader", 1, true);
        credits.pooledCreditsSubHeader = Pooled(pool, "SubHeader", 3, true);
        credits.pooledCreditsText = Pooled(pool, "Text", 2, true);
        credits.pooledCreditsBackers = Pooled(pool, "Backer", 3, true);
        credits.backersParent = pool.transform;

        GameObject role = Child(pool, "Role");
        var content = role.AddComponent<CreditsRoleContent>();
        GameObject roleLayout = Child(role, "Layout");
        roleLayout.AddComponent<VerticalLayoutGroup>();
        content.RoleText = Child(roleLayout, "Role").AddComponent<Text>();
        content.NameParent = Child(role, "Names");
        content.NameText = Child(content.NameParent, "Name");
        content.NameText.SetActive(false);
        Child(content.NameText, "Text").AddComponent<Text>();
        credits.pooledCreditsRole = new List<GameObject> { role };

        GameObject backers = Child(prefab, "Backers");
        var columns = backers.AddComponent<CreditsBackersContents>();
        columns.Column1 = Child(backers, "Column1");
        columns.Column2 = Child(backers, "Column2");
        columns.Column3 = Child(backers, "Column3");
        credits.backersParentObj = backers;
        return prefab;
    }

    /// <summary>The given number of pooled credits entries (with a text, if they show one) under the pool.</summary>
    private static List<GameObject> Pooled(GameObject pool, string name, int count, bool text)
    {
        var list = new List<GameObject>();
        for (int i = 0; i < count; i++)
        {
            GameObject entry = Child(pool, name + i);
            if (text) Child(entry, "Text").AddComponent<Text>();
            list.Add(entry);
        }
        return list;
    }
}
