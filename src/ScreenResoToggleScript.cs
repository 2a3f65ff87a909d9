/*
 * A resolution entry in a scrollable list. InitiateToggle labels it "width X height" and keeps the
 * size, and OnSelect tweens the parent ScrollRect's content over half a second when the selected
 * entry is not fully visible, so that it comes into view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ScreenResoToggleScript : MonoBehaviour, ISelectHandler
{
    [SerializeField]
    private Toggle m_ToggleComponent;
    [SerializeField]
    private Text m_ToggleCaption;

    public ScreenResolutionSize size;

    public void InitiateToggle(ScreenResolutionSize _size)
    {
        // Each entry starts unchecked, so the caller decides which one is on.
        m_ToggleComponent.isOn = false;
        m_ToggleCaption.text = _size.m_Width + " X " + _size.m_Height;
        size = _size;
    }

    public Toggle Toggle
    {
        get
        {
            return m_ToggleComponent;
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        ScrollRect rect = GetComponentInParent<ScrollRect>();
        var trans = GetComponent<RectTransform>();
        if (!trans.IsFullyVisibleFrom(rect.viewport, PopupService.Instance.mainCamera))
        {
            // Forces a layout update so the positions read below are current.
            Canvas.ForceUpdateCanvases();
            // The target is the content offset that puts this entry at the top of the viewport.
            // When the content has to move further along y to reach it, the target is reduced by
            // the viewport height minus the entry height, so the entry ends at the bottom edge
            // instead.
            Vector2 target = rect.transform.InverseTransformPoint(rect.content.transform.position) - rect.transform.InverseTransformPoint(GetComponent<RectTransform>().transform.position);
            if (rect.content.anchoredPosition.y < target.y)
            {
                target.y -= rect.viewport.rect.height - GetComponent<RectTransform>().rect.height;
            }
            // Stops any running scroll tween first, so quick successive selections do not stack
            // tweens on the content.
            iTween.StopByName("ResoToggleTween");
            iTween.ValueTo(rect.content.gameObject, iTween.Hash("name", "ResoToggleTween", "from", rect.content.anchoredPosition,
               "to", target, "time", .5f, "easetype", iTween.EaseType.easeOutQuart, "onupdate", (System.Action<object>)((object newVal) =>
               {
                   rect.content.anchoredPosition = (Vector2)newVal;
               })));
        }
    }
}
