/*
 * Swaps the sprite on a list of Image components to follow the state of a Button on the same
 * object. Hover (after one frame), click, select, submit and drag show the change sprite.
 * Deselect, and pointer exit while moving and not dragging, restore the default sprite. Update
 * polls interactable every frame and switches between the disabled and default sprites only when
 * it changes. Every handler ignores events while the Button is not interactable, and all of them
 * need a Button on this object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ImageInherit : MonoBehaviour, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler, ISelectHandler, IDeselectHandler, ISubmitHandler, IDragHandler, IEndDragHandler {

    [SerializeField]
    private Sprite changeToSprite;

    [SerializeField]
    private Sprite defaultSprite;

    [SerializeField]
    private Sprite disabledSprite;

    [SerializeField]
    private List<Image> imageUnderlings;

    private Sprite currentSprite;

    /// <summary>
    /// Set while dragging so that leaving the button during a drag keeps the change sprite.
    /// </summary>
    private bool onDrag = false;

    /// <summary>
    /// Tracks which of the disabled or default sprites was last applied. Start sets it opposite to
    /// the Button's state, so the first Update always applies the matching sprite: a
    /// non-interactable button starts at true and gets the disabled sprite.
    /// </summary>
    private bool isActive;

	// Use this for initialization
	void Start () {
        if (GetComponent<Button>().interactable == false)
        {
            isActive = true;
        }

        currentSprite = defaultSprite;
    }

    private void Update()
    {
        if(GetComponent<Button>().interactable == false)
        {
            if(isActive == true)
            {
                isActive = false;
                ChangeImage(disabledSprite);
            }
            return;
        }
        else if( isActive == false)
        {
            isActive = true;
            ChangeImage(defaultSprite);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (GetComponent<Button>().interactable == false)
            return;

        onDrag = true;
        ChangeImage(changeToSprite);
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (GetComponent<Button>().interactable == false)
            return;

        onDrag = false;
    }

	public void OnPointerEnter(PointerEventData eventData)
    {
        if (GetComponent<Button>().interactable == false)
            return;

        // The hover sprite is applied at the end of the frame by DelayedEnter, not right away.
        StartCoroutine(DelayedEnter());
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        if (GetComponent<Button>().interactable == false)
            return;

        // A pointer exit without movement leaves the current sprite in place.
        if (eventData.IsPointerMoving() == true && onDrag == false)
            ChangeImage(defaultSprite);
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        if (GetComponent<Button>().interactable == false)
            return;

        ChangeImage(changeToSprite);
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (GetComponent<Button>().interactable == false)
            return;

        ChangeImage(changeToSprite);
    }

    public void OnDeselect(BaseEventData eventData)
    {
        if (GetComponent<Button>().interactable == false)
            return;

        ChangeImage(defaultSprite);
    }

    public void OnSubmit(BaseEventData eventData)
    {
        if (GetComponent<Button>().interactable == false)
            return;

        ChangeImage(changeToSprite);
    }

    System.Collections.IEnumerator DelayedEnter()
    {
        yield return new WaitForEndOfFrame();
        ChangeImage(changeToSprite);
    }

    void ChangeImage(Sprite _image)
    {
        currentSprite = _image;
        foreach (Image image in imageUnderlings)
        {
            image.sprite = _image;
        }
    }
}
