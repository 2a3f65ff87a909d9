using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>The VN's popups and particles that Resources.Load finds: the backlog, the focus object, and the
    /// hearts of a girl's name panel (beating, a gain of affection, an arc up; the town's stats and journal show the
    /// beating one too).</summary>
    private static void VNPopups()
    {
        Host.RegisterPrefab("Popup/VNBacklogCanvas", Backlog);
        Host.RegisterPrefab("Popup/FocusObjectCanvas", FocusObject);
        Host.RegisterPrefab("Particles/VN/BeatingHeart", BeatingHeart);
        Host.RegisterPrefab("Particles/VN/HeartIncrease", HeartIncrease);
        Host.RegisterPrefab("Particles/VN/HeartArcUp", HeartArcUp);
    }

    /// <summary>The backlog: its scroll view with the holder of the lines, the line template (the speaker's text
    /// and, for a voiced line, the play button with its wave), the close button and the input manager (Esc).</summary>
    private static GameObject Backlog()
    {
        GameObject prefab = Host.Prefab("VNBacklogCanvas");
        prefab.AddComponent<Canvas>();
        prefab.AddComponent<InputManager>();
        var backlog = prefab.AddComponent<BacklogUIScript>();
        backlog.scrollRect = ScrollView(prefab, "Scroll");
        backlog.backlogPartsHolder = backlog.scrollRect.content;
        TextButton(prefab, "Close", backlog.HideBacklog);

        GameObject part = Host.Prefab("BacklogPart");
        part.AddComponent<HorizontalLayoutGroup>();
        var line = part.AddComponent<BacklogPartScript>();
        GameObject audio = Child(part, "Audio");
        line.playSoundButton = audio.AddComponent<Button>();
        Set(audio.AddComponent<GiftCellSelectScroller>(), "rectToCheck", audio.transform);
        UnityEventTools.AddPersistentListener(line.playSoundButton.onClick, line.PlayAudio);
        line.audioImg = Child(audio, "Wave").AddComponent<Image>();
        line.audioImg.gameObject.AddComponent<FrameByFrameAnimation>().enabled = false;
        line.backlogText = Child(part, "Text").AddComponent<Text>();
        backlog.BacklogPartObj = part;
        return prefab;
    }

    /// <summary>The focus object: a canvas whose image shows the object over the scene, and the object that a
    /// click on it goes to.</summary>
    private static GameObject FocusObject()
    {
        GameObject prefab = Host.Prefab("FocusObjectCanvas");
        prefab.AddComponent<Canvas>();
        prefab.AddComponent<GraphicRaycaster>();
        prefab.AddComponent<CanvasGroup>();
        var focus = prefab.AddComponent<FocusObjectCanvasScript>();
        focus.imageHolder = Child(prefab, "Image").AddComponent<Image>();
        focus.blockObj = Child(prefab, "Block");
        return prefab;
    }

    /// <summary>A girl's beating heart: the particle system and the heart it scales and textures.</summary>
    private static GameObject BeatingHeart()
    {
        GameObject prefab = Host.Prefab("BeatingHeart");
        var heart = prefab.AddComponent<GirlHeartScript>();
        heart.particle = prefab.AddComponent<ParticleSystem>();
        prefab.AddComponent<ParticleSystemRenderer>();
        GameObject shape = Child(prefab, "Heart");
        Set(heart, "heartTransform", shape.transform);
        Set(heart, "heartRenderer", shape.AddComponent<ParticleSystemRenderer>());
        return prefab;
    }

    /// <summary>The burst of a gain of affection, coloured by the girl's arc.</summary>
    private static GameObject HeartIncrease()
    {
        GameObject prefab = Host.Prefab("HeartIncrease");
        prefab.AddComponent<ParticleSystem>();
        prefab.AddComponent<ParticleSystemRenderer>();
        return prefab;
    }

    /// <summary>The burst of an arc up: its renderer takes the arc's heart, its ExtraFX the arc's colour.</summary>
    private static GameObject HeartArcUp()
    {
        GameObject prefab = Host.Prefab("HeartArcUp");
        prefab.AddComponent<ParticleSystem>();
        prefab.AddComponent<ParticleSystemRenderer>();
        Child(prefab, "ExtraFX").AddComponent<ParticleSystem>();
        return prefab;
    }
}
