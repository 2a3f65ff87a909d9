/*
 * Keeps selection and highlight flags for a UI Selectable, builds its explicit navigation from
 * button lists sorted by position, and plays hover and click sounds. Init must run before any
 * event handler, since buttonComp is only assigned there. Select, deselect and submit events are
 * routed into OnPointerEnter, OnPointerExit and OnPointerClick. OnPointerEnter also records the
 * current and previous button on the navigation button's input manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class SelectionHandler : MonoBehaviour, ISelectHandler, IDeselectHandler, ISubmitHandler, IPointerEnterHandler, IPointerExitHandler, IPointerClickHandler
{
    [HideInInspector]
    public NavigatableButton naviButton;

    private Selectable buttonComp;
    private Navigation buttonNav;
    /// <summary>
    /// Holds the Button's onClick event when the component is a Button, otherwise an empty event.
    /// </summary>
    private Button.ButtonClickedEvent origEvent;

    public bool isSelected;
    public bool isHighlighted;

    /// <summary>
    /// Clearing both flags stops a re-enabled button from showing a stale selected or highlighted
    /// state, for example through SelectableImageDriver.
    /// </summary>
    void OnDisable()
    {
        isSelected = false;
        isHighlighted = false;
    }

    // Use this for initialization
    public void Init(NavigatableButton btn, List<NavigatableButton> sortedBtnX, List<NavigatableButton> sortedBtnY)
    {
        naviButton = btn;

        buttonComp = GetComponent<Selectable>();

        SetupNav(sortedBtnX, sortedBtnY);
        StartCoroutine(CleanNav());

        origEvent = new Button.ButtonClickedEvent();

        if (buttonComp is Button)
        {
            origEvent = (buttonComp as Button).onClick;
        }
    }

    /// <summary>
    /// Auto directions take the neighbour in the sorted list: up is the next index in sortedBtnY
    /// and down the previous one, left is the previous index in sortedBtnX and right the next one.
    /// Example: at index 2 of four Y-sorted buttons, up is index 3 and down is index 1; at index 3,
    /// up is null.
    /// </summary>
    void SetupNav(List<NavigatableButton> sortedBtnX, List<NavigatableButton> sortedBtnY)
    {
        Navigation nav = new Navigation();

        nav.mode = Navigation.Mode.Explicit;

        int index = sortedBtnY.FindIndex(x => x == naviButton);
        nav.selectOnUp = naviButton.objSelectUp.isAuto ? ((index + 1 >= sortedBtnY.Count) ? null : sortedBtnY[index + 1].buttonObj.GetComponent<Selectable>()) : naviButton.objSelectUp.obj;
        nav.selectOnDown = naviButton.objSelectDown.isAuto ? ((index - 1 < 0) ? null : sortedBtnY[index - 1].buttonObj.GetComponent<Selectable>()) : naviButton.objSelectDown.obj;

        index = sortedBtnX.FindIndex(x => x == naviButton);
        nav.selectOnLeft = naviButton.objSelectLeft.isAuto ? ((index - 1 < 0) ? null : sortedBtnX[index - 1].buttonObj.GetComponent<Selectable>()) : naviButton.objSelectLeft.obj;
        nav.selectOnRight = naviButton.objSelectRight.isAuto ? ((index + 1 >= sortedBtnX.Count) ? null : sortedBtnX[index + 1].buttonObj.GetComponent<Selectable>()) : naviButton.objSelectRight.obj;

        buttonComp.navigation = nav;
    }

    /// <summary>
    /// Waiting until the end of the frame gives buttons initialised in the same frame time to set
    /// the navigation that CheckNavIfValid inspects.
    /// </summary>
    IEnumerator CleanNav()
    {
        yield return new WaitForEndOfFrame();

        Navigation nav = buttonComp.navigation;

        if (!CheckNavIfValid(nav.selectOnUp))
        {
            nav.selectOnUp = null;
        }

        if (!CheckNavIfValid(nav.selectOnDown))
        {
            nav.selectOnDown = null;
        }

        if (!CheckNavIfValid(nav.selectOnLeft))
        {
            nav.selectOnLeft = null;
        }

        if (!CheckNavIfValid(nav.selectOnRight))
        {
            nav.selectOnRight = null;
        }

        buttonComp.navigation = nav;
    }

    /// <summary>
    /// A target is rejected when it is missing, not interactable, or explicit with all four links
    /// empty; Automatic and every other mode count as valid.
    /// </summary>
    bool CheckNavIfValid(Selectable obj)
    {
        if (obj == null || !obj.interactable)
        {
            return false;
        }

        Navigation nav = obj.navigation;

        switch(nav.mode)
        {
            case Navigation.Mode.Automatic:
                {
                    return true;
                }


            case Navigation.Mode.Explicit:
                {
                    if (nav.selectOnDown == null && nav.selectOnLeft == null && nav.selectOnRight == null && nav.selectOnUp == null)
                    {
                        return false;
                    }

                    break;
                }
        }


        return true;
    }

    #region event system
    /// <summary>
    /// When the button was highlighted and selection came from a non-pointer event, the highlight
    /// is cleared and OnPointerEnter runs. Because isSelected is already true, it leaves
    /// isHighlighted false but still updates the input manager and plays the hover sound. A
    /// pointer-driven select keeps the highlight and skips both calls.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        if (buttonComp.interactable)
        {
            isSelected = true;

            if (isHighlighted)
            {
                if (eventData.GetType() != typeof(PointerEventData))
                    OnPointerExit(null);
            }

            if (!isHighlighted)
            {
                OnPointerEnter(null);
            }
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
        isSelected = false;
        OnPointerExit(null);
    }

    /// <summary>
    /// Submit is treated as a click, and passing null lets it bypass OnPointerClick's left-button
    /// check.
    /// </summary>
    public void OnSubmit(BaseEventData eventData)
    {
        if (buttonComp.interactable)
        {
            if (this != null)
            {
                if (naviButton.inpManager.prevButton != null && this.gameObject != null)
                {
                    naviButton.inpManager.prevButton = this.gameObject;
                }
            }

            OnPointerClick(null);
        }
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
        if (buttonComp.interactable)
        {
            EventSystem eventSystem = EventSystem.current;

            if (!isSelected)
            {
                isHighlighted = true;
            }
            else
            {
                isHighlighted = false;
            }

            if (eventSystem.currentSelectedGameObject != null)
            {
                // Skipped while the EventSystem is mid-selection, as it is when OnSelect calls
                // this method.
                if (!eventSystem.alreadySelecting)
                {
                    eventSystem.SetSelectedGameObject(null);
                }
            }

            if (naviButton != null)
            {
                // The previous and current buttons shift only when a different button is entered,
                // so re-entering the same one keeps the earlier previous button.
                if (naviButton.inpManager.currentButton != this.gameObject)
                {
                    naviButton.inpManager.prevButton = naviButton.inpManager.currentButton;
                    naviButton.inpManager.currentButton = this.gameObject;
                }

                if (!naviButton.hoverSound.IsNullOrEmpty())
                {
                    SoundService.Instance.PlaySFX(naviButton.hoverSound, true);
                }
            }
            else
            {
                SoundService.Instance.PlaySFX(InputService.Instance.buttonHover, true);
            }
        }
    }

    public void OnPointerExit(PointerEventData eventData)
    {
        isHighlighted = false;
    }

    public bool playSound = true;

    /// <summary>
    /// Acts only for left clicks or null event data, and only while interactable with playSound
    /// true; it then clears the EventSystem selection and both flags. The second PlaySFX argument
    /// is false only when the click sound equals the input service's exit sound.
    /// </summary>
    public void OnPointerClick(PointerEventData eventData)
    {
        if (eventData == null || eventData.button == PointerEventData.InputButton.Left)
        {
            if (buttonComp.interactable && playSound)
            {
                EventSystem.current.SetSelectedGameObject(null);

                if (naviButton != null)
                {
                    if (naviButton.clickSound != null)
                    {
                        SoundService.Instance.PlaySFX(naviButton.clickSound, naviButton.clickSound == InputService.Instance.buttonExit ? false : true);
                    }
                }
                else
                {
                    SoundService.Instance.PlaySFX(InputService.Instance.buttonClick, true);
                }

                isHighlighted = false;
                isSelected = false;
            }
        }
    }
    #endregion
    public enum NavDirection
    {
        Up,
        Down,
        Left,
        Right
    }

    Selectable currentSelectable;

    /// <summary>
    /// On a miss, it sets secondPass and checks one more selectable in the same direction; a second
    /// miss clears the flag and returns false. currentSelectable ends up holding the last
    /// selectable examined.
    /// </summary>
    bool CheckIfNavBelongsToGroup(Selectable selectableNav, NavDirection direction)
    {
        currentSelectable = selectableNav;
        if(selectableNav != null)
        {
            if(naviButton.inpManager.navButtons.Find(x => x.buttonObj == selectableNav.gameObject) != null)
            {
                return true;
            }
            else
            {
                if(secondPass)
                {
                    secondPass = false;
                    return false;
                }
                else
                {
                    secondPass = true;

                    switch(direction)
                    {
                        case NavDirection.Down:
                            {
                                return CheckIfNavBelongsToGroup(selectableNav.FindSelectableOnDown(), direction);
                            }
                        case NavDirection.Left:
                            {
                                return CheckIfNavBelongsToGroup(selectableNav.FindSelectableOnLeft(), direction);
                            }
                        case NavDirection.Right:
                            {
                                return CheckIfNavBelongsToGroup(selectableNav.FindSelectableOnRight(), direction);
                            }
                        case NavDirection.Up:
                            {
                                return CheckIfNavBelongsToGroup(selectableNav.FindSelectableOnUp(), direction);
                            }
                    }
                }
            }
        }

        return false;
    }

    /// <summary>
    /// Navigation is a struct, so it is copied, given the new mode and assigned back, and the
    /// existing links are kept.
    /// </summary>
    public void ChangeNavMode(Navigation.Mode mode)
    {
        Navigation nav = buttonComp.navigation;

        nav.mode = mode;

        buttonComp.navigation = nav;
    }

    bool secondPass;
}
