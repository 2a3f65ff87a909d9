using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>The popups that the running jobs open (PopupService loads them from Resources by path): the loading
    /// screen of an asynchronous scene load, a blank placeholder, the achievement notice and the new day's time
    /// transition with their texts. Every other popup's prefab is absent, as its screen is joined.</summary>
    private static void Popups()
    {
        Host.RegisterPrefab("Popup/LoadingScreenCanvas", () => Host.Prefab("LoadingScreenCanvas"));
        Host.RegisterPrefab("Popup/NotifPanel", NotifPanel);
        Host.RegisterPrefab("Popup/TimeTransitionCanvas", TimeTransition);
    }

    private static GameObject TimeTransition()
    {
        GameObject prefab = Host.Prefab("TimeTransitionCanvas");
        prefab.AddComponent<Canvas>();
        var transition = prefab.AddComponent<TimeTransitionCanvasScript>();
        transition.dateText = Child(prefab, "Date").AddComponent<Text>();
        transition.timeText = Child(prefab, "Time").AddComponent<Text>();
        return prefab;
    }

    private static GameObject NotifPanel()
    {
        GameObject prefab = Host.Prefab("NotifPanel");
        var notif = prefab.AddComponent<NotifUIController>();
        notif.notifPanel = Child(prefab, "Panel");
        notif.achievementIconHolder = Child(notif.notifPanel, "Icon").AddComponent<Image>();
        notif.titleText = Child(notif.notifPanel, "Title").AddComponent<Text>();
        notif.subtitleText = Child(notif.notifPanel, "Subtitle").AddComponent<Text>();
        notif.targetPosition = Child(prefab, "Shown").transform;
        notif.targetInitPos = Child(prefab, "Hidden").transform;
        return prefab;
    }
}
