/*
 * Drives a flock of Spine bird animations that appear one at a time and later fly off together.
 * Init collects the child SkeletonAnimations, freezes each one with TimeScale 0 and starts
 * RandomizeSpawn. Each RandomizeSpawn step waits spawnRate seconds, then picks a random frozen
 * bird and unfreezes it with spawnChance percent odds. Once the list is empty and three more
 * seconds pass, birdsInFrame is set. FlyAway acts only after that: it plays a sound, switches
 * every bird to the flew animation and deactivates the object three seconds later.
 */
using Spine.Unity;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class BirdFlockHandler : MonoBehaviour
{
    [SerializeField]
    private float spawnRate = 0.3f;

    [Range(0f, 100f)]
    public int spawnChance = 50;

    public int flockID;

    private List<SkeletonAnimation> birds;

    private bool birdsInFrame;

    public void Init()
    {
        birds = new List<SkeletonAnimation>();
        foreach (SkeletonAnimation component in GetComponentsInChildren<SkeletonAnimation>())
        {
            InitBird(component);
            birds.Add(component);
        }
        StartCoroutine(RandomizeSpawn());
    }

    /// <summary>
    /// Birds that were disabled before spawning still have TimeScale 0, so only those are queued
    /// again. Nothing runs before Init has filled birds, or while birdsInFrame is set.
    /// </summary>
    private void OnEnable()
    {
        if (birds != null && !birdsInFrame)
        {
            List<SkeletonAnimation> list = new List<SkeletonAnimation>();
            foreach (SkeletonAnimation bird in birds)
            {
                if (bird.state.TimeScale == 0f)
                {
                    list.Add(bird);
                }
            }
            StartCoroutine(RandomizeSpawn(list));
        }
    }

    private void InitBird(SkeletonAnimation bird)
    {
        // Outside vnScene a bird plays its fly-out animation once, then idles after it is
        // unfrozen. In vnScene it only idles.
        if (SceneService.Instance.CurrentScene != "vnScene")
        {
            bird.state.SetAnimation(0, "Bird-03FlyOut", false);
            bird.state.AddAnimation(0, "Bird-01Idle", true, 0f);
            bird.state.TimeScale = 0f;
        }
        else
        {
            bird.state.SetAnimation(0, "Bird-01Idle", true);
            bird.state.TimeScale = 0f;
        }
    }

    /// <summary>
    /// Each step starts a new coroutine instead of looping, and the same list is passed along, so
    /// each removal carries over to later steps. Example: with 4 birds and spawnChance 50, each 0.3
    /// s step wakes a bird half the time, so all are out after about 2.4 s on average, before the
    /// final 3 s wait.
    /// </summary>
    private IEnumerator RandomizeSpawn(List<SkeletonAnimation> toSpawn = null)
    {
        if (toSpawn == null)
        {
            toSpawn = new List<SkeletonAnimation>(birds);
        }
        yield return new WaitForSeconds(spawnRate);
        if (toSpawn.Count == 0)
        {
            yield return new WaitForSeconds(3f);
            birdsInFrame = true;
            yield break;
        }
        // The integer Random.Range excludes its maximum, so the index is always inside the list.
        int index = Random.Range(0, toSpawn.Count);
        if (Random.Range(0, 100) < spawnChance)
        {
            toSpawn[index].state.TimeScale = 1f;
            toSpawn.Remove(toSpawn[index]);
        }
        StartCoroutine(RandomizeSpawn(toSpawn));
    }

    public void FlyAway()
    {
        if (!birdsInFrame)
        {
            return;
        }
        // The sound depends on the flock's total size, not on how many birds have appeared.
        if (birds.Count > 1)
        {
            SoundService.Instance.PlaySFX("BirdsManySFX", true);
        }
        else
        {
            SoundService.Instance.PlaySFX("BirdsOneSFX", true);
        }
        foreach (SkeletonAnimation bird in birds)
        {
            bird.state.SetAnimation(0, "Bird-02Flew", false);
        }
        birdsInFrame = false;
        StartCoroutine(FlyWithDelay());
    }

    private IEnumerator FlyWithDelay()
    {
        yield return new WaitForSeconds(3f);
        base.gameObject.SetActive(false);
    }
}
