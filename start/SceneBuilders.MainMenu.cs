using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>mainMenuScene: the services, the data containers and ActionSelectionScript with its buttons.</summary>
    private static void MainMenu()
    {
        Services();
        DataContainers();
        GameObject menu = Inactive("ActionSelection");
        var script = menu.AddComponent<ActionSelectionScript>();
        script.waifuAnimations = Child(menu, "Waifu").AddComponent<CGMainMenu>();
        Set(script, "highlightImage", Host.Prefab("Highlight"));
        foreach (string name in new[] { "Continue", "NewGame", "LoadGame", "Extras", "Options", "Exit" })
        {
            GameObject button = Child(menu, name);
            script.mainMenuButtonsGroup.Add(button.AddComponent<Button>());
            Child(button, "Text").AddComponent<Text>();
        }
        script.exitButton = script.mainMenuButtonsGroup[5].gameObject;
        Child(menu, "Input").AddComponent<InputManager>();
        menu.SetActive(true);
    }

    /// <summary>endDemoScene: the services and EndDemoScript with its input manager.</summary>
    private static void EndDemo()
    {
        Services();
        GameObject root = Inactive("EndDemo");
        var script = root.AddComponent<EndDemoScript>();
        Set(script, "inputManager", Child(root, "Input").AddComponent<InputManager>());
        root.SetActive(true);
    }
}
