/*
 * Plays the narrated scene of the second limit-break tutorial, started by
 * LimitBreakTutorial.StartTutorial2. It builds six dialogue lines and blocks keyboard navigation,
 * the report and the controls while they play. On exit it records the second tutorial flag and
 * restores all three.
 */
using System.Collections.Generic;
using UnityEngine;
using ObriTro;

public class LimitBreakPhase3 : CampaignNarratePhase
{
	public override void InitPhaseVariables()
	{
		// nextPhase is not assigned in this override, so the value left by the base call stays.
		base.InitPhaseVariables();
		// Clearing the reused list keeps earlier lines from repeating when the phase runs again.
		if (narrateDialogue != null)
		{
			narrateDialogue.Clear();
		}
		else
		{
			narrateDialogue = new List<CampaignSayParams>();
		}
		// Non-default languages pull text from the localization service by key; otherwise built-in
		// lines are used with the same keys.
		if (!BELRENEXSingletonBase<SqlText>.Instance.isGameDefaultLanguage)
		{
			narrateDialogue.Add(new CampaignSayParams("Hugh", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_HUGH_004"), "DYNAMICLINESULTIMATE_HUGH_004"));
			narrateDialogue.Add(new CampaignSayParams("Squire", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_SQUIRE_004"), "DYNAMICLINESULTIMATE_SQUIRE_004"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_HUGH_005"), "DYNAMICLINESULTIMATE_HUGH_005"));
			narrateDialogue.Add(new CampaignSayParams("Squire", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_SQUIRE_005"), "DYNAMICLINESULTIMATE_SQUIRE_005"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_HUGH_006"), "DYNAMICLINESULTIMATE_HUGH_006"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_HUGH_007"), "DYNAMICLINESULTIMATE_HUGH_007"));
		}
		else
		{
			narrateDialogue.Add(new CampaignSayParams("Hugh", "Whoa! Kiddo! That was something!", "DYNAMICLINESULTIMATE_HUGH_004"));
			narrateDialogue.Add(new CampaignSayParams("Squire", "Heh, pretty neat, huh?!", "DYNAMICLINESULTIMATE_SQUIRE_004"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", "You're finally useful now!", "DYNAMICLINESULTIMATE_HUGH_005"));
			narrateDialogue.Add(new CampaignSayParams("Squire", "H-Hey! What does that mean?!", "DYNAMICLINESULTIMATE_SQUIRE_005"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", "It means my greatness is finally rubbing off on you!", "DYNAMICLINESULTIMATE_HUGH_006"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", "Look out world, here we come!", "DYNAMICLINESULTIMATE_HUGH_007"));
		}
	}

	public override void InitPhase()
	{
		InitPhaseVariables();
		base.InitPhase();
		BELRENEXSingletonBase<InputService>.Instance.isKBNavActive = false;
		CampaignController.Instance.CampaignUIController.HideReport();
		CampaignController.Instance.SetControlsActive(active: false);
	}

	public override void DeInitPhase()
	{
		// Unlike the first narration phase, this one runs the base teardown before saving the flag
		// and restoring input.
		base.DeInitPhase();
		DataContainerBase<VNDataManager>.Instance.SetData("campaign_limit_break_tutorial_2", true);
		BELRENEXSingletonBase<InputService>.Instance.isKBNavActive = true;
		CampaignController.Instance.CampaignUIController.ShowReport("");
		CampaignController.Instance.SetControlsActive(active: true);
	}
}
