/*
 * Places the player icon on the town map and animates it in response to player-controller and
 * town-controller events. OnEnable subscribes three handlers and puts the icon at the saved
 * location, and OnDisable removes the same three. A move either finishes at once (the PlayerPrefs
 * skip setting) or tweens the icon along a named iTweenPath at walkSpeed. While tweening it drops
 * trail crumbs, blocks input and pushes the town animation stack. An oversleep flag cuts the walk
 * at 65 percent and routes through a dialogue that sends the player home, and WalkTweenComplete
 * notifies the player controller and clears the crumbs.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using ObriTro;
using UnityEngine.EventSystems;

public class TownMapUIController : BELRENEXSingletonBase<TownMapUIController>
{
    private TownController townController;
    private MapPathsHandler mapPathHandler;

    /// <summary>
    /// Prefab cloned for each trail crumb during a walk.
    /// </summary>
    [SerializeField]
    private GameObject trailCrumbObj;
    /// <summary>
    /// Parent transform for the spawned crumbs.
    /// </summary>
    [SerializeField]
    private Transform crumbsParent;
    /// <summary>
    /// Distance the icon must travel since the last crumb before another is spawned.
    /// </summary>
    [SerializeField]
    private float crumbDistance;

    /// <summary>
    /// Looked up on every access rather than cached in a field.
    /// </summary>
    private PlayerTownController playerTownController
    {
        get { return BELRENEXSingletonBase<PlayerTownController>.Instance; }
    }

    protected override void OnEnable()
    {
        base.OnEnable();
        // The canvas renders against the main camera.
        this.GetComponent<Canvas>().worldCamera = Camera.main;

        townController = TownController.Instance;
        mapPathHandler = FindObjectOfType<MapPathsHandler>();

        // Each subscription here has a matching removal in OnDisable. Without it the handlers
        // would keep firing on a disabled object.
        playerTownController.OnPlayerMoved += TownController_OnPlayerMoved;
        townController.OnProcessNewDay += TownController_OnProcessNewDay;
        playerTownController.OnSetPlayerLocation += TownController_OnPlayerSetPosition;
        SetPlayerLoc(DataContainerBase<PlayerDataContainer>.Instance.LastPlayerTownLocation);
    }

    void OnDisable()
    {
        playerTownController.OnPlayerMoved -= TownController_OnPlayerMoved;
        townController.OnProcessNewDay -= TownController_OnProcessNewDay;
        playerTownController.OnSetPlayerLocation -= TownController_OnPlayerSetPosition;
    }

    public void LoadCampaignScene()
    {
        SceneService.Instance.LoadScene("campaignScene2");
    }

    private void TownController_OnPlayerSetPosition(TownLocations prevPos,TownLocations newPos)
    {
        SetPlayerLoc(newPos);
    }

    /// <summary>
    /// On a new day the icon snaps to the controller's current location. On Saturdays the campaign
    /// checker object is also shown, if it is assigned.
    /// </summary>
    private void TownController_OnProcessNewDay(object[] param)
    {
        SetPlayerLoc(playerTownController.CurrentPlayerLocation);

        if (townController.CurrentDateTime.CurrentDayOfWeek == Days.SATURDAY)
        {
            if (campaignChecker != null)
            {
                campaignChecker.SetActive(true);
            }
        }
    }

    public void SetPlayerLoc(TownLocations loc)
    {
        // The enum value is used as an index into MapLocations, so the enum order must match that
        // list. The icon is then set to z 10 and dropped 0.2 on y.
        Vector3 pos = townController.MapLocations[(int)loc].transform.position;
        pos.z = 10;
        pos.y += -0.2f;
        playerIcon.transform.position = pos;
    }


    /// <summary>
    /// Used as distance per second. Walk time is path length divided by this, so a path of length 6
    /// at speed 3 takes 2 seconds.
    /// </summary>
    public float walkSpeed = 3;

    /// <summary>
    /// Crumbs spawned during the current walk, destroyed in WalkTweenComplete.
    /// </summary>
    private List<GameObject> trailCrumbs = new List<GameObject>();

    private void TownController_OnPlayerMoved(TownLocations prevPos, string path, bool isReverse)
    {
        Debug.LogError(path);

        BELRENEXSingletonBase<SoundService>.Instance.PlayLoopingSound("MapWalkSFX");
        // These locals are captured by the tween callbacks and hold the progress of this one walk.
        float deltaProgress = 0;
        int realProgress = 0;
        int prevProgress = 0;
        float deltaDistance = 0;

        // The skip setting is keyed by the PlayerPrefs version prefix. When it is 1 the icon is
        // not moved, and the method returns before the animation stack push below.
        if (PlayerPrefs.GetInt($"{GameData.PLAYER_PREFS_VERSION}SkipMapAnimation") == 1)
        {
            if (DataContainerBase<PlayerDataContainer>.Instance.IsOversleep)
            {
                OverSleepDialogue();
                BELRENEXSingletonBase<SoundService>.Instance.StopLoopingSound("MapWalkSFX");
            }
            else
            {
                WalkTweenComplete();
                BELRENEXSingletonBase<SoundService>.Instance.StopLoopingSound("MapWalkSFX");
            }
            return;
        }
        else
        {
            Vector3 currentPos = playerIcon.transform.position;
            Vector3 lastPos = currentPos;
            Vector3[] pathTween = new Vector3[0];
            if (!isReverse)
                pathTween = iTweenPath.GetPath(path);
            else
                pathTween = iTweenPath.GetPathReversed(path);
            // Sums the segment lengths. A null path leaves the total at 0.
            for (int i = 0; pathTween != null && i < pathTween.Length - 1; i++)
            {
                deltaDistance += Vector3.Distance(pathTween[i], pathTween[i + 1]);
            }
            float walkTime = deltaDistance / walkSpeed;
            // The player controller receives the computed walk duration.
            playerTownController.timeTweenDuration = walkTime;
            // From here deltaDistance is reused as the running distance since the last crumb.
            deltaDistance = 0;
            bool overSleepTriggered = false;

            // With no path found, no tween starts and none of its callbacks run.
            if (pathTween != null)
            {
                iTween.MoveTo(playerIcon,
                      iTween.Hash("name", "PlayerIconTownMove",
                            "path", pathTween,
                            "time", walkTime,
                            "easetype", iTween.EaseType.linear,
                            "onstart", (Action<System.Object>)((newVal) =>
                            {
                                Debug.Log("Moving");
                                iconMoving = true;
                                TransitionHandler.Instance.CreateInputBlock();
                                mapPathHandler.SetButtonEnable(false);
                            }),
                            "onupdate", (Action<System.Object>)((val) =>
                            {
                                // Progress comes from summing Time.deltaTime, remapped to an
                                // integer percent from 0 to 100, rather than from the tween's own
                                // value.
                                if (deltaProgress < walkTime)
                                {
                                    deltaProgress += Time.deltaTime;
                                    realProgress = (int)ObriTroUtilities.Remap(deltaProgress, 0, walkTime, 0, 100);
                                    currentPos = playerIcon.transform.position;
                                    deltaDistance += Vector3.Distance(lastPos, currentPos);
                                    lastPos = currentPos;

                                    // Crumb and oversleep checks run only when the integer percent
                                    // changes, so at most about a hundred times per walk.
                                    if (prevProgress != realProgress)
                                    {
                                        prevProgress = realProgress;
                                        if (deltaDistance >= crumbDistance)
                                        {
                                            deltaDistance = 0;
                                            trailCrumbs.Add(Instantiate(trailCrumbObj, currentPos, new Quaternion(), crumbsParent));
                                        }

                                        // Runs once, at 65 percent or later, and only when the
                                        // oversleep flag is set. The named tween is stopped, and
                                        // the close callback of OverSleepDialogue finishes the
                                        // walk instead of oncomplete.
                                        if (!overSleepTriggered && realProgress >= 65 && DataContainerBase<PlayerDataContainer>.Instance.IsOversleep)
                                        {
                                            overSleepTriggered = true;
                                            iconMoving = false;
                                            // Bobbing and the animation controller are turned off
                                            // here and back on when the dialogue closes.
                                            playerIcon.GetComponent<BobbingAnimation>().enabled = false;
                                            playerTownController.animController.enabled = false;

                                            TransitionHandler.Instance.DestroyInputBlock(false);

                                            if (playerIcon != null)
                                            {
                                                iTween.StopByName(playerIcon, "PlayerIconTownMove");
                                            }

                                            BELRENEXSingletonBase<SoundService>.Instance.StopLoopingSound("MapWalkSFX");

                                            // overslept dialogue
                                            OverSleepDialogue();

                                            townController.PopAnimationStack();
                                        }
                                    }
                                }
                            }),
                            "oncomplete", (Action<System.Object>)((newVal) =>
                            {
                                // On a normal finish this releases the input block, stops the walk
                                // sound and pops the animation stack before completing the move.
                                Debug.Log("Moving end");
                                iconMoving = false;
                                TransitionHandler.Instance.DestroyInputBlock(false);

                                BELRENEXSingletonBase<SoundService>.Instance.StopLoopingSound("MapWalkSFX");
                                townController.PopAnimationStack();
                                WalkTweenComplete();
                            })));
            }
        }
        // The push is balanced by the pop in oncomplete or in the oversleep branch.
        townController.PushAnimationStack(this.gameObject);
    }

    /// <summary>
    /// Shows the shared town dialogue with no character, no leave button and the next mask on. Its
    /// close callback re-enables the icon animation, calls SetDateTime with the current hour and
    /// minute, moves the player to the farm house, completes the walk and transitions to the farm
    /// house exterior.
    /// </summary>
    private void OverSleepDialogue()
    {
        TownSayDialogue dialogue = BELRENEXSingletonBase<TownController>.Instance.townSayDialogue;

        dialogue.SetActive(true);
        dialogue.SetNullCharacter();
        dialogue.TownShowUI();
        dialogue.SetLeaveButton(false);
        dialogue.SetNextMaskActive(true);
        dialogue.SetContinueIndicator(true);
        dialogue.Say(BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("midnightHomeText"), true, true, false, true, null, "", () =>
        {
            dialogue.TownHideUI();
            playerIcon.GetComponent<BobbingAnimation>().enabled = true;
            playerTownController.animController.enabled = true;

            var timeService = DataContainerBase<TimeDataContainer>.Instance;
            timeService.SetDateTime(timeService.CurrentDateTime.Hour, timeService.CurrentDateTime.Mins);

            playerTownController.SetPlayerLocation(TownLocations.FARM_HOUSE);

            WalkTweenComplete();
            NewTownPlacesController.Instance.TransitionsToSpecificPlace((int)SpecificLocations.FARM_HOUSE_EXTERIOR);
            dialogue.SetActive(false);
        }, 60);
    }

    /// <summary>
    /// Follows the same dialogue sequence as OverSleepDialogue, but with a different text key, and
    /// it sends the player to the tavern.
    /// </summary>
    private void HughCheckUpDialogue()
    {
        TownSayDialogue dialogue = BELRENEXSingletonBase<TownController>.Instance.townSayDialogue;

        dialogue.SetActive(true);
        dialogue.SetNullCharacter();
        dialogue.TownShowUI();
        dialogue.SetLeaveButton(false);
        dialogue.SetNextMaskActive(true);
        dialogue.SetContinueIndicator(true);
        dialogue.Say(BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("clickTownHugh"), true, true, false, true, null, "", () =>
        {
            dialogue.TownHideUI();
            playerIcon.GetComponent<BobbingAnimation>().enabled = true;
            playerTownController.animController.enabled = true;

            var timeService = DataContainerBase<TimeDataContainer>.Instance;
            timeService.SetDateTime(timeService.CurrentDateTime.Hour, timeService.CurrentDateTime.Mins);

            playerTownController.SetPlayerLocation(TownLocations.TAVERN);

            WalkTweenComplete();
            NewTownPlacesController.Instance.TransitionsToSpecificPlace((int)SpecificLocations.TAVERN);
            dialogue.SetActive(false);

        }, 60);
    }

    /// <summary>
    /// Notifies the player controller first, then destroys and forgets every crumb from this walk.
    /// </summary>
    public void WalkTweenComplete()
    {
        playerTownController.CallOnEndPlayerMove();
        foreach (GameObject crumb in trailCrumbs)
        {
            Destroy(crumb);
        }
        trailCrumbs.Clear();
    }

    /// <summary>
    /// True while the move tween runs. It is cleared on completion or when oversleep interrupts the
    /// walk.
    /// </summary>
    [HideInInspector] 
    public bool iconMoving;

    [SerializeField]
    public GameObject playerIcon;

    [SerializeField]
    private GameObject campaignChecker;
}
