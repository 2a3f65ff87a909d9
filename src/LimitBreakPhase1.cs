/*
 * Opens the first limit-break tutorial as a narrated scene. InitPhaseVariables builds six lines of
 * dialogue between the two speakers and chains to the button phase held in
 * LimitBreakTutorial.phase1_2. InitPhase locks keyboard navigation, hides the report and disables
 * the controls while it plays. DeInitPhase unlocks them before handing back to the base.
 */
using System.Collections.Generic;
using UnityEngine;
using ObriTro;

public class LimitBreakPhase1 : CampaignNarratePhase
{
	public override void InitPhaseVariables()
	{
		base.InitPhaseVariables();
		// Reusing and clearing the list keeps repeated initialisations from piling up duplicate
		// lines.
		if (narrateDialogue != null)
		{
			narrateDialogue.Clear();
		}
		else
		{
			narrateDialogue = new List<CampaignSayParams>();
		}
		// Non-default languages fetch each line from the localization service, and the default
		// language uses built-in text; each entry keeps the same key in either branch.
		if (!BELRENEXSingletonBase<SqlText>.Instance.isGameDefaultLanguage)
		{
			narrateDialogue.Add(new CampaignSayParams("Squire", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_SQUIRE_001"), "DYNAMICLINESULTIMATE_SQUIRE_001"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_HUGH_001"), "DYNAMICLINESULTIMATE_HUGH_001"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_HUGH_002"), "DYNAMICLINESULTIMATE_HUGH_002"));
			narrateDialogue.Add(new CampaignSayParams("Squire", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_SQUIRE_002"), "DYNAMICLINESULTIMATE_SQUIRE_002"));
			narrateDialogue.Add(new CampaignSayParams("Squire", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_SQUIRE_003"), "DYNAMICLINESULTIMATE_SQUIRE_003"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", BELRENEXSingletonBase<LocalizationService>.Instance.GetLocalizedVNText("DYNAMICLINESULTIMATE_HUGH_003"), "DYNAMICLINESULTIMATE_HUGH_003"));
		}
		else
		{
			narrateDialogue.Add(new CampaignSayParams("Squire", "Hyaargh! Hugh, I can feel something… I'm feelin' it!", "DYNAMICLINESULTIMATE_SQUIRE_001"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", "This power… Kiddo, I can feel your aura!", "DYNAMICLINESULTIMATE_HUGH_001"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", "They say that only the most special squires have such power!", "DYNAMICLINESULTIMATE_HUGH_002"));
			narrateDialogue.Add(new CampaignSayParams("Squire", "I can feel it, Hugh… It's time to break my limit…", "DYNAMICLINESULTIMATE_SQUIRE_002"));
			narrateDialogue.Add(new CampaignSayParams("Squire", "It's time to unleash my ultimate technique!", "DYNAMICLINESULTIMATE_SQUIRE_003"));
			narrateDialogue.Add(new CampaignSayParams("Hugh", "Do it! I believe in you!", "DYNAMICLINESULTIMATE_HUGH_003"));
		}
		// The next phase is a static shared instance, so state set on it persists between runs of
		// the tutorial.
		nextPhase = LimitBreakTutorial.phase1_2;
	}

	public override void InitPhase()
	{
		Debug.Log("tut2");
		// Variables are set first so the dialogue and next phase are already filled when the base
		// InitPhase runs.
		InitPhaseVariables();
		base.InitPhase();
		BELRENEXSingletonBase<InputService>.Instance.isKBNavActive = false;
		CampaignController.Instance.CampaignUIController.HideReport();
		CampaignController.Instance.SetControlsActive(active: false);
	}

	public override void DeInitPhase()
	{
		BELRENEXSingletonBase<InputService>.Instance.isKBNavActive = true;
		CampaignController.Instance.CampaignUIController.ShowReport("");
		CampaignController.Instance.SetControlsActive(active: true);
		base.DeInitPhase();
	}
}
