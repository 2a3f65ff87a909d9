/*
 * Base type for event scene conditions. A subclass's SetConfig reads its own columns of a config
 * row and sets isConditionActive. Pass returns true for an inactive condition and otherwise defers
 * to Evaluate.
 */
using UnityEngine;

[System.Serializable]
public class EventSceneConditionBase
{
    [SerializeField]
    protected bool isConditionActive = false;

    public virtual bool Pass
    {
        get
        {
            if (!isConditionActive) return true; // Always return true if nothing to evaluate
            return Evaluate();
        }
    }

    public virtual bool Evaluate()
    {
        // Default for subclasses without their own check: it logs a warning and passes.
        Debug.LogWarning("This condition type does not have an evaluate function! >..<");
        return true;
    }

    public virtual void SetConfig(string[] config)
    {

    }

    public virtual bool IsConditionActive
    {
        get
        {
            return isConditionActive;
        }
    }

}
