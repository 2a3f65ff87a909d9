using UnityEngine;

public static class RendererExtensions
{
	private static int CountCornersVisibleFrom(this RectTransform rectTransform, RectTransform targetRect, Camera camera)
	{
		Vector3[] array = new Vector3[4];
		targetRect.GetWorldCorners(array);
		Rect rect = new Rect(array[0].x, array[0].y, Vector2.Distance(array[0], array[3]), Vector2.Distance(array[0], array[1]));
		Vector3[] array2 = new Vector3[4];
		rectTransform.GetWorldCorners(array2);
		int num = 0;
		for (int i = 0; i < array2.Length; i++)
		{
			if (rect.Contains(array2[i]))
			{
				num++;
			}
		}
		return num;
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
