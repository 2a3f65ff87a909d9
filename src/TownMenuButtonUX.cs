/*
 * Hover effect for a menu button. OnPointerEnter swaps the image to changeToSprite and tweens the
 * RectTransform's width and height to 20 units above their enable-time size with easeOutBack.
 * OnPointerExit restores the sprite and tweens back with easeOutQuart. currentWidth and
 * currentHeight hold the live tweened values, so each new tween starts wherever the last one
 * stopped.
 */
using UnityEngine;
using UnityEngine.UI;

public class TownMenuButtonUX : MonoBehaviour
{
	private Vector2 targetScale;

	[SerializeField]
	private Sprite changeToSprite;
	private Sprite origSprite;

	private float origWidth;
	private float origHeight;

	private float currentWidth;
	private float currentHeight;

	[SerializeField]
	private Image imageAsset;

	void OnEnable()
	{
		// The originals are re-read on every enable, so if the object is disabled while enlarged,
		// the enlarged size becomes the new original.
		origSprite = imageAsset.sprite;
		origWidth = GetComponent<RectTransform>().rect.width;
		origHeight = GetComponent<RectTransform>().rect.height;

		currentWidth = origWidth;
		currentHeight = origHeight;
	}

	public void OnPointerEnter()
	{
		imageAsset.sprite = changeToSprite;

		TweenWidth(origWidth + 20, iTween.EaseType.easeOutBack);
		TweenHeight(origHeight + 20, iTween.EaseType.easeOutBack);
	}

	public void OnPointerExit()
	{
		imageAsset.sprite = origSprite;
		TweenWidth(origWidth, iTween.EaseType.easeOutQuart);
		TweenHeight(origHeight, iTween.EaseType.easeOutQuart);
	}

	private void TweenWidth(float targetWidth, iTween.EaseType easeType)
	{
		// Both tweens share the name "ScaleDown" and last 0.5 s, driven from the current width
		// toward the target.
		iTween.ValueTo(gameObject, iTween.Hash("name", "ScaleDown", "from", currentWidth,
		"to", targetWidth, "time", 0.5f,
		"easetype", easeType, "onupdate",
		(System.Action<object>)((newVal) =>
		{
			currentWidth = (float)newVal;
			// Each callback writes both dimensions using the other's current value, so the
			// parallel width and height tweens don't overwrite each other. Marking the layout for
			// rebuild lets parent layouts pick up the new size.
			GetComponent<RectTransform>().sizeDelta = new Vector2(currentWidth, currentHeight);
			LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
		})));
	}

	private void TweenHeight(float targetHeight, iTween.EaseType easeType)
	{
		iTween.ValueTo(gameObject, iTween.Hash("name", "ScaleDown", "from", currentHeight,
		"to", targetHeight, "time", 0.5f,
		"easetype", easeType, "onupdate",
		(System.Action<object>)((newVal) =>
		{
			currentHeight = (float)newVal;
			// Mirrors the width callback, updating height while keeping the latest tweened width.
			GetComponent<RectTransform>().sizeDelta = new Vector2(currentWidth, currentHeight);
			LayoutRebuilder.MarkLayoutForRebuild(GetComponent<RectTransform>());
		})));
	}

}
