/*
 * Tutorial step that spotlights one skill button and waits for the player to click it. InitPhase
 * maps targetButtonID 1 to 4 onto skill buttons 0 to 3, listens for that button's click and shows
 * the circle mask over it. The click removes the listener, ends the phase and hides the mask.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

public class SelectPhase : TutorialPhase 
{
	private CampaignUIController m_CampaignUIController;
	private int targetButtonID;
	private Button targetButton;

	public override void InitPhase()
	{
		base.InitPhase();
		switch(targetButtonID)
		{
		case 1:
			targetButton = m_CampaignUIController.SkillButtons [0].Button;
			break;
		case 2:
			targetButton = m_CampaignUIController.SkillButtons [1].Button;
			break;
		case 3:
			targetButton = m_CampaignUIController.SkillButtons [2].Button;
			break;
		case 4:
			targetButton = m_CampaignUIController.SkillButtons [3].Button;
			break;
		}

		targetButton.onClick.AddListener (OnTargetClick);

		BELRENEXSingletonBase<CircleMaskHandler>.Instance.ShowMask (targetButton.gameObject, new Vector2 (1, 1));
	}

	private void OnTargetClick()
	{
		// Removing the listener first stops a later click on the same button from ending the phase
		// again.
		targetButton.onClick.RemoveListener (OnTargetClick);
		DeInitPhase ();
		BELRENEXSingletonBase<CircleMaskHandler>.Instance.HideMask ();
	}

}
