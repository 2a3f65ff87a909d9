/*
 * Gives each MonoBehaviour subclass a static Instance: the first one enabled claims it, and any
 * later enabled copy destroys its own GameObject.
 */
using UnityEngine;

public abstract class BELRENEXSingletonBase<T> : MonoBehaviour where T : BELRENEXSingletonBase<T>
{
    #region Singleton

    public static T Instance;
    protected virtual void OnEnable()
    {
        if(Instance == null)
        {
            Instance = this as T;
        }
        else
        {
            Destroy(gameObject);
        }
    }

    #endregion

    public string GetInstanceName()
    {
        return typeof(T).Name;
    }
}
