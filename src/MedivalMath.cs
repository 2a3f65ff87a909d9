/*
 * Rounds down or up to a multiple of significance, and never returns less than 1: FLOOR(3,5) gives
 * 1.
 */
using UnityEngine;

public class MedivalMath
{
	public static int FLOOR(int num, int significance)
	{
		return Mathf.Max(num / significance * significance, 1);
	}

	public static int CEIL(int num, int significance)
	{
		return Mathf.Max(num % significance == 0 ? num : (num / significance + 1) * significance, 1);
	}
}
