/*
 * Holds the main menu's Spine animations, kept hidden until StartAnimation plays them.
 */
using UnityEngine;
using Spine.Unity;
using System.Collections.Generic;
   
public class CGMainMenu : MonoBehaviour
{
    [SerializeField]
    private List<SkeletonAnimation> mainMenuAnimation;

    void Awake()
    {
        // Adds child SkeletonAnimations to any assigned in the inspector, then hides itself so
        // StartAnimation decides when it appears.
        mainMenuAnimation.AddRange(GetComponentsInChildren<SkeletonAnimation>());

        gameObject.SetActive(false);
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void StartAnimation()
    {
        gameObject.SetActive(true);

        foreach (SkeletonAnimation skeletonAnim in mainMenuAnimation)
        {
            skeletonAnim.state.TimeScale = 1;

            // Plays the intro once on track 0, then queues the looping idle with no delay.
            skeletonAnim.state.SetAnimation(0, "01INITIAL", false);
            skeletonAnim.state.AddAnimation(0, "02IDLE", true, 0);
        }
    }
}
