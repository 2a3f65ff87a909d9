/*
 * Scrolls a horizontal page row so that a page rect comes into view. When a slot is selected while
 * its page is not fully visible, it switches LoadGame to that page and tweens there. The target is
 * the content position minus the page position, both in viewport space, with vertical movement
 * dropped.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using ObriTro;

public class LoadGamePageScroller : MonoBehaviour, ISelectHandler
{
    [SerializeField] public ScrollRect viewPort;
    [SerializeField] public RectTransform rectToCheck;

    public void ScrollToPage (bool doTween)
    {
        Vector2 position = (Vector2)viewPort.transform.InverseTransformPoint(viewPort.content.transform.position)
                   - (Vector2)viewPort.transform.InverseTransformPoint(rectToCheck.transform.position);
        position.y = 0;

        // When the target lies to the right of the current content position, it is pulled back by
        // the viewport width minus the page width.
        if (viewPort.content.anchoredPosition.x < position.x)
        {
            position.x -= viewPort.viewport.rect.width - rectToCheck.rect.width;
        }

        if (doTween)
        {
            // Stopping the named tween first keeps two scroll tweens from writing anchoredPosition
            // at once.
            iTween.StopByName("GiftScrollTween");
            iTween.ValueTo(viewPort.content.gameObject, iTween.Hash("name", "GiftScrollTween",
                "from", viewPort.content.anchoredPosition, "to", position, "time", .500f, "easetype",
                iTween.EaseType.easeOutQuart, "onupdate", (System.Action<object>)((newVal) => viewPort.content.anchoredPosition = (Vector2)newVal)));
        }
        else
        {
            viewPort.content.anchoredPosition = position;
        }
    }

    public void OnSelect(BaseEventData eventData)
    {
        if (!rectToCheck.IsFullyVisibleFrom(viewPort.viewport, PopupService.Instance.mainCamera))
        {
            // Canvases are forced to update, so the visibility-driven page switch and scroll work
            // from current layout.
            Canvas.ForceUpdateCanvases();
            GetComponentInParent<LoadGamePage>().ActivateSlots();
            ScrollToPage(true);
        }
    }
}
