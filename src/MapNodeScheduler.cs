/*
 * Closes its map node on listed days: once at start and on each new day, it disables the node if
 * any closed date matches today's month and day, and enables it otherwise.
 */
using System.Collections.Generic;
using UnityEngine;

public class MapNodeScheduler : MonoBehaviour
{
    public List<MedivalDateTime> dateTimesClosed = new List<MedivalDateTime>();
    MapNodeController nodeController;

    void Start()
    {
        Instance_OnProcessNewDay(null);
    }

    void OnEnable()
    {
        nodeController = GetComponent<MapNodeController>();
        TownController.Instance.OnProcessNewDay += Instance_OnProcessNewDay;
    }

    void OnDisable()
    {
        TownController.Instance.OnProcessNewDay -= Instance_OnProcessNewDay;   
    }

    private void Instance_OnProcessNewDay(object[] param)
    {
        // Only month and day are compared, so each closed date repeats every year.
        if(dateTimesClosed.Exists(x => x.Month == TownController.Instance.CurrentDateTime.Month && x.Day == TownController.Instance.CurrentDateTime.Day))
        {
            nodeController.interactable = false;
            return;
        }

        nodeController.interactable = true;
    }
}
