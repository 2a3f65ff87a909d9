/*
 * Drives a Spine background scene with clickable objects and roaming bird flocks.
 * InitInteractablesObj must run before any click: it collects every InteractableObjectsHandler
 * child, gives each its own animation track (its list index plus one, with track 0 kept for the
 * background idle), and sets its starting animation from its type, saved prefs and farmable-item
 * state. OnClickObj then plays one-shot or toggle animations on that track, records prefs in
 * PlayerDataContainer, and on completion forwards the handler to the parent FarmableItemsHandler.
 * Update keeps a flock on screen by spawning a random one whenever all of them are hidden.
 */
using Spine;
using Spine.Unity;
using System.Collections.Generic;
using UnityEngine;
using Event = Spine.Event;

public class InteractableObjectsManager : SpineBGManager
{
    [SerializeField]
    private SkeletonAnimation bgSpine;

    [SerializeField]
    private GameObject flockParentObj;

    private List<InteractableObjectsHandler> objHandlers;

    private List<BirdFlockHandler> birdFlockHandlers;

    [SerializeField]
    private FarmableItemsHandler farmableItemsHandler;

    private NewTownPlaceController placeController;

    bool canClickAnimate = true;

    private int randomChance = -1;

    public override SkeletonAnimation SpineSkeletonAnimation
    {
        get
        {
            return bgSpine;
        }
    }

    /// <summary>
    /// Starts the scene's looping idle on track 0 and logs the name of each animation the skeleton
    /// holds.
    /// </summary>
    void Start()
    {
        bgSpine.state.SetAnimation(0, "01IDLE", true);

        foreach (var item in bgSpine.skeleton.Data.Animations)
        {
            Debug.Log("Animations in " + gameObject.name + " " + item.name);
        }

        
    }

    /// <summary>
    /// Restarts track 0's idle at normal speed each time the object is enabled. state can be null
    /// before the skeleton has initialized, which is why it is checked. This method also registers
    /// itself with a parent FarmableItemsHandler so that handler can call back, and it caches the
    /// parent place controller only once.
    /// </summary>
    public override void OnEnable()
    {
        base.OnEnable();

        if (bgSpine.state != null)
        {
            bgSpine.state.SetAnimation(0, "01IDLE", true);
            bgSpine.state.TimeScale = 1;
        }

        farmableItemsHandler = GetComponentInParent<FarmableItemsHandler>();


        if (farmableItemsHandler)
        {
            farmableItemsHandler.interactableObjectsManager = this;
        }
   

        if (!placeController)
        {
            placeController = GetComponentInParent<NewTownPlaceController>();
        }
    }

    /// <summary>
    /// birdFlockHandlers stays null when no flockParentObj is set or before init, and the early
    /// return covers both cases. Find returns null when no flock is active; a new one is then
    /// spawned that frame, and another follows whenever all flocks are inactive again.
    /// </summary>
    private void Update()
    {
        if (birdFlockHandlers.IsNullOrEmpty())
        {
            return;
        }

        if (!birdFlockHandlers.Find(x => x.gameObject.activeInHierarchy))
        {
            SpawnRandomFlock();
        }
    }

    /// <summary>
    /// Must run before OnClickObj and CancelAnyAnimating, because both read objHandlers. Passing
    /// true to GetComponentsInChildren includes inactive children, so every handler gets a track
    /// even when it is hidden.
    /// </summary>
    public void InitInteractablesObj()
    {
        
        objHandlers = new List<InteractableObjectsHandler>();

        InteractableObjectsHandler[] interactables = 
            GetComponentsInChildren<InteractableObjectsHandler>(true);

        // trackNum always equals i + 1. This matches the IndexOf(handler) + 1 used for clicks, so
        // each handler owns one track and never touches track 0.
        int trackNum = 1;
        for (int i = 0; i < interactables.Length; i++)
        {
            InteractableObjectsHandler handler = interactables[i];
            SkeletonAnimation handlerSpine = bgSpine;
            // A handler can animate its own skeleton instead of the background one; its track
            // number is the same either way.
            if (handler.overrideSpine != null)
            {
                handlerSpine = handler.overrideSpine;
            }

            if (handler.followSpine)
            {
                handler.bone = handlerSpine.skeleton.FindBone(handler.boneToFollow);
            }

            if (handler.interactType == InteractType.BACKGROUND)
            {
                if (handlerSpine.state.HasAnimation(handler.idleAnimation))
                {
                    handlerSpine.state.SetAnimation(trackNum, handler.idleAnimation, true);
                }
            }
            else if (handler.interactType == InteractType.TOGGLE)
            {
                if (handler.toggled)
                {
                    if (handlerSpine.state.HasAnimation(handler.idleAnimation2))
                    {
                        handlerSpine.state.SetAnimation(trackNum, handler.idleAnimation2, true);
                    }
                }
                else
                {
                    if (handlerSpine.state.HasAnimation(handler.idleAnimation))
                    {
                        handlerSpine.state.SetAnimation(trackNum, handler.idleAnimation, true);
                    }
                }
            }
            else
            {
                // Other interact types start in their on or off pose, depending on whether the
                // saved pref prefToCheck is true.
                if (CheckPrefs(handler.prefToCheck))
                {
                    if (handlerSpine.state.HasAnimation(handler.onAnimation))
                    {
                        handlerSpine.state.SetAnimation(trackNum, handler.onAnimation, true);
                    }
                }
                else 
                {
                    if (handlerSpine.state.HasAnimation(handler.offAnimation))
                    {
                        handlerSpine.state.SetAnimation(trackNum, handler.offAnimation, true);
                    }
                }
            }

            // A farmable item that is not available is shown in its off pose, played once on this
            // handler's track, and the handler is hidden. It is still added to objHandlers below,
            // so the later track indices stay aligned.
            FarmableItem farmableItem = FarmableItemDataContainer.Instance.GetFarmableItemByClickableID(handler.name);
            if (farmableItem != null)
            {
                if (!farmableItem.itemAvailable)
                {
                    if (handlerSpine.state.HasAnimation(farmableItem.spineOffAnimation))
                    {
                        if (handler.name == farmableItem.clickItemID)
                        {
                            handlerSpine.state.SetAnimation(i+1, farmableItem.spineOffAnimation, false);
                            handler.gameObject.SetActive(false);
                        }
                    }
                }
            }

            objHandlers.Add(handler);

            trackNum++;
        }

        // Every flock starts hidden, so the next Update spawns one.
        if (flockParentObj != null)
        {
            birdFlockHandlers = new List<BirdFlockHandler>();
            birdFlockHandlers.AddRange(flockParentObj.GetComponentsInChildren<BirdFlockHandler>(true));

            if (!birdFlockHandlers.IsNullOrEmpty())
            {
                foreach (var h in birdFlockHandlers)
                {
                    h.gameObject.SetActive(false);
                }
            }
        }
    }

    /// <summary>
    /// Handlers that InitInteractablesObj did not collect are ignored.
    /// </summary>
    public void OnClickObj(InteractableObjectsHandler handler)
    {
        Dictionary<string, bool> animPrefs = PlayerDataContainer.Instance.animPrefsList;

        SkeletonAnimation handlerSpine = bgSpine;
        if (handler.overrideSpine != null)
        {
            handlerSpine = handler.overrideSpine;
        }

        if (objHandlers.Contains(handler)) //clicked object is in the list
        {
            bool proceed = true;

            // Clicks are blocked while a CircleMaskHandler mask is up. checkCondition is only
            // consulted when a CircleMaskHandler instance exists; without one, the click proceeds
            // with no pref check.
            if (CircleMaskHandler.Instance)
            {
                if (CircleMaskHandler.Instance.Mask)
                {
                    proceed = false;
                } 
                else
                {
                    if (handler.checkCondition)
                    {
                        if (CheckPrefs(handler.prefToCheck))
                        {
                            proceed = true;
                        }
                        else
                        {
                            proceed = false;
                        }
                    }
                }
            }

            if (proceed)
            {
                // Runs before the switch below. Any handler that was mid-animation, including the
                // clicked one, has already been moved to its resting pose, and its toggled flag is
                // already false when the switch reads it.
                CancelAnyAnimating();

                // Objects with no farmable item count as available. Only a mapped item whose
                // itemAvailable is false switches ONESHOT to its alternate animation.
                bool itemAvailable = false;
                FarmableItem _item = FarmableItemDataContainer.Instance.GetFarmableItemByClickableID(handler.name);
                if (_item != null)
                {
                    if (_item.itemAvailable)
                    {
                        itemAvailable = true;
                    }
                }
                else
                {
                    itemAvailable = true;
                }

                // The pref is set to true on every accepted click, before the switch runs. The
                // TOGGLE off branch then overwrites it with false.
                if (handler.setCondition)
                {
                    if (animPrefs.ContainsKey(handler.prefToSet))
                    {
                        animPrefs[handler.prefToSet] = true;
                    }
                    else
                    {
                        animPrefs.Add(handler.prefToSet, true);
                    }
                }

                int trackNum = objHandlers.IndexOf(handler) + 1;

                switch (handler.interactType)
                {
                    case InteractType.ONESHOT: //ONESHOT
                        {

                            // toggled acts as a busy flag here. A second click while the one-shot
                            // plays is ignored until the completion callback clears the flag.
                            if (!handler.toggled) //not yet toggled
                            {
                                handler.toggled = true;

                                if (itemAvailable)
                                {
                                    if (handlerSpine.state.HasAnimation(handler.onClickAnimation))
                                    {
                                        handlerSpine.state.SetAnimation(trackNum, handler.onClickAnimation, false);

                                        // On completion the farmable handler is told about the
                                        // click, the object becomes clickable again, and
                                        // non-looping objects hide themselves.
                                        handler.CreateOnCompleteDelegate(handlerSpine, handler.onClickAnimation, () => {
                                            CheckFarmableItemOnObject(handler);


                                            handler.toggled = false;

                                            if (!handler.loop)
                                            {
                                                handler.gameObject.SetActive(false);
                                            }
                                        });
                                    }


                                }
                                else
                                {
                                    if (handlerSpine.state.HasAnimation(handler.onClickAnimation2))
                                    {
                                        handlerSpine.state.SetAnimation(trackNum, handler.onClickAnimation2, false);

                                        handler.CreateOnCompleteDelegate(handlerSpine, handler.onClickAnimation2, () => {
                                            CheckFarmableItemOnObject(handler);

                                            handler.toggled = false;

                                            if (!handler.loop)
                                            {
                                                handler.gameObject.SetActive(false);
                                            }
                                        });
                                    }
                                }

                                // Looping objects queue their idle on the same track, to play
                                // after the click animation.
                                if (handlerSpine.state.HasAnimation(handler.idleAnimation) && handler.loop)
                                {
                                    handlerSpine.state.AddAnimation(trackNum, handler.idleAnimation, true, 0);
                                }
                                
                            }

                        }
                        break;
                    case InteractType.TOGGLE: //TOGGLABLE
                        {
                            if (!handler.toggled)
                            {
                                handler.toggled = true;

                                if (handlerSpine.state.HasAnimation(handler.onClickAnimation))
                                {
                                    TrackEntry trackEntry = handlerSpine.state.SetAnimation(trackNum, handler.onClickAnimation, false);
                                }

                                // The completion callback is registered even when the skeleton has
                                // no onClickAnimation.
                                handler.CreateOnCompleteDelegate(handlerSpine, handler.onClickAnimation, () => {
                                    CheckFarmableItemOnObject(handler);
                                });


                                if (handlerSpine.state.HasAnimation(handler.idleAnimation2))
                                {
                                    handlerSpine.state.AddAnimation(trackNum, handler.idleAnimation2, true, 0f);
                                }

                            }
                            else //toggled
                            {
                                // Turning the object off is refused while the handler is animating
                                // or when canToggleOff is false. In those cases the pref set to
                                // true above stays in place.
                                if (handler.isAnimating)
                                {
                                    break;
                                }

                                if (!handler.canToggleOff)
                                {
                                    break;
                                }

                                if (handler.setCondition)
                                {
                                    animPrefs[handler.prefToSet] = false;
                                }

                                if (handlerSpine.state.HasAnimation(handler.onClickAnimation2))
                                {
                                    handlerSpine.state.SetAnimation(trackNum, handler.onClickAnimation2, false);
                                }
                                if (handlerSpine.state.HasAnimation(handler.idleAnimation))
                                {
                                    handlerSpine.state.AddAnimation(trackNum, handler.idleAnimation, true, 0);
                                }

                                // toggled returns to false only when the off animation completes.
                                handler.CreateOnCompleteDelegate(handlerSpine, handler.onClickAnimation2, () => {
                                    handler.toggled = false;
                                });
                            }
                        }
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Each handler that is still animating jumps straight to its resting animation: the off
    /// animation, played once, for TOGGLE, and otherwise the looping idle. idleAnimation2 is the
    /// fallback when that name is empty. The animation plays on the handler's objSpine on the same
    /// index-plus-one track used elsewhere. Clearing the completion delegate means the interrupted
    /// animation's callback never runs.
    /// </summary>
    public void CancelAnyAnimating()
    {
        foreach (var objHandler in objHandlers)
        {
            if (objHandler.isAnimating)
            {
                bool loop = true;
                string animName = objHandler.idleAnimation;
                if (objHandler.interactType == InteractType.TOGGLE)
                {
                    animName = objHandler.onClickAnimation2;
                    loop = false;
                }

                if (animName.IsNullOrEmpty())
                {
                    animName = objHandler.idleAnimation2;
                }

                if (!animName.IsNullOrEmpty())
                {
                    objHandler.objSpine.state.SetAnimation(objHandlers.IndexOf(objHandler) + 1, animName, loop);
                }

                objHandler.ClearCompleteDelegate();
                objHandler.toggled = false;
            }
        }
    }

    /// <summary>
    /// The parent lookup is retried here because OnEnable may have found no FarmableItemsHandler.
    /// If none is found, the click is not forwarded.
    /// </summary>
    public void CheckFarmableItemOnObject(InteractableObjectsHandler handler)
    {
        if(farmableItemsHandler == null)
        {
            farmableItemsHandler = GetComponentInParent<FarmableItemsHandler>();
        }
        if (farmableItemsHandler != null)
        {
            farmableItemsHandler.OnClickItem(handler);
        }
    }

    public void SpawnRandomFlock()
    {
        if(birdFlockHandlers.Count > 0)
        {
            // Random.Range with int arguments excludes the upper bound, so with 3 flocks the index
            // is 0, 1 or 2. The flock is activated before its Init is called.
            int randomNum = Random.Range(0, birdFlockHandlers.Count);
            birdFlockHandlers[randomNum].gameObject.SetActive(true);
            birdFlockHandlers[randomNum].Init();
        }
    }

    /// <summary>
    /// Only the first flock with a matching flockID flies away; an unknown ID does nothing.
    /// </summary>
    public void OnHoverBirds(int flockID)
    {
        BirdFlockHandler h = birdFlockHandlers.Find(x => x.flockID == flockID);
        if (h != null)
        {
            h.FlyAway();
        }
    }

    /// <summary>
    /// A pref that was never saved counts as false.
    /// </summary>
    private bool CheckPrefs(string pref)
    {
        Dictionary<string, bool> animPrefs = PlayerDataContainer.Instance.animPrefsList;
        if (animPrefs.ContainsKey(pref) && animPrefs[pref] == true)
        {
            return true;
        }

        return false;
    }
}
