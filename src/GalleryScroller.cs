/*
 * Keeps a selected item in view: when the item gains selection and IsFullyVisibleFrom reports it
 * is not fully visible, the ScrollRect content is tweened to bring it in.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
public class GalleryScroller : MonoBehaviour, ISelectHandler
{
    [SerializeField]
    public ScrollRect viewPort;

    [SerializeField]
	public RectTransform rectToCheck;


	public void ScrollToPage(bool doTween)
	{
		// The target is the offset from content to item in viewport space, with y kept. If the
		// content sits right of that target, adding the viewport width minus the item width aligns
		// the item to the right edge instead of the left.
		Vector2 anchoredPos = viewPort.transform.InverseTransformPoint(viewPort.content.position) - viewPort.transform.InverseTransformPoint(rectToCheck.transform.position);
		anchoredPos.y = viewPort.content.anchoredPosition.y;
		if (viewPort.content.anchoredPosition.x > anchoredPos.x)
		{
			anchoredPos.x += viewPort.viewport.rect.width - rectToCheck.rect.width;
		}

		if (doTween)
		{
			// Any running scroll tween with this name is stopped first, so quick selections don't
			// stack.
			iTween.StopByName("GiftScrollTween");
			iTween.ValueTo(viewPort.content.gameObject, iTween.Hash("name", "GiftScrollTween",
				"from", viewPort.content.anchoredPosition, "to", anchoredPos,
				"time", 0.5f, "easetype", iTween.EaseType.easeOutQuart,
				"onupdate", (System.Action<object>)((newVal) =>
				{
					viewPort.content.anchoredPosition = (Vector2)newVal;
				})));
		}
		else
		{
			viewPort.content.anchoredPosition = anchoredPos;
		}
	}

	public void OnSelect(BaseEventData eventData)
	{
		if (rectToCheck.IsFullyVisibleFrom(viewPort.viewport, BELRENEXSingletonBase<PopupService>.Instance.mainCamera) == false)
		{
			ScrollToPage(true);
		}
	}
}
