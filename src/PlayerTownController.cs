/*
 * Moves the player token between town map nodes and keeps its look in step with the move. Move
 * finds or takes a MapPath, stores the new location in PlayerDataContainer, advances game time by
 * the path cost and raises OnPlayerMoved. Unless map animation is switched off, Move also swaps
 * the static bobbing image for the walking icon. CallOnEndPlayerMove later raises OnEndPlayerMove,
 * whose handler here switches back to the idle image at the new node. The current location is not
 * held in this class; it is read back from PlayerDataContainer each time.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerTownController : BELRENEXSingletonBase<PlayerTownController>
{
    public MapNodeController CurrentPlayerNode
    {
        get
        {
            // The location's enum value is used directly as an index into MapLocations, so the two
            // orders must match.
            return townController.MapLocations[(int)CurrentPlayerLocation];
        }
    }

    [SerializeField]
    private Image playerIcon;
    [SerializeField]
    private Sprite[] playerWalk;

    [HideInInspector]
    public FrameByFrameAnimation animController;
    [HideInInspector]
    public float timeTweenDuration;

    /// <summary>
    /// Flips on each animation frame so the walking icon alternates between moving up and moving
    /// down.
    /// </summary>
    private bool moveUpDown = false;
    private int stepCount = 0;

    private TownController townController
    {
        get
        {
            return BELRENEXSingletonBase<TownController>.Instance;
        }
    }

    private TransitionHandler transitionHandler
    {
        get
        {
            return TransitionHandler.Instance;
        }
    }

    public delegate void OnPlayerMovedHandler(TownLocations prevPos, string path, bool isReverse);
    public event OnPlayerMovedHandler OnPlayerMoved;

    public delegate void OnEndPlayerMovedHandler(TownLocations newLocation);
    public event OnEndPlayerMovedHandler OnEndPlayerMove;

    public void CallOnEndPlayerMove()
    {
        if (OnEndPlayerMove != null)
        {
            OnEndPlayerMove(CurrentPlayerLocation);
        }
    }

    public delegate void OnSetPlayerLocationHandler(TownLocations prevLocation, TownLocations newLocation);
    public event OnSetPlayerLocationHandler OnSetPlayerLocation;

    protected override void OnEnable()
    {
        base.OnEnable();
        BELRENEXSingletonBase<PlayerTownController>.Instance = this;

        // Handlers are added here and removed in OnDisable, so a disabled controller does not
        // react to moves or frames.
        this.OnEndPlayerMove += new OnEndPlayerMovedHandler(ChangeToIdle_OnEndPlayerMove);
        playerIcon.GetComponent<FrameByFrameAnimation>().FrameUpdated += new FrameByFrameAnimation.FrameUpdatedHandler(ChangePos_FrameUpdated);

        animController = playerIcon.GetComponent<FrameByFrameAnimation>();
    }

    private void OnDisable()
    {
        this.OnEndPlayerMove -= new OnEndPlayerMovedHandler(ChangeToIdle_OnEndPlayerMove);
        playerIcon.GetComponent<FrameByFrameAnimation>().FrameUpdated -= new FrameByFrameAnimation.FrameUpdatedHandler(ChangePos_FrameUpdated);
    }

    private void ChangePos_FrameUpdated()
    {
        // The offset starts from this object's position, not the icon's, so the icon swings
        // between +0.1 and -0.1 around it instead of drifting further each frame.
        Vector3 pos = this.transform.position;

        if (moveUpDown)
        {
            pos.y += 0.1f;

            moveUpDown = false;
        }

        else
        {
            pos.y -= 0.1f;

            moveUpDown = true;
        }

        playerIcon.transform.position = pos;
    }

    private void ChangeToIdle_OnEndPlayerMove(TownLocations newLocation)
    {
        GetComponent<Image>().enabled = true;
        playerIcon.gameObject.SetActive(false);

        // Places the idle image at the new node with z set to 10 and y lowered by 0.2.
        Vector3 nextPos = townController.MapLocations[(int)newLocation].transform.position;

        nextPos.z = 10;
        nextPos.y += -0.2f;

        gameObject.transform.position = nextPos;

        GetComponent<BobbingAnimation>().SetActive(true);
    }

    private void Start()
    {
        GetComponent<BobbingAnimation>().SetActive(true);
        playerIcon.gameObject.SetActive(false);
    }

    public void Move(int targetLocation)
    {
        // Reverse flags are cleared before the search, so FindPath starts without any left over
        // from an earlier move.
        townController.mapPathsHandler.ClearReverse();
        MapPath t_path = townController.mapPathsHandler.FindPath(CurrentPlayerNode, townController.FindNode((TownLocations)targetLocation));

        Move((TownLocations)targetLocation, t_path);
    }

    public void Move(TownLocations targetLocation, MapPath path)
    {
        // A move is dropped while a transition is running, and also when the target is the current
        // location.
        if (transitionHandler.Transitioning == true)
            return;

        // This is read before SetPlayerLocation because CurrentPlayerLocation reads the stored
        // location, which that call replaces.
        TownLocations t_prevPos = this.CurrentPlayerLocation;

        if (targetLocation == this.CurrentPlayerLocation)
            return;

        // Passing true skips the OnSetPlayerLocation event; moves are announced through
        // OnPlayerMoved instead.
        SetPlayerLocation(targetLocation, true);

        MedivalDateTime t_newTime = DataContainerBase<TimeDataContainer>.Instance.CurrentDateTime + path.Cost;

        // Sets the oversleep flag when the arrival time falls after midnight and before six. For
        // example, Hour 1 Mins 30 sets it, while Hour 0 Mins 0 or Hour 6 does not.
        // SquireRoomPlaceController reads this flag to lock the player in.
        if (t_newTime.Hour > 0 || (t_newTime.Hour == 0 && t_newTime.Mins > 0))
        {
            if (t_newTime.Hour < 6)
            {
                DataContainerBase<PlayerDataContainer>.Instance.IsOversleep = true;
            }
        }

        DataContainerBase<TimeDataContainer>.Instance.AddTime(path.Cost, timeTweenDuration);

        if (this.OnPlayerMoved != null)
        {
            this.OnPlayerMoved(t_prevPos, path.name, path.reversePath);
        }

        // PlayerPrefs.GetInt returns 0 for a missing key, so the walking animation plays unless
        // this setting has been stored as nonzero.
        if (PlayerPrefs.GetInt(GameData.PLAYER_PREFS_VERSION + "SkipMapAnimation") == 0)
        {
            Vector3[] t_path = iTweenPath.GetPath(path.name);

            // If the path's first point lies to the right of its last point, the walk heads left
            // and the icon is mirrored (scale x -1). A reversed path inverts that choice.
            if (t_path[0].x > t_path[t_path.Length - 1].x)
            {
                playerIcon.rectTransform.localScale = new Vector3(path.reversePath ? 1 : -1, 1);
            }

            else
            {
                playerIcon.rectTransform.localScale = new Vector3(path.reversePath ? -1 : 1, 1);
            }

            GetComponent<Image>().enabled = false;
            playerIcon.gameObject.SetActive(true);
            GetComponent<BobbingAnimation>().SetActive(false);

            // The flag is cleared only after OnPlayerMoved and the flip above have read it.
            path.reversePath = false;
        }
    }

    public void SetPlayerLocation(TownLocations location, bool fromAnimation = false)
    {
        // Only direct placements, such as ResetLocation, raise OnSetPlayerLocation with the old
        // and new location.
        if (!fromAnimation)
        {
            if (OnSetPlayerLocation != null)
            {
                this.OnSetPlayerLocation(this.CurrentPlayerLocation, location);
            }
        }

        DataContainerBase<PlayerDataContainer>.Instance.SetPlayerLocation(location);
    }

    public void ResetLocation()
    {
        SetPlayerLocation(DataContainerBase<PlayerDataContainer>.Instance.DefaultPlayerTownLocation);
    }

    public TownLocations CurrentPlayerLocation
    {
        get
        {
            return DataContainerBase<PlayerDataContainer>.Instance.LastPlayerTownLocation;
        }
    }
}
