using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using S = CampaignSpriteStates;

public static partial class SceneBuilders
{
    /// <summary>The campaign's prefabs: the map popup, and what the battle loads from Resources: the unit (CampaignPrefabs/Mob), each sprite's animations
    /// (CampaignPrefabs/MobSpriteAnimations/&lt;sprite&gt;AnimationTest, the sprites MobData.xml names) and the limit
    /// break's portrait popup.</summary>
    private static void CampaignPrefabs()
    {
        Host.RegisterPrefab("Popup/CampaignMapCanvas", CampaignMapPopup);
        Host.RegisterPrefab("CampaignPrefabs/Mob", () =>
        {
            GameObject prefab = Host.Prefab("Mob");
            prefab.AddComponent<CampaignCharacterController>();
            return prefab;
        });
        MobAnimations("Slime");
        MobAnimations("Wolf");
        MobAnimations("Bandit");
        MobAnimations("SlimeKing", S.ABILITY);
        MobAnimations("WolfLeader", S.ABILITY);
        MobAnimations("BanditChief", S.ABILITY);
        MobAnimations("Hugh", S.ATTACK2, S.ABILITY, S.CHARGE, S.CHARGEJUMP);
        MobAnimations("Squire", S.ENDURE, S.CHARGE, S.LOOT, S.CHEER1, S.CHEER2, S.CHEER3, S.HEAL, S.TAUNT1, S.TAUNT2, S.JUMP, S.JUMP_IN,
            S.JUMP_OUT, S.LIMITBREAK_JUMP, S.LIMITBREAK_HEAL1, S.LIMITBREAK_HEAL2, S.LIMITBREAK_LOOT1, S.LIMITBREAK_LOOT2, S.LIMITBREAK_LOOT3);
        Host.RegisterPrefab("Popup/CampaignPreLevel3SkillCanvas", PreLevel3Skill);
    }

    private static readonly HashSet<S> EffectStates = new HashSet<S> { S.ATTACK, S.ABILITY, S.LOOT, S.CHEER1, S.CHEER2, S.CHEER3, S.HEAL,
        S.TAUNT1, S.LIMITBREAK_HEAL2, S.LIMITBREAK_LOOT2, S.LIMITBREAK_LOOT3 };

    private static readonly HashSet<S> HeldStates = new HashSet<S> { S.IDLE, S.ENDURE, S.CHARGE };

    /// <summary>A sprite's animations: its renderer and shadow, and the animator controller CharacterSpriteController
    /// drives, on the parameters NextState (set by ChangeState), CurrentState (set by each state's CurrentStateBehaviour)
    /// and the trigger Reset (back to IDLE). IDLE goes to the state NextState names; each action state resets
    /// NextState on entering, sends OnAnimationStart, OnEffect where an action waits for it, and OnAnimationEnd, then
    /// returns to IDLE; ENDURE and CHARGE hold until the next change, KO stays. Each unit has the four states of
    /// <paramref name="extra"/> besides IDLE, ATTACK, HURT and KO.</summary>
    private static void MobAnimations(string sprite, params S[] extra)
    {
        Host.RegisterPrefab("CampaignPrefabs/MobSpriteAnimations/" + sprite + "AnimationTest", () =>
        {
            GameObject prefab = Host.Prefab(sprite + "AnimationTest");
            var controller = new AnimatorController();
            AnimatorState idle = null;
            var states = new List<S> { S.IDLE, S.ATTACK, S.HURT, S.KO };
            foreach (S s in extra) if (!states.Contains(s)) states.Add(s);
            foreach (S s in states)
            {
                var clip = new AnimationClip { length = 0.3f, wrapMode = HeldStates.Contains(s) ? WrapMode.Loop : WrapMode.Once };
                AnimatorState state = controller.AddState(s == S.JUMP ? "JUMP (State 16)" : s.ToString(), clip);
                Set(state.AddStateMachineBehaviour<CurrentStateBehaviour>(), "state", (int)s);
                if (s == S.IDLE) { idle = state; continue; }
                idle.AddTransition(state).AddCondition(AnimatorConditionMode.Equals, (int)s, "NextState");
                if (HeldStates.Contains(s)) continue;
                state.AddStateMachineBehaviour<SetDefaultStateBehaviour>();
                clip.AddEvent(new AnimationEvent { time = 0f, functionName = "OnAnimationStart" });
                if (EffectStates.Contains(s)) clip.AddEvent(new AnimationEvent { time = 0.15f, functionName = "OnEffect" });
                clip.AddEvent(new AnimationEvent { time = 0.3f, functionName = "OnAnimationEnd" });
                if (s != S.KO) state.AddTransition(idle).hasExitTime = true;
            }
            controller.AddAnyStateTransition(idle).AddCondition(AnimatorConditionMode.If, 0, "Reset");
            Animator animator = prefab.AddComponent<Animator>();
            animator.runtimeAnimatorController = controller;
            var sprites = prefab.AddComponent<CharacterSpriteController>();
            sprites.characterSpriteRenderer = Child(prefab, "Sprite").AddComponent<SpriteRenderer>();
            Set(sprites, "shadow", Child(prefab, "Shadow").AddComponent<SpriteRenderer>());
            sprites.animationSpriteLoader = new List<AnimationSpriteLoader>();
            return prefab;
        });
    }

    /// <summary>The limit break's portrait popup: its canvas, the head (two portraits: squire, knight), the head mask,
    /// the background and gradient in the four colours, the speed lines.</summary>
    private static GameObject PreLevel3Skill()
    {
        GameObject prefab = Host.Prefab("CampaignPreLevel3SkillCanvas");
        var skill = prefab.AddComponent<CampaignPreLevel3Skill>();
        Set(skill, "canvases", new[] { prefab.AddComponent<Canvas>() });
        GameObject head = Child(prefab, "Head");
        Set(skill, "headUI", (RectTransform)head.transform);
        Set(skill, "headImage", head.AddComponent<Image>());
        Set(skill, "headSprites", new List<Sprite> { null, null });
        Set(skill, "HeadMaskUI", (RectTransform)Child(prefab, "HeadMask").transform);
        GameObject background = Child(prefab, "Background");
        Set(skill, "BGUI", (RectTransform)background.transform);
        Set(skill, "BGImage", background.AddComponent<Image>());
        var colors = new List<Color> { Color.red, Color.blue, Color.yellow, Color.green };
        Set(skill, "bgColors", colors);
        Set(skill, "GradientImage", Child(prefab, "Gradient").AddComponent<Image>());
        Set(skill, "graidentColors", new List<Color>(colors));
        Set(skill, "SpeedLineRawImage", Child(prefab, "SpeedLines").AddComponent<RawImage>());
        return prefab;
    }
}
