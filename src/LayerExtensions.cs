/*
 * SetLayer takes a LayerMask and has an empty body.
 */
using UnityEngine;

public class LayerExtensions
{
	public static void SetLayer(LayerMask mask)
	{
	}
}
