using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public static partial class SceneBuilders
{
    /// <summary>campaignScene2, the battle: the camera, CampaignController with the allies' two field positions and the
    /// enemies' three, the spawner (which loads the units from CampaignPrefabs/...), the speech bubble (built active: its
    /// Awake hides it), the input manager, the banter system, the campaign tutorial (inactive until a tutorial battle
    /// starts it), the limit break tutorial (at the squire's first full charge) and the gold pot template; CampaignUIController with the stat cards, the skill button template and its
    /// panel, the limit-break panel and button, the HP bar and info particle templates, the wave and warning transitions
    /// (their animators end them), the fade mask, the tutorial's highlight mask (its circle a button that presses what it
    /// highlights) and the skill buttons' render texts; the scene's debug values.</summary>
    private static void CampaignBattle()
    {
        DebugObject<CampaignDebugController>();
        GameObject cameraObject = Inactive("Main Camera");
        cameraObject.tag = "MainCamera";
        Camera camera = cameraObject.AddComponent<Camera>();
        cameraObject.SetActive(true);

        GameObject battle = Inactive("Battle");
        var controller = Child(battle, "CampaignController").AddComponent<CampaignController>();
        foreach (string slot in new[] { "Hugh", "Squire" }) controller.alliedPositions.Add(Position(battle, slot));
        for (int i = 0; i < 3; i++) controller.enemyPositions.Add(Position(battle, "Enemy" + i));
        controller.mobSpawner = controller.gameObject.AddComponent<CampaignSpawner>();
        controller.inputManager = Child(battle, "InputManager").AddComponent<InputManager>();
        controller.banterSystem = Child(battle, "Banter").AddComponent<BanterSystem>();
        controller.tutorialManager = Child(battle, "Tutorial").AddComponent<CampaignTutorialManager>();
        controller.tutorialManager.gameObject.SetActive(false);
        controller.limitBreakTutorial = Child(battle, "LimitBreakTutorial").AddComponent<LimitBreakTutorial>();
        GameObject goldPot = Host.Prefab("GoldPot");
        Set(goldPot.AddComponent<GoldPotAnimationController>(), "animator", goldPot.AddComponent<Animator>());
        Set(controller, "goldPotTemplate", goldPot);

        GameObject say = Child(battle, "SayDialogue");
        say.AddComponent<Canvas>();
        say.AddComponent<CanvasGroup>();
        var bubble = say.AddComponent<CampaignSayDialogue>();
        bubble.bubbleObject = (RectTransform)Child(say, "Bubble").transform;
        bubble.m_textbox = Child(bubble.bubbleObject.gameObject, "Text").AddComponent<Text>();
        bubble.textCarat = Child(bubble.bubbleObject.gameObject, "Carat");
        bubble.targetCam = camera;
        controller.sayDialogue = bubble;

        Set(controller, "m_CampaignUIController", CampaignUI(Child(battle, "UI")));
        battle.SetActive(true);
    }

    private static FieldPosition Position(GameObject battle, string name)
    {
        var position = new FieldPosition();
        Set(position, "slot", Child(battle, name).transform);
        return position;
    }

    private static CampaignUIController CampaignUI(GameObject ui)
    {
        ui.AddComponent<Canvas>();
        var controller = ui.AddComponent<CampaignUIController>();
        Set(controller, "m_characterStatCard1", StatCard(ui, "SquireCard"));
        Set(controller, "m_characterStatCard2", StatCard(ui, "HughCard"));
        Set(controller, "m_GoldText", Child(ui, "Gold").AddComponent<Text>());
        Set(controller, "m_WaveText", Child(ui, "Wave").AddComponent<Text>());
        GameObject report = Child(ui, "Report");
        Set(controller, "m_ReportPanel", report);
        Set(controller, "m_ReportText", Child(report, "Text").AddComponent<Text>());
        Set(controller, "m_TransitionBlockObject", Child(ui, "TransitionBlock"));
        Set(controller, "m_SkillButtonsPanel", (RectTransform)Child(ui, "SkillButtons").transform);
        Set(controller, "m_SkillButtonTemplate", SkillButtonUnder(ui, "SkillButtonTemplate"));
        GameObject limitBreak = Child(ui, "LimitBreakPanel");
        Set(controller, "m_LimitBreakPanel", limitBreak);
        Set(controller, "m_LimitBreakButton", SkillButtonUnder(limitBreak, "LimitBreakButton"));
        var renderTexts = new List<Text>();
        for (int i = 0; i < 6; i++) renderTexts.Add(Child(ui, "RenderText" + i).AddComponent<Text>());
        Set(controller, "renderTexts", renderTexts);
        Set(controller, "hudContainer", (RectTransform)Child(ui, "HUD").transform);
        Set(controller, "m_HPBar", HPBar());
        Set(controller, "m_InfoParticle", InfoParticle());
        Set(controller, "m_DefaultSpeechBubblePosition", Child(ui, "SpeechBubblePosition").transform);

        GameObject wave = Child(ui, "WaveTransition");
        var waveTransition = wave.AddComponent<WaveTransitionController>();
        Set(waveTransition, "m_Animator", Transition(wave, 0.6f, "OnTransitionEnd"));
        Set(waveTransition, "m_Text1", Child(wave, "Text1").AddComponent<Text>());
        Set(waveTransition, "m_Text2", Child(wave, "Text2").AddComponent<Text>());
        Set(controller, "m_WaveTransitionController", waveTransition);
        GameObject warning = Child(ui, "WarningTransition");
        Set(controller, "m_WarningTransitionController", warning.AddComponent<WarningTransitionController>());
        Set(warning.GetComponent<WarningTransitionController>(), "m_Animator", Transition(warning, 1f, "OnTransitionStart", "OnTransitionEnd"));

        GameObject fade = Child(ui, "FadeMask");
        fade.AddComponent<Image>();
        var fadeGroup = fade.AddComponent<CanvasGroup>();
        fadeGroup.alpha = 0f;
        Set(controller, "m_FadeMask", fadeGroup);

        GameObject mask = Child(ui, "CircleMask");
        var maskHandler = mask.AddComponent<CircleMaskHandler>();
        maskHandler.blackMaskCanvas = mask.AddComponent<Canvas>();
        foreach (string part in new[] { "blackBgObject", "maskObject" })
        {
            GameObject image = Child(mask, part);
            image.SetActive(false);
            Set(maskHandler, part, image.AddComponent<Image>());
        }
        UnityEngine.Events.UnityEventTools.AddPersistentListener(maskHandler.maskObject.gameObject.AddComponent<Button>().onClick, maskHandler.OnMaskClick);
        Set(controller, "maskHandler", maskHandler);
        return controller;
    }

    /// <summary>A transition panel's animator: a trigger StartAnimation plays it once, with its events at its start
    /// and at its end, then it waits again.</summary>
    private static Animator Transition(GameObject panel, float length, params string[] events)
    {
        var controller = new AnimatorController();
        AnimatorState wait = controller.AddState("Wait", new AnimationClip { length = 1f, wrapMode = WrapMode.Loop });
        var clip = new AnimationClip { length = length };
        for (int i = 0; i < events.Length; i++) clip.AddEvent(new AnimationEvent { time = length * (i + 1) / events.Length, functionName = events[i] });
        AnimatorState play = controller.AddState("Play", clip);
        wait.AddTransition(play).AddCondition(AnimatorConditionMode.If, 0, "StartAnimation");
        play.AddTransition(wait).hasExitTime = true;
        Animator animator = panel.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        return animator;
    }

    /// <summary>A unit's stat card: name, HP text and bar, the charge bar with its panel and text, status icons.</summary>
    private static CharacterStatCard StatCard(GameObject ui, string name)
    {
        var card = Child(ui, name).AddComponent<CharacterStatCard>();
        Set(card, "characterNameText", Child(card.gameObject, "Name").AddComponent<Text>());
        Set(card, "hpText", Child(card.gameObject, "HP").AddComponent<Text>());
        Set(card, "hpBar", Child(card.gameObject, "HPBar").AddComponent<Image>());
        GameObject charge = Child(card.gameObject, "Charge");
        Set(card, "chargeBarPanel", charge);
        Set(card, "chargeBar", Child(charge, "Bar").AddComponent<Image>());
        Set(card, "chargeBarText", Child(charge, "Text").AddComponent<Text>());
        Set(card, "statusIconContainer", StatusIcons(card.gameObject));
        return card;
    }

    private static StatusIconContainer StatusIcons(GameObject parent)
    {
        var icons = Child(parent, "StatusIcons").AddComponent<StatusIconContainer>();
        Set(icons, "m_StatusIconContainer", (RectTransform)icons.transform);
        return icons;
    }

    /// <summary>A skill button: the button, its name and cooldown texts, the limit-break image.</summary>
    private static SkillButton SkillButtonUnder(GameObject parent, string name)
    {
        GameObject b = Child(parent, name);
        var skill = b.AddComponent<SkillButton>();
        Set(skill, "m_Button", b.AddComponent<Button>());
        Set(skill, "m_NameText", Child(b, "Name").AddComponent<Text>());
        Set(skill, "m_CooldownText", Child(b, "Cooldown").AddComponent<Text>());
        Set(skill, "m_RawImage", Child(b, "LimitBreakImage").AddComponent<RawImage>());
        return skill;
    }

    /// <summary>The HP bar over a unit: name, HP text and bar, status icons.</summary>
    private static GameObject HPBar()
    {
        GameObject prefab = Host.Prefab("HPBar");
        var bar = prefab.AddComponent<SampleHPBarHandler>();
        bar.nameContainer = Child(prefab, "Name");
        bar.nameText = Child(bar.nameContainer, "Text").AddComponent<Text>();
        bar.hpText = Child(prefab, "HP").AddComponent<Text>();
        bar.hpBar = Child(prefab, "Bar").AddComponent<Image>();
        bar.statusIconContainer = StatusIcons(prefab);
        return prefab;
    }

    /// <summary>A damage, heal or loot number: its animator shows it (State set) and its last state destroys it.</summary>
    private static GameObject InfoParticle()
    {
        GameObject prefab = Host.Prefab("InfoParticle");
        var info = prefab.AddComponent<InfoParticleController>();
        GameObject shown = Child(prefab, "Shown");
        Set(info, "m_Text", shown.AddComponent<Text>());
        var controller = new AnimatorController();
        AnimatorState wait = controller.AddState("Wait");
        AnimatorState show = controller.AddState("Show", new AnimationClip { length = 0.5f });
        AnimatorState done = controller.AddState("Done");
        done.AddStateMachineBehaviour<AmountDealtFinishBehaviour>();
        wait.AddTransition(show).AddCondition(AnimatorConditionMode.Greater, 0, "State");
        show.AddTransition(done).hasExitTime = true;
        Animator animator = shown.AddComponent<Animator>();
        animator.runtimeAnimatorController = controller;
        Set(info, "m_Animator", animator);
        return prefab;
    }
}
