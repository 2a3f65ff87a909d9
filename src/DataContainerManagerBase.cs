using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Events;
using UnityEngine;

public abstract class DataContainerManagerBase<T> : MonoBehaviour
    where T : IDataContainerManager
{
    #region instance Variables
    public static T Instance;
    #endregion

    public List<IDataContainer> dataContainers = new List<IDataContainer>();
    protected virtual void OnEnable()
    {
        if (Instance == null)
        {
            OnEnableInit();
        }
        else
        {
            if (SceneManager.GetActiveScene().name == "mainMenuScene")
            {
                Debug.Log("Returning To Main menu scene deleting the old " + gameObject.name);
                Destroy((Instance as MonoBehaviour).gameObject);
                Instance = default(T);
                OnEnableInit();
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
        Type[] allCommands = BELRENEXExtensionParseCallHelper.GetAllCommands();
        Dictionary<string, Type> dictionary = new Dictionary<string, Type>();
        for (int i = 0; i < allCommands.Length; i++)
        {
            Type type = allCommands[i];
            string parseKey = BELRENEXExtensionParseCallHelper.GetParseKey(type);
            dictionary.Add(parseKey, type);
        }
    }

    private void OnEnableInit()
    {
        OverrideInstance();
        DontDestroyOnLoad(this.gameObject);
        Init();
    }

    #region method to be overrided
    protected virtual void Init()
    {
        if(Instance != null)
        {
            if(dataContainers.Count == 0)
            {
                GetDataContainers();
            }
            for (int i = 0; i < dataContainers.Count; i++)
            {
                dataContainers[i].Init(Instance as IDataContainerManager);
            }
        }
    }

    public virtual void OverrideInstance()
    {
        Debug.LogError("No instance assignment detected desu wa");
    }

    public virtual void GetDataContainers()
    {
        dataContainers.Clear();
        dataContainers.AddRange(GetComponentsInChildren<IDataContainer>());
    }
    #endregion
}
