using System.Collections.Generic;
using UnityEngine;

public class TownPlaceController : MonoBehaviour
{
    public TownLocations location;
    public bool subPlaceSelected = false;
    [HideInInspector]
    public TownLocations placeSelected;

    [SerializeField]
    private List<TownPlaceController> _townSubPlaceActivities = new List<TownPlaceController>();
    public List<TownPlaceController> TownSubPlaceActivities { get { return _townSubPlaceActivities; } }

    [SerializeField]
    private List<TownActivityBase> _townPlaceActivities = new List<TownActivityBase>();



    public void Initialize()
    {
        foreach (var p in GetComponentsInChildren<TownPlaceController>())
        {
            if (p != this && !_townSubPlaceActivities.Contains(p))
            {
                _townSubPlaceActivities.Add(p);
            }
        }
    }

    private void OnEnable()
    {
        Initialize();
    }

    void Start()
    {
        List<TownActivityBase> tmp = new List<TownActivityBase>();
        tmp.AddRange(GetComponentsInChildren<TownActivityBase>());
        foreach(var a in tmp)
        {
            if(a.transform.parent.gameObject == gameObject)
            {
                this._townPlaceActivities.Add(a);
            }
        }

    }
}
