using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

#region backwards compatability
[RequireComponent(typeof(Selectable))]
public class CustomButtonSoundScript : MonoBehaviour
{
    #region Public Variables

    [SerializeField]
    public ButtonSoundType buttonSoundType;

    #endregion // Public Variables

    #region Private Variables

    [HideInInspector]
    public string buttonClick;
    [HideInInspector]
    public string buttonHover;

    #endregion // Private Variables
}
#endregion
