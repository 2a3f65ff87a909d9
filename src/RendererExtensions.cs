/*
 * Counts how many of a RectTransform's world corners fall inside an axis-aligned rectangle built
 * from a target's world corners. All four inside means fully visible, and at least one means
 * visible. The camera argument is passed along but plays no part in the test.
 */
using UnityEngine;

public static class RendererExtensions
{
	private static int CountCornersVisibleFrom(this RectTransform rectTransform, RectTransform targetRect, Camera camera)
	{
		Vector3[] targetCorners = new Vector3[4];
		targetRect.GetWorldCorners(targetCorners);
		// GetWorldCorners returns bottom-left, top-left, top-right, bottom-right, so the width
		// runs from corner 0 to 3 and the height from 0 to 1. Rect.Contains uses only x and y.
		Rect rect = new Rect(targetCorners[0].x, targetCorners[0].y, Vector2.Distance(targetCorners[0], targetCorners[3]), Vector2.Distance(targetCorners[0], targetCorners[1]));
		Vector3[] corners = new Vector3[4];
		rectTransform.GetWorldCorners(corners);
		int visibleCorners = 0;
		for (int i = 0; i < corners.Length; i++)
		{
			if (rect.Contains(corners[i]))
			{
				visibleCorners++;
			}
		}
		return visibleCorners;
	}

	public static bool IsFullyVisibleFrom(this RectTransform rectTransform, RectTransform targetRect, Camera camera)
	{
		return rectTransform.CountCornersVisibleFrom(targetRect, camera) == 4;
	}

	public static bool IsVisibleFrom(this RectTransform rectTransform, RectTransform targetRect, Camera camera)
	{
		return rectTransform.CountCornersVisibleFrom(targetRect, camera) > 0;
	}
}
