/*
 * Keeps a hover flag for an image under the console cursor. Invoking hoverInCallbacks or
 * hoverOutCallbacks sets or clears it through handlers added in Awake, and Update clears it each
 * frame while the cursor is off.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class ConsoleHoverActionData : MonoBehaviour
{
    public bool currentlyHovered;

    public UnityAction hoverInCallbacks;
    public UnityAction hoverOutCallbacks;

    void Update()
    {
        if(BELRENEXSingletonBase<ConsoleInputManager>.Instance.IsCursorOn == false && currentlyHovered)
        {
            currentlyHovered = false;
        }
    }

    void Awake()
    {
        hoverInCallbacks += DidHoverIn;
        hoverOutCallbacks += DidHoverOut;
    }

    void OnDestroy()
    {
        hoverInCallbacks -= DidHoverIn;
        hoverOutCallbacks -= DidHoverOut;
    }

    public void DidHoverIn()
    {
        currentlyHovered = true;
    }

    public void DidHoverOut()
    {
        currentlyHovered = false;
    }
}
