/*
 * Plays a fixed list of Spine animations one after another on track 0 when the object starts. The
 * first animation replaces whatever is playing, and each later one is queued to follow with no
 * added delay. Only the last one may loop, so [intro, idle] with looping set plays intro once and
 * then idle without end.
 */
using UnityEngine;
using Spine;
using Spine.Unity;

[RequireComponent(typeof(Spine.Unity.SkeletonAnimation))]
public class AnimationSequence : MonoBehaviour
{
    [SerializeField] private SkeletonAnimation skeletonAnimation;
    [SerializeField] private string[] animationNames;
    [SerializeField] private bool isLastAnimationLooping; 

    private void OnEnable()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
    }

    private void Start()
    {
        Init();
    }

    private void Init()
    {
        for (int i = 0; i < animationNames.Length; ++i)
        {
            if (i == 0)
            {
                skeletonAnimation.state.SetAnimation(0, animationNames[i], animationNames.Length == 1 && isLastAnimationLooping);
                continue;
            }

            bool isLooping = false;
            if(i == animationNames.Length - 1)
            {
                isLooping = isLastAnimationLooping;
            }
            skeletonAnimation.state.AddAnimation(0, animationNames[i], isLooping, 0.0f);
        }
    }

    /// <summary>
    /// Restarts the last animation, but only when that animation loops and the Spine state exists.
    /// </summary>
    public void PlayLastAnim()
    {
        if(isLastAnimationLooping && skeletonAnimation.state != null)
        {
            skeletonAnimation.state.SetAnimation(0, animationNames[animationNames.Length - 1], isLastAnimationLooping);
        }
    }
}
