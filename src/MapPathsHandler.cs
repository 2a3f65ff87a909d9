/*
 * Keeps the town's full list of routes and answers lookups on it. AddPath rejects a route whose
 * ends match an existing route in either order. FindPath returns the first route joining two
 * nodes, or null, and ClearReverse resets the direction flags that its checks set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MapPathsHandler : MonoBehaviour {

	[SerializeField]private List<MapPath> _MapPaths = new List<MapPath>();
    private List<iTweenPath> tweenRoads = new List<iTweenPath>();
    public List<MapPath> MapPaths
    {
        get{return _MapPaths;}
    }
	void Start () {
		// Collects every iTweenPath component on this object once, at start.
		tweenRoads.AddRange(gameObject.GetComponents<iTweenPath>());
	}
	void Update () {
	}
    
    public void SetButtonEnable(bool toSet)
    {
    }

	public void AddPath(MapPath newPath)
	{
		// ContainsPath uses MapPath's == operator, so A-B and B-A count as the same route; a
		// duplicate is only logged.
		if(!ContainsPath(newPath))
		{
			_MapPaths.Add(newPath);
			return;
		}
		Debug.Log(newPath.name + " is already in set");
	}

	public bool ContainsPath(MapPath path)
	{
		bool containsPath = false;
		for(int i = 0; i < MapPaths.Count; ++i)
		{
			if(MapPaths[i] == path)
			{
				containsPath = true;
				break;
			}
		}
		return containsPath;
	}

	public List<MapPath> GetPathsForNode(MapNodeController node)
	{
		List<MapPath> list = new List<MapPath>();
		
		for(int i = 0; i < MapPaths.Count; ++i)
		{
			if(MapPaths[i].ContainsNode(node))
			list.Add(MapPaths[i]);
		}

		return list;
	}

	public void ClearMapPaths()
	{
		for(int i =0; i < _MapPaths.Count; ++i)
		{
			_MapPaths[i] = null;
		}
		
		_MapPaths.Clear();
	}

	public MapPath FindPath(MapNodeController n1, MapNodeController n2)
	{
		return MapPaths.Find(x => x.IsPath(n1,n2));
	}

    public void ClearReverse()
    {
        foreach(var path in MapPaths)
        {
            path.reversePath = false;
        }
    }
}
