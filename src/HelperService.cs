/*
 * Persistent singleton that puts exclamation icons on town map nodes where an event will be
 * waiting. For each location, CheckForEvents estimates the arrival time from the player's current
 * node using the path cost. It then walks that location's chain of places, first to child, and
 * checks each against that time. Spawned icons are parented to their node and kept in a list, so
 * they can be removed all at once or for one node.
 */
using System.Collections.Generic;
using UnityEngine;

public class HelperService : BELRENEXSingletonBase<HelperService>
{
	[SerializeField] private GameObject exclamationIcon = null;
	private List<GameObject> activeExclamations = new List<GameObject>();

	protected override void OnEnable() {
		base.OnEnable();
		// Keeps this service alive across scene loads.
		DontDestroyOnLoad(gameObject);
	}
	
	public void CheckForEvents()
	{
		TownController townController = TownController.Instance;

		foreach(TownLocations location in System.Enum.GetValues(typeof(TownLocations)))
		{
			if(location != TownLocations.NONE)
			{
				object path = townController.mapPathsHandler.FindPath(PlayerTownController.Instance.CurrentPlayerNode, townController.FindNode(location));
				// With no path the cost is 0, so places are checked at the current town time.
				MedivalDateTime test = townController.CurrentDateTime + (path == null ? 0 : ((MapPath)path).Cost);

				GameObject firstLocation = NewTownPlacesController.Instance.SpecificTownPlaces[(int)NewTownPlacesController.Instance.m_StartingLocations[location]];
				bool reached = false;
				NewTownPlaceController locationController = firstLocation.GetComponent<NewTownPlaceController>();

				// Stops at the first place with an event whose map node is interactable, spawning
				// one icon. A place on a non-interactable node moves on to the child place, and
				// the walk ends when ChildLocation is NONE.
				while(!reached)
				{
					if(locationController.WillHaveEvent(test))
					{
						MapNodeController node = townController.MapLocations[(int)location].GetComponent<MapNodeController>();
						if(node.interactable)
						{
							SpawnExclamation(node.transform, new Vector2(0f, 1f));
							break;
						}
					}
				
					if(locationController.ChildLocation != SpecificLocations.NONE)
					{
						locationController = NewTownPlacesController.Instance.SpecificTownPlaces[(int)locationController.ChildLocation].GetComponent<NewTownPlaceController>();
					}
					else
					{
						reached = true;
					}
				}
			}
		}
	}

	private void SpawnExclamation(Transform parent, Vector2 offset)
	{
		// The offset of (0, 1) places the icon one unit above the node in world space.
		Vector3 pos = new Vector3(parent.position.x + offset.x, parent.position.y + offset.y, parent.position.y + 1.0f);
		GameObject icon = GameObject.Instantiate(exclamationIcon, pos, new Quaternion(), parent.transform);
		icon.SetActive(true);
		activeExclamations.Add(icon);
	}

	public void DestroyExclamations()
	{
		foreach(GameObject go in activeExclamations)
		{
			Destroy(go);
		}
		activeExclamations.Clear();
	}

	public void DestroyExclamation(Transform parent)
	{
		// FindAll returns a separate list, so removing items from activeExclamations inside this
		// loop does not break the enumeration.
		foreach(GameObject delete in activeExclamations.FindAll(x => x.transform.parent == parent))
		{
			activeExclamations.Remove(delete);
			Destroy(delete);
		}
	}
}
