/*
 * Each frame, any key press closes the topmost popup. Init points this Canvas at the popup
 * service's main camera and then destroys its own GameObject.
 */
using UnityEngine;

public class CampaignActiveBuffsUI: MonoBehaviour
{
	public Transform parent;
	public GameObject childToSpawn;

	void Update()
	{
		if (Input.anyKeyDown)
		{
			BELRENEXSingletonBase<PopupService>.Instance.CloseTopestPopup (false, true);
		}
	}

	public void Init()
	{
		GetComponent<Canvas> ().worldCamera = BELRENEXSingletonBase<PopupService>.Instance.mainCamera;

		Destroy (gameObject);
	}
}
