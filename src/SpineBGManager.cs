/*
 * Plays groups of layered Spine animations on one SkeletonAnimation. Each AnimationStatesSpine
 * lists steps with a track, a name, a loop flag and a delay. SpineBGManager picks a group by array
 * index or by its _animationName and feeds the steps to the animation state.
 */
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using System;
using UnityEngine;

[Serializable]
public class AnimationStatesSpine {

    [SerializeField]
    public SpineAnimationLayer[] Animations;

    [Serializable]
    public class SpineAnimationLayer {
        [SerializeField]
        public string animationName = "";
        [SerializeField]
        public int animationLayer;
        [SerializeField]
        public float delay;
        [SerializeField]
        public bool willLoop;
    }

    public string _animationName = "My Anim";
}



public class SpineBGManager : MonoBehaviour {


    [SerializeField]
    private SkeletonAnimation _spineSkeletonAnimation;

    /// <summary>
    /// Logs an error when no skeleton is assigned but still returns null, which is why each caller
    /// null-checks it.
    /// </summary>
    public virtual SkeletonAnimation SpineSkeletonAnimation {
        get {
            if (_spineSkeletonAnimation == null) {
                Debug.LogError("No skeleton animation found des");
            }
            return _spineSkeletonAnimation;
        }
    }

    private ExposedList<Spine.Animation> _animations;

    public ExposedList<Spine.Animation> Animations {
        get { return _animations; }

    }

    public AnimationStatesSpine[] animationStates;

    /// <summary>
    /// Caches the skeleton data's animation list that the Animations property exposes; the cache
    /// stays null until this runs.
    /// </summary>
    private void InitializeAnimations() {
        if (SpineSkeletonAnimation != null) {
            if (_animations != null)
                _animations = null;

            _animations = SpineSkeletonAnimation.skeleton.Data.Animations;
        }
    }

    /// <summary>
    /// An index outside animationStates throws an IndexOutOfRangeException.
    /// </summary>
    public void PlayAnimation(int index, bool loop = true, int animationIndex = 0) {
        if (SpineSkeletonAnimation != null) {
            PlayAnimation(animationStates[index], loop, animationIndex);
        }
    }

    public void PlayAnimation(AnimationStatesSpine animationName, bool loop = true, int animationIndex = 0) {
        if (SpineSkeletonAnimation != null && animationName != null) {
            // Step 0 replaces whatever plays on its track. Later steps are queued behind the
            // entries of their own track with their delay. For example, steps on tracks 0, 0 and 1
            // run the first two in sequence on track 0, while the third plays alongside them on
            // track 1.
            for (int i = 0; i < animationName.Animations.Length; i++) {
                if (i == 0) {
                    SpineSkeletonAnimation.state.SetAnimation(animationName.Animations[i].animationLayer, animationName.Animations[i].animationName, animationName.Animations[i].willLoop);
                } else {
                    SpineSkeletonAnimation.state.AddAnimation(animationName.Animations[i].animationLayer, animationName.Animations[i].animationName, animationName.Animations[i].willLoop, animationName.Animations[i].delay);
                }
            }
        }
    }

    public void PlayAnimation(string animationName, bool loop = true, int animationIndex = 0)
    {
        // Copies the array into a list to use Find; when no name matches, Find returns null and
        // the group overload does nothing.
        List<AnimationStatesSpine> temptStates = new List<AnimationStatesSpine>();

        temptStates.AddRange(animationStates);

        PlayAnimation(temptStates.Find(x => x._animationName == animationName));
    }

    /// <summary>
    /// Swaps the skeleton that every PlayAnimation overload drives.
    /// </summary>
    public void AssignSkeletonAnim(SkeletonAnimation toAssign)
    {
        _spineSkeletonAnimation = toAssign;
    }

    public virtual void OnEnable() {
    }
}
