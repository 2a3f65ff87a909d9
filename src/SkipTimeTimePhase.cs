/*
 * Step on the skip-time popup. InitPhase disables the popup's cancel button and greys out its text
 * and images. OnTargetClick removes itself from the OK button's listeners, ends the phase and
 * chains to SKIP_BACK_TO_TAVERN.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[System.Serializable]
public class SkipTimeTimePhase : HelperPhase
{
	private SkipTimePopup popup;

	public override TUTORIAL_PHASES AssignedPhase { get { return TUTORIAL_PHASES.SKIP_SKIP_TIME; } }

	public override void InitPhase ()
	{
		base.InitPhase();
		popup = SkipTimePopup.Instance;

		popup.cancelButton.enabled = false;
		popup.cancelButton.interactable = false;
		// A grey of 200 and an alpha of 128 on a 0–255 scale are passed through Remap with a 0–1
		// target range, the range that Color takes.
		float c = ObriTro.ObriTroUtilities.Remap (200, 0, 255, 0, 1);
		Color col = new Color (c, c, c, ObriTro.ObriTroUtilities.Remap (128, 0, 255, 0, 1));
		popup.cancelButton.GetComponentInChildren<Text> ().color = col;
		foreach (Image item in popup.cancelButton.GetComponentsInChildren<Image>())
		{
			item.color = col;
		}
	}

	public override void OnTargetClick ()
	{
		popup.okButton.onClick.RemoveListener (OnTargetClick);
		base.OnTargetClick();
		EndPhase();
		BELRENEXSingletonBase<TutorialManager>.Instance.RunTutorialPhase(TUTORIAL_PHASES.SKIP_BACK_TO_TAVERN);
	}
}
