/*
 * Deactivates this GameObject on Awake when either the amy_badend or kamala_badend flag is set.
 */
using UnityEngine;

public class CGWarSquireCheck : MonoBehaviour
{
	void Awake()
	{
		if(DataContainerBase<VNDataManager>.Instance.GetBool("amy_badend") || DataContainerBase<VNDataManager>.Instance.GetBool("kamala_badend"))
		{
			gameObject.SetActive(false);
		}
	}
}
