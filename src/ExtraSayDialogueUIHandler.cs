/*
 * Points the say dialog's extra canvas at the shared main camera, drives the auto toggle, and
 * opens the backlog through the menu script.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExtraSayDialogueUIHandler : MonoBehaviour
{
	public Toggle autoToggle;
	public Button skipButton;

	private void Start()
	{
		GetComponent<Canvas>().worldCamera = PopupService.Instance.mainCamera;
	}

	public void ChangeAutoToggleState(bool state)
	{
		if (state)
		{
			autoToggle.isOn = true;
		}
		else
		{
			// Setting isOn to false when it is already off raises no event, so the listeners are
			// invoked directly to still run their off handling.
			if (autoToggle.isOn)
				autoToggle.isOn = false;
			else
				autoToggle.onValueChanged?.Invoke(false);
		}
	}

	#region Handlers
	private void OnEnable()
	{
	}

	private void OnDisable()
	{
	}
	#endregion

	public void ShowBacklog()
	{
		VNManager.Instance.TimeUI.GetComponent<VNMenuUIScript>().OnSelectBacklog();
	}
}
