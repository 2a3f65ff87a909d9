/*
 * Represents one clickable map location and its routes. Clicking it enters the place when the
 * player already stands there. Otherwise it looks up the route from the player's current node
 * through the town's path handler, shows a confirmation with the arrival time, and on confirmation
 * moves the player along that route. The route is kept in the path field so the confirmation
 * callback can use it. Its interactable state greys out and disables the button, and the node
 * scheduler sets it on closed days.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using ObriTro;

public class MapNodeController : MonoBehaviour
{
    public Image PlaceIcon;
    public TownLocations location;
    public MapPath path;
    public List<MapPath> Paths;
    public GameObject ActivitySelectionPanel;
    bool OnHovering = false;
    bool Interactable = true;
    TownController townController;

    public bool interactable
    {
        get{return Interactable;}
        set
        {
            Interactable = value;
            if(Interactable)
            {
                GetComponent<Button>().interactable = true;
                PlaceIcon.color = Color.white;
            }
            else
            {
                GetComponent<Button>().interactable = false;
                PlaceIcon.color = Color.grey;
                BELRENEXSingletonBase<HelperService>.Instance.DestroyExclamation(transform);
            }
        }
    }

    PlayerTownController playerTownController
    {
        get
        {
            return PlayerTownController.Instance;
        }
    }

    public void OnEnable()
    {
        if(townController == null)
        {
            townController = TownController.Instance;
        }
    }

    public void AddPath(MapPath pathToAdd)
    {
        // Contains uses MapPath.Equals, which compares references, so a separate path object
        // joining the same two nodes is not caught as a duplicate here.
        if(!Paths.Contains(pathToAdd) && pathToAdd.ContainsNode(this))
            Paths.Add(pathToAdd);
    }

    public void ClearPaths()
    {
        for(int i =0; i < Paths.Count; ++i)
        {
            Paths[i] = null;
        }
        
        Paths.Clear();
    }

    public MapPath GetPath(MapNodeController destination)
    {
        return this.GetPath(destination,this);
    }

    public MapPath GetPath(MapNodeController destination, MapNodeController source)//Given our nodes, find the correct path. If no path found, return null
    {
        return Paths.Find(x => x.IsPath(destination, source));
    }

    public void SameNodeSelected()
    {
        if(interactable)
        {
            // Clicks are ignored in both branches while a scene transition is running.
            if(playerTownController.CurrentPlayerLocation == location && !TransitionHandler.Instance.Transitioning)
            {
                NewTownPlacesController.Instance.TransitionPlace(location);
            }

            else
            {
                if(!TransitionHandler.Instance.Transitioning)
                {
                    // IsPath sets a path's reversePath flag when asked in P2-to-P1 order and never
                    // unsets it, so all flags are reset before each lookup.
                    townController.mapPathsHandler.ClearReverse();
                    path = townController.mapPathsHandler.FindPath(playerTownController.CurrentPlayerNode,townController.FindNode(location));
                    // Adds the route's Cost to the current date and time to show when the player
                    // would arrive.
                    MedivalDateTime arrivalTime = townController.CurrentDateTime + path.Cost;
                    LocalizationService locService = BELRENEXSingletonBase<LocalizationService>.Instance;
                    BELRENEXSingletonBase<PopupService>.Instance.ShowConfirmationPopup(() =>
                    {
                        MoveLocation();
                    },
                    () =>
                    {

                    },locService.GetLocalizedText("goToText") + " <color=cyan>" + locService.GetLocalizedText(location.GetDescription()) + "</color>?",
                    "(" + BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedText("arrivalTimeText") + ": " + arrivalTime.GetTimeString(false) + ")");
                }
            }
        }
    }

    public void MoveLocation()
    {
        playerTownController.Move(location, path);
    }
}
