/*
 * Serializable data record for one waypoint: the GameObject to reach, the Left or Right direction
 * to face there, and an integer delay.
 */
using UnityEngine;

namespace CrazyMinnow.SALSA.Examples
{
    /// <summary>
    /// A simple helper class that allows for a waypoint item, with
    /// a direction for the character go game object to face, and a wait time.
    /// </summary>
    [System.Serializable]
    public class CM_WaypointItems
    {
        public enum Direction { Left, Right }
        public GameObject waypoint;
        public Direction direction;
        public int delay;
    }
}
