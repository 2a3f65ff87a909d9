/*
 * When its row becomes selected and is not fully inside the scroll viewport, tweens the scroll
 * content over half a second so that the row comes into view.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;

public class GiftCellSelectScroller : MonoBehaviour,ISelectHandler
{
	[SerializeField]
	public ScrollRect viewPort;
	[SerializeField]
	private RectTransform rectToCheck;

	public void OnSelect(BaseEventData eventData)
	{
		if(!rectToCheck.IsFullyVisibleFrom(viewPort.viewport, PopupService.Instance.mainCamera))
		{
			Canvas.ForceUpdateCanvases();
			Vector3 vectorToCanvas = viewPort.content.position;
			
			// The target offset is the content origin minus the row position, both taken in the
			// scroll rect's local space.
			Vector2 valueToReach = viewPort.transform.InverseTransformPoint(vectorToCanvas) - viewPort.transform.InverseTransformPoint(rectToCheck.transform.position);
			// When moving the other way, the target is shifted by the viewport height less the row
			// height, so the row lines up with the opposite edge of the viewport.
			if(viewPort.content.anchoredPosition.y < valueToReach.y)
			{
				valueToReach.y -= viewPort.viewport.rect.height - rectToCheck.rect.height;
			}

			// The running tween is stopped by name first so that fast selection changes do not
			// leave two scroll tweens fighting over the content.
			iTween.StopByName("GiftScrollTween");
			var content = viewPort.content;
			iTween.ValueTo(content.gameObject, iTween.Hash("name","GiftScrollTween","from",content.anchoredPosition,"to",valueToReach,"time",0.5f, "easetype",iTween.EaseType.easeOutCubic,"onupdate",(System.Action<object>)(newValue =>
			{
				content.anchoredPosition = (Vector2)newValue;
			})));
		}
	}
}
