/*
 * Keeps this object from staying selected. Each frame, if its SelectionHandler reports it selected
 * or the input manager points at it, both the input manager's current button and the event
 * system's selection are cleared.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class Deselecter : MonoBehaviour
{

    // Update is called once per frame
    void Update()
    {
        SelectionHandler theSelection = GetComponent<SelectionHandler>();
        if (theSelection)
        {
            if (theSelection.isSelected || theSelection.naviButton.inpManager.currentButton == gameObject)
            {
                theSelection.naviButton.inpManager.currentButton = null;
                EventSystem.current.SetSelectedGameObject(null);
            }
        }
    }
}
