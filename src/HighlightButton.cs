/*
 * Shows an image only while a given button is the EventSystem's currently selected object.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class HighlightButton : MonoBehaviour
{
    [SerializeField]
    private Button button;
    [SerializeField]
    private Image highlightImage;

    // Update is called once per frame
    void Update()
    {
        // Does nothing until both references are assigned in the inspector.
        if (highlightImage == null || button == null)
            return;

        if (EventSystem.current.currentSelectedGameObject == button.gameObject)
            highlightImage.enabled = true;
        else
            highlightImage.enabled = false;
    }
}
