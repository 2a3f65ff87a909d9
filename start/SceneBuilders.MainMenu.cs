using ObriTro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using static UnityEngine.Events.UnityEventTools;

public static partial class SceneBuilders
{
    /// <summary>mainMenuScene: the services, the data containers, the waifu (she hides herself on waking, before the
    /// menu looks at her, and the splash or the menu's next load plays her), the debug values, and
    /// ActionSelectionScript with its logo and its seven buttons top to bottom (Continue first, Exit last), each wired
    /// to its handler and labelled by its token (continueText ... exitText). The input manager sits on the menu object
    /// ahead of the script, so it is awake when a second load's Awake inits it; it lists the buttons for the arrow keys
    /// (the first press selects Continue, or New Game while Continue is greyed out).</summary>
    private static void MainMenu()
    {
        Services();
        DataContainers();
        GameObject waifu = Inactive("Waifu");
        var cg = waifu.AddComponent<CGMainMenu>();
        waifu.SetActive(true);
        DebugObject<MainMenuDebugController>();

        GameObject menu = Inactive("ActionSelection");
        var input = menu.AddComponent<InputManager>();
        var script = menu.AddComponent<ActionSelectionScript>();
        script.waifuAnimations = cg;
        Set(script, "lELogo", Child(menu, "Logo").AddComponent<Image>());
        Set(script, "highlightImage", Host.Prefab("Highlight"));
        var handlers = new UnityAction[] { script.OnSelectContinue, script.OnSelectNewGame, script.OnSelectLoadGame, script.OnSelectGallery,
            script.OnSelectExtras, script.OnSelectOptions, script.OnSelectExit };
        string[] names = { "Continue", "NewGame", "LoadGame", "Gallery", "Extras", "Options", "Exit" };
        for (int i = 0; i < names.Length; i++)
        {
            GameObject button = Child(menu, names[i]);
            button.transform.localPosition = new Vector3(0, -40 * i, 0);
            var b = button.AddComponent<Button>();
            AddPersistentListener(b.onClick, handlers[i]);
            GameObject label = Child(button, "Text");
            label.AddComponent<Text>();
            label.AddComponent<LocalizeText>().Key = char.ToLower(names[i][0]) + names[i].Substring(1) + "Text";
            script.mainMenuButtonsGroup.Add(b);
            input.navButtons.Add(NavButton(button));
        }
        script.exitButton = script.mainMenuButtonsGroup[6].gameObject;
        input.navProfile = new NavStartProfile(script.mainMenuButtonsGroup[0], script.mainMenuButtonsGroup[0], null, null);
        input.backupNavProfile = new NavStartProfile(script.mainMenuButtonsGroup[1], script.mainMenuButtonsGroup[1], null, null);
        menu.SetActive(true);
    }

    /// <summary>A button that the arrow keys reach: its up and down neighbours are found by position.</summary>
    internal static NavigatableButton NavButton(GameObject button)
    {
        var nav = new NavigatableButton { buttonObj = button };
        nav.objSelectUp.isAuto = nav.objSelectDown.isAuto = nav.objSelectLeft.isAuto = nav.objSelectRight.isAuto = true;
        return nav;
    }

    /// <summary>endDemoScene: the services, the scene's debug values and EndDemoScript with its input manager, the
    /// nine links, Back (to the main menu, asked), and the thank-you screen's Back that offers New Game+, top to
    /// bottom, listed for the arrow keys (the first press selects the first link).</summary>
    private static void EndDemo()
    {
        Services();
        GameObject root = Inactive("EndDemo");
        var script = root.AddComponent<EndDemoScript>();
        var input = Child(root, "Input").AddComponent<InputManager>();
        Set(script, "inputManager", input);
        var buttons = new UnityAction[] { script.SurveyLink, script.PatreonLink, script.KickStarterLink, script.SteamWishlistLink, script.FacebookLink,
            script.TwitterLink, script.DiscordLink, script.MerchStoreLink, script.TheLetterLink, script.OnBack, script.OnBackFromTYScreen };
        for (int i = 0; i < buttons.Length; i++)
        {
            GameObject button = Child(root, buttons[i].Method.Name);
            button.transform.localPosition = new Vector3(0, -40 * i, 0);
            AddPersistentListener(button.AddComponent<Button>().onClick, buttons[i]);
            input.navButtons.Add(NavButton(button));
        }
        var first = input.navButtons[0].buttonObj.GetComponent<Button>();
        input.navProfile = new NavStartProfile(first, first, null, null);
        root.SetActive(true);
    }
}
