/*
 * A dark overlay with a circular cut-out that can be placed over any target object. ShowMask moves
 * and scales the circle onto the target and turns both images on, and HideMask turns them off. UI
 * events call OnMaskClick, OnMaskEnter and OnMaskExit, which forward to the click event and the
 * two assignable callbacks.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class CircleMaskHandler : BELRENEXSingletonBase<CircleMaskHandler>
{
    public Canvas blackMaskCanvas;
    public GameObject _target;
    public Image blackBgObject;
    public Image maskObject;
    public float maskScale = 1f;

    private bool hasMask;
    public bool Mask
    {
        get { return hasMask; }
        set { hasMask = value; }
    }
    public delegate void OnMaskClickHandler();
    public event OnMaskClickHandler OnMaskCircleClick;

    public UnityEngine.Events.UnityAction OnMaskEnterCallback;
    public UnityEngine.Events.UnityAction OnMaskExitCallback;

    /// <summary>
    /// Assigns Instance on every enable, so the handler enabled most recently is the one reached
    /// through Instance.
    /// </summary>
    protected override void OnEnable()
    {
        Instance = this;
    }

    public int MaskLayer
    {
        get { return blackMaskCanvas.sortingOrder; }
    }

    public void SetMaskLayer(int layer)
    {
        blackMaskCanvas.sortingOrder = layer;
    }

    public void ShowMask(GameObject target, Vector2 scale)
    {
        _target = target;

        Vector3 scaleChange = new Vector3(scale.x, scale.y, 1);

        // The world position is matched first, then localPosition is rewritten, which keeps x and
        // y over the target and resets local z to 0; both offsets are 0 here.
        maskObject.transform.position = _target.transform.position;

        float xVOffset = 0;
        float yVOffset = 0;

        Vector3 newVector = new Vector3(maskObject.transform.localPosition.x + xVOffset, maskObject.transform.localPosition.y + yVOffset, 0);

        maskObject.transform.localPosition = newVector;

        maskObject.transform.localScale = scaleChange;

        SetMaskVisibility(true);

    }

    public void OnMaskClick()
    {
        Debug.Log("MaskClick nano");
        // The mask is hidden before the event is raised, so listeners already see Mask as false.
        HideMask();
        if (OnMaskCircleClick != null)
        {
            OnMaskCircleClick();
        }
    }

    public void OnMaskEnter()
    {
        if (OnMaskEnterCallback != null)
            OnMaskEnterCallback();

    }

    public void OnMaskExit()
    {
        if (OnMaskExitCallback != null)
            OnMaskExitCallback();

    }

    public void HideMask()
    {
        SetMaskVisibility(false);
    }

    private void SetMaskVisibility(bool toSet)
    {
        hasMask = toSet;

        blackBgObject.gameObject.SetActive(toSet);
        maskObject.gameObject.SetActive(toSet);

        // While a town say dialogue is showing, the mask's canvas goes to the popup service's
        // current depth and the dialogue's canvas one above it. For example, depth 12 gives the
        // mask 12 and the dialogue 13, so the dialogue draws over the overlay.
        if (toSet && BELRENEXSingletonBase<TownController>.Instance != null && BELRENEXSingletonBase<TownController>.Instance.townSayDialogue.isActiveAndEnabled)
        {
            // This canvas is found above blackBgObject and hides the blackMaskCanvas field inside
            // this block.
            Canvas blackMaskCanvas = blackBgObject.GetComponentInParent<Canvas>();
            if (blackMaskCanvas != null)
            {
                blackMaskCanvas.sortingOrder = BELRENEXSingletonBase<PopupService>.Instance.CurrentDepth;
                BELRENEXSingletonBase<TownController>.Instance.townSayDialogue.GetComponent<Canvas>().sortingOrder = blackMaskCanvas.sortingOrder + 1;
            }
        }
    }
}
