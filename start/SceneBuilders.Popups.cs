using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>The popups that the running jobs open (PopupService loads them from Resources by path): the main
    /// menu's splash screen and the opening video it plays, the loading screen of an asynchronous scene load (a blank
    /// placeholder), the achievement notice and the new day's time transition, and the confirmation that most screens
    /// ask with.</summary>
    private static void Popups()
    {
        Host.RegisterPrefab("Popup/SplashScreenCanvas", SplashScreen);
        Host.RegisterPrefab("Popup/VideoCanvas", Video);
        Host.RegisterPrefab("Popup/LoadingScreenCanvas", () => Host.Prefab("LoadingScreenCanvas"));
        Host.RegisterPrefab("Popup/NotifPanel", NotifPanel);
        Host.RegisterPrefab("Popup/TimeTransitionCanvas", TimeTransition);
        Host.RegisterPrefab("Popup/ConfirmationCanvas", Confirmation);
    }

    /// <summary>The question, its sub-question (shown when there is one), the two buttons side by side with their
    /// labels and the input manager, which lists them for the arrow keys (the first press selects the first): the code
    /// wires the buttons and binds Esc and Enter.</summary>
    private static GameObject Confirmation()
    {
        GameObject prefab = Host.Prefab("ConfirmationCanvas");
        prefab.AddComponent<Canvas>();
        var input = prefab.AddComponent<InputManager>();
        var confirmation = prefab.AddComponent<ConfirmationCanvasScript>();
        Set(confirmation, "textComponent", Child(prefab, "Text").AddComponent<Text>());
        GameObject sub = Child(prefab, "SubText");
        sub.SetActive(false);
        Set(confirmation, "subTextComponent", sub.AddComponent<Text>());
        var buttons = new[] { TextButton(prefab, "buttonComponent1"), TextButton(prefab, "buttonComponent2") };
        for (int i = 0; i < buttons.Length; i++)
        {
            buttons[i].transform.localPosition = new Vector3(200 * i, -100, 0);
            Set(confirmation, buttons[i].name, buttons[i]);
            input.navButtons.Add(NavButton(buttons[i].gameObject));
        }
        input.navProfile = new NavStartProfile(buttons[0], buttons[0], buttons[0], buttons[0]);
        return prefab;
    }

    /// <summary>One splash (a second long) between the fades of its sprites and its black background.</summary>
    private static GameObject SplashScreen()
    {
        GameObject prefab = Host.Prefab("SplashScreenCanvas");
        var splash = prefab.AddComponent<SplashScreenController>();
        Type sequenceType = typeof(SplashScreenController).Assembly.GetType("SplashSequence");
        object sequence = Activator.CreateInstance(sequenceType);
        Set(sequence, "m_SplashObject", Child(prefab, "Logo"));
        Set(sequence, "m_Duration", 1f);
        Array sequences = Array.CreateInstance(sequenceType, 1);
        sequences.SetValue(sequence, 0);
        Set(splash, "m_SplashSequence", sequences);
        foreach (string fade in new[] { "m_SpriteObjectFade", "m_Blackbackground", "m_DisclaimerText" })
        {
            GameObject faded = Child(prefab, fade);
            faded.AddComponent<CanvasGroup>();
            Set(splash, fade, faded.AddComponent<TweenFade>());
        }
        return prefab;
    }

    private static GameObject Video()
    {
        GameObject prefab = Host.Prefab("VideoCanvas");
        var video = prefab.AddComponent<BELRENEXVideoPlayer>();
        prefab.AddComponent<SubtitleDisplayer>();
        GameObject image = Child(prefab, "Image");
        image.AddComponent<RawImage>();
        Set(video, "imageObject", image);
        GameObject skip = Child(prefab, "Skip");
        Child(skip, "Text").AddComponent<Text>();
        Set(video, "SkipCanvas", skip.AddComponent<CanvasGroup>());
        return prefab;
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
