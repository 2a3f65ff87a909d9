/*
 * Adds a serialized event timing to the base condition, and lets daily pooling reuse Pass unless a
 * subclass overrides it.
 */
using UnityEngine;


[System.Serializable]
public class LEEventSceneConditionBase : EventSceneConditionBase
{
 
    [SerializeField]
    private EventTimings eventTimeing;

    public virtual EventTimings EventTiming
    {
        get
        {
            return eventTimeing;
        }
    }


    public virtual bool EvaluateForNewDayPooling()
    {
        return Pass;
    }
}
