/*
 * Tracks an interactive object's toggle and animation settings, pins followObj to a Spine bone
 * every frame, and runs a one-shot callback when a chosen Spine animation finishes.
 * CreateOnCompleteDelegate subscribes OnCompleteAnim to the skeleton's Complete event and stores
 * the animation name and callback. When a completing track matches that name, OnCompleteAnim runs
 * the callback and ClearCompleteDelegate unsubscribes and resets isAnimating. Every completion
 * also writes to game data and persists it.
 */
using System;
using Spine.Unity;
using UnityEngine;

public class InteractableObjectsHandler : MonoBehaviour
{
    public bool toggled = false;
    public SkeletonAnimation overrideSpine;
    public bool followSpine;
    public string boneToFollow;
    public Transform followObj;
    public InteractType interactType;
    public string idleAnimation;
    public string onClickAnimation;

    public string idleAnimation2;
    public string onClickAnimation2;
    public string offAnimation;
    public string onAnimation;

    public bool canToggleOff = true;

    public bool loop = true;

    public bool checkCondition;
    public string prefToCheck;

    public bool setCondition;
    public string prefToSet;

    [HideInInspector]
    public SkeletonAnimation objSpine;
    private Action onCompleteAction;
    private string animToCheck;
    public bool isAnimating = false;
    public string isPlayedKey;
    public Spine.Bone bone;

    private void OnDisable()
    {
        // RANGE objects drop their toggled state when disabled, so they come back untoggled.
        if (interactType == InteractType.RANGE)
        {
            toggled = false;
        }
    }

    private void Update()
    {
        if (followSpine && bone != null)
        {
            // Uses overrideSpine when assigned, else the parent manager's skeleton; followObj must
            // be set whenever followSpine is true.
            followObj.position = bone.GetWorldPosition((overrideSpine != null ? overrideSpine : GetComponentInParent<InteractableObjectsManager>().SpineSkeletonAnimation).transform);
        }
    }

    public void CreateOnCompleteDelegate(
        SkeletonAnimation spine,
        string anim,
        Action completeAction = null
    )
    {
        objSpine = spine;
        objSpine.state.Complete += OnCompleteAnim;
        onCompleteAction = completeAction;
        animToCheck = anim;
        isAnimating = true;
    }

    public void OnCompleteAnim(Spine.TrackEntry trackEntry)
    {
        // Completions of other animations on the same skeleton do not run the callback or
        // unsubscribe.
        if (onCompleteAction != null && trackEntry.animation.name == animToCheck)
        {
            onCompleteAction();
            ClearCompleteDelegate();
        }

        // Runs on every Complete event, matched or not.
        GameUtility.GetGameData().SetGlobalVariable(isPlayedKey, "104");
        ObriTro.GameStateManager.Instance.PersistGameData();

        if (DataContainerBase<FarmableItemDataContainer>.Instance.IsAllClickAnimationUnlocked())
        {
            AchievementService.Instance.UnlockAchievement(104);
        }
    }

    public void ClearCompleteDelegate()
    {
        onCompleteAction = null;
        isAnimating = false;
        // Needs objSpine from an earlier CreateOnCompleteDelegate call.
        objSpine.state.Complete -= OnCompleteAnim;
    }
}
