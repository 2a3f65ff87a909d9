/*
 * Base for rows in the settings list. It holds a row ID and a changed flag, with empty virtual
 * save, default and reset methods that subclasses override.
 */
using UnityEngine;

public class SettingBase : MonoBehaviour
{
    [HideInInspector]
    public int m_SettingID;

    bool m_DidChanged = false;

    public bool DidSettingChanged
    {
        get
        {
            return m_DidChanged;
        }
        set
        {
            m_DidChanged = value;
        }
    }

    public virtual void SaveSettings()
    {

    }

    public virtual void SetDefault(object val)
    {
        
    }

    public virtual void ResetSettings()
    {

    }
}
