/*
 * Serializable data record that ties an AudioClip to a waypoint index, marks whether it fires at
 * the Start or End of the move there, and sets a movement speed that defaults to 10.
 */
using UnityEngine;

namespace CrazyMinnow.SALSA.Examples
{
    /// <summary>
    /// A simple helper class that allows for an AudioClip
    /// file to play while a character transitions to a 
    /// waypoint.
    /// </summary>
    [System.Serializable]
    public class CM_SalsaWaypointTriggers
    {
        public enum Trigger { Start, End }
        public Trigger trigger;
        public AudioClip audioClip;
        public int waypointIndex;
        public float movementSpeed = 10f;
    }
}
