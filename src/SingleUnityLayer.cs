/*
 * Serializable holder for one Unity layer index and its bitmask, plus an extension that applies
 * that layer to a GameObject and all its descendants, including inactive ones.
 */
using UnityEngine;

[System.Serializable]
public class SingleUnityLayer
{
	[SerializeField]
	private int m_LayerIndex;

	public int LayerIndex
	{
		get { return m_LayerIndex; }
	}

	public void Set(int _layerIndex)
	{
		// Values outside Unity's 32 layers are ignored, so the previous index stays.
		if (_layerIndex >= 0 && _layerIndex < 32)
		{
			m_LayerIndex = _layerIndex;
		}
	}

    public int Mask
    {
        // For example, layer index 8 gives the mask 256.
        get { return 1 << m_LayerIndex; }
    }
}

public static class UnityLayerExtensions
{
    public static void SetLayerRecursively(this GameObject obj, SingleUnityLayer layer)
    {
        Transform[] layerArray = obj.GetComponentsInChildren<Transform>(true);
        for (int i = 0; i < layerArray.Length; i++)
        {
            layerArray[i].gameObject.layer = layer.LayerIndex;
        }
    }
}
