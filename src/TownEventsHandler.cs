using UnityEngine;
using UnityEngine.EventSystems;

public class TownEventsHandler : MonoBehaviour {

    void Start()
    {
    }

    void Update()
    {
    }
}
