/*
 * Button step that highlights skill button 1 and links to phase18. Buttons 0, 2 and 3 are
 * disabled, the input manager is rebuilt over button 1 alone with every nav profile entry pointing
 * at it, and action 1 is pre-selected. On exit the saved nav profile is restored first, then only
 * buttons 2 and 3 are enabled again. Button 0 therefore stays non-interactable after this step
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CampaignTutorial
{
public class TutorialLootButton : CampaignButtonPhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();
        SetTargetButton(CampaignController.Instance.CampaignUIController.SkillButtons[1].Button);
        this.maskScale = new Vector2(0.17f, 0.075f);
        SetActionIndex(0);

        nextPhase = CampaignTutorialPhases.phase18;
    }

    public override void InitPhase()
    {
        base.InitPhase();

        // Clears the previous navigation set so that only the loot button is reachable once Init
        // runs.
        CampaignController.Instance.inputManager.DeInit(true);

        CampaignUIController controller = CampaignController.Instance.CampaignUIController;
        controller.SkillButtons[0].IsInteractable = false;
        controller.SkillButtons[2].IsInteractable = false;
        controller.SkillButtons[3].IsInteractable = false;

        //enable the player action
        List<GameObject> buttons = new List<GameObject>();
        buttons.Add(controller.SkillButtons[1].Button.gameObject);

        // All four entries point at the loot button, so navigation can only start there.
        NavStartProfile profile = new NavStartProfile(controller.SkillButtons[1].Button, controller.SkillButtons[1].Button, controller.SkillButtons[1].Button, controller.SkillButtons[1].Button);

        // The profile in force is saved before being overwritten, for DeInitPhase to restore.
        prevNavStart = CampaignController.Instance.inputManager.navProfile;
        CampaignController.Instance.inputManager.navProfile = profile;
        CampaignController.Instance.inputManager.Init(buttons, true);
        
        CampaignController.Instance.SelectedActionIndex = 1;
        CampaignController.Instance.SetControlsActive(true);
    }

    /// <summary>
    /// Keeps the profile that was active before InitPhase replaced it.
    /// </summary>
    private NavStartProfile prevNavStart = new NavStartProfile();
    public override void DeInitPhase()
    {
        CampaignController.Instance.inputManager.navProfile = prevNavStart;
        base.DeInitPhase();
        // Button 0 is left disabled on purpose of this sequence; only buttons 2 and 3 are turned
        // back on.
        CampaignController.Instance.CampaignUIController.SkillButtons[2].IsInteractable = true;
        CampaignController.Instance.CampaignUIController.SkillButtons[3].IsInteractable = true;
    }
}
}
