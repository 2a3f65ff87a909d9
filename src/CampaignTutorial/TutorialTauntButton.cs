/*
 * Button step that points the highlight mask at skill button 0 and makes it the only usable
 * control. Skill buttons 1 to 3 are disabled, the input manager is rebuilt over that single button
 * with a nav profile whose four entries all refer to it, and the selected action is set to 0. The
 * nav profile in force before the phase is kept in prevNavStart. On exit it is restored before
 * base teardown, and buttons 1 to 3 are enabled again.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace CampaignTutorial
{
public class TutorialTauntButton : CampaignButtonPhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();
        SetTargetButton(CampaignController.Instance.CampaignUIController.SkillButtons[0].Button);
        // Size of the highlight mask around the target button; the same value is used by the loot
        // and heal steps.
        this.maskScale = new Vector2(0.17f, 0.075f);
        SetActionIndex(2);

        nextPhase = CampaignTutorialPhases.phase13;
    }

    public override void InitPhase()
    {
        base.InitPhase();

        Debug.Log("Testing 1");

        CampaignUIController controller = CampaignController.Instance.CampaignUIController;

        //disable input navigation
        CampaignController.Instance.inputManager.DeInit(true);

        //disable other controls
        controller.SkillButtons[1].IsInteractable = false;
        controller.SkillButtons[2].IsInteractable = false;
        controller.SkillButtons[3].IsInteractable = false;

        //enable the player action
        List<GameObject> buttons = new List<GameObject>();
        buttons.Add(controller.SkillButtons[0].Button.gameObject);

        // Every slot holds the taunt button, so whichever entry the input manager starts from,
        // navigation lands on it.
        NavStartProfile profile = new NavStartProfile(controller.SkillButtons[0].Button, controller.SkillButtons[0].Button, controller.SkillButtons[0].Button, controller.SkillButtons[0].Button);

        // Saved before being overwritten so that DeInitPhase can put the previous profile back.
        prevNavStart = CampaignController.Instance.inputManager.navProfile;
        CampaignController.Instance.inputManager.navProfile = profile;
        CampaignController.Instance.inputManager.Init(buttons, true);

        // Pre-selects the taunt skill so that confirming acts on it without any navigation.
        CampaignController.Instance.SelectedActionIndex = 0;
        CampaignController.Instance.SetControlsActive(true);
    }

    /// <summary>
    /// Holds the profile that was active when the phase started; the default value is only what
    /// gets restored if DeInitPhase runs without InitPhase.
    /// </summary>
    private NavStartProfile prevNavStart = new NavStartProfile();
    public override void DeInitPhase()
    {
        CampaignController.Instance.inputManager.navProfile = prevNavStart;
        base.DeInitPhase();
        CampaignController.Instance.CampaignUIController.SkillButtons[1].IsInteractable = true;
        CampaignController.Instance.CampaignUIController.SkillButtons[2].IsInteractable = true;
        CampaignController.Instance.CampaignUIController.SkillButtons[3].IsInteractable = true;
    }
}
}
