using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>The popups that the running jobs open (PopupService loads them from Resources by path): the loading
    /// screen of an asynchronous scene load, a blank placeholder, and the achievement notice with its texts.
    /// Every other popup's prefab is absent, as its screen is joined.</summary>
    private static void Popups()
    {
        Host.RegisterPrefab("Popup/LoadingScreenCanvas", () => Host.Prefab("LoadingScreenCanvas"));
        Host.RegisterPrefab("Popup/NotifPanel", NotifPanel);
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
