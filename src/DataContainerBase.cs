using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine;

public abstract class DataContainerBase<T> : MonoBehaviour where T : IDataContainer
{
    public static T Instance;
    protected IDataContainerManager _manager;
    protected virtual void OnEnable()
    {
        if(Instance == null)
        {
            Debug.Log("No Instance of type: " + GetInstanceName() +" found assigning it as Instance");
            OverrideInstance();
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "mainMenuScene")
            {
                Debug.Log("Returning To Main menu scene deleting the old " + gameObject.name);
                Destroy((Instance as MonoBehaviour).gameObject);
                Instance = default(T);
                OverrideInstance();
            }
            else
            {
                Debug.LogWarning("Another Instance of " + GetInstanceName() + " you must delete this one found at " + gameObject.name);
                Debug.Log("Actually- Let me delete the one at " + gameObject.name);
                Destroy(this.gameObject);
            }
        }
    }

    #region method to be overrided

    public virtual void OverrideInstance()
    {
        Debug.LogError("No instance assignment detected desu wa");
    }

    public virtual void Init(IDataContainerManager parent)
    {
        _manager = parent;
    }
    public virtual void Load(Dictionary<string, object> info)
    {
        Debug.LogWarning("Methond not implemented in source, just printing this desu");
    }
    public virtual Dictionary<string, object> ToDict()
    {
        Debug.LogWarning("Methond not implemented in source, returning none nano");
        return new Dictionary<string, object>();
    }
    #endregion

    public string GetInstanceName()
    {
        return typeof(T).Name;
    }
}
