/*
 * Second step of the first limit-break tutorial: it highlights the limit-break button and confines
 * input to it. On exit it sets the first tutorial flag, restores the earlier navigation profile
 * and re-enables controls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class LimitBreakPhase2 : CampaignButtonPhase
{
	private NavStartProfile prevNavStart = new NavStartProfile();

	public override void InitPhaseVariables()
	{
		base.InitPhaseVariables();
		SetTargetButton(CampaignController.Instance.CampaignUIController.LimitBreakButton.Button);
		maskScale = new Vector2(0.5f, 0.1f);
	}

	public override void InitPhase()
	{
		InitPhaseVariables();
		base.InitPhase();
		Debug.Log("Testing 1");
		CampaignUIController cacheCampaignUIController = CampaignController.Instance.CampaignUIController;
		CampaignController.Instance.inputManager.DeInit(true);
		// Assumes at least four skill buttons; indices 0 to 3 are made non-interactive.
		cacheCampaignUIController.SkillButtons[0].IsInteractable = false;
		cacheCampaignUIController.SkillButtons[1].IsInteractable = false;
		cacheCampaignUIController.SkillButtons[2].IsInteractable = false;
		cacheCampaignUIController.SkillButtons[3].IsInteractable = false;
		List<GameObject> list = new List<GameObject>();
		SkillButton limitBreakButton = CampaignController.Instance.CampaignUIController.LimitBreakButton;
		list.Add(limitBreakButton.Button.gameObject);
		// Every navigation direction points back at the same button, so focus cannot leave it.
		NavStartProfile navStart = new NavStartProfile(limitBreakButton.Button, limitBreakButton.Button, limitBreakButton.Button, limitBreakButton.Button);
		// Saved so DeInitPhase can put the previous profile back.
		prevNavStart = CampaignController.Instance.inputManager.navProfile;
		CampaignController.Instance.inputManager.navProfile = navStart;
		CampaignController.Instance.inputManager.Init(list, true);
		// Null ends the chain after this phase.
		nextPhase = null;
	}

	public override void DeInitPhase()
	{
		base.DeInitPhase();
		DataContainerBase<VNDataManager>.Instance.SetData("campaign_limit_break_tutorial_1", true);
		CampaignController.Instance.inputManager.DeInit(true);
		CampaignController.Instance.inputManager.navProfile = prevNavStart;
		CampaignController.Instance.SetControlsActive(active: true);
	}
}
