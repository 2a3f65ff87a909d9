/*
 * Button step that highlights skill button 2 and links to phase31. Buttons 0, 1 and 3 are
 * disabled, the input manager is rebuilt over button 2 alone with a nav profile whose four entries
 * all refer to it, and action 2 is pre-selected. On exit, the saved nav profile is restored before
 * base teardown, and buttons 0, 1 and 3 are all enabled again. This also re-enables button 0,
 * which the loot step had left disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using TMPro;
using UnityEngine.UI;

namespace CampaignTutorial
{
public class TutorialHealButton : CampaignButtonPhase
{
    public override void InitPhaseVariables()
    {
        base.InitPhaseVariables();
        SetTargetButton(CampaignController.Instance.CampaignUIController.SkillButtons[2].Button);
        this.maskScale = new Vector2(0.17f, 0.075f);
        SetActionIndex(3);

        nextPhase = CampaignTutorialPhases.phase31;
    }

    public override void InitPhase()
    {
        base.InitPhase();

        // The old navigation set is removed first, so the rebuilt set holds only the heal button.
        CampaignController.Instance.inputManager.DeInit(true);

        CampaignUIController controller = CampaignController.Instance.CampaignUIController;
        controller.SkillButtons[0].IsInteractable = false;
        controller.SkillButtons[1].IsInteractable = false;
        controller.SkillButtons[3].IsInteractable = false;

        //enable the player action
        List<GameObject> buttons = new List<GameObject>();
        buttons.Add(controller.SkillButtons[2].Button.gameObject);

        // Every entry refers to the heal button, so whichever one the input manager uses,
        // navigation begins on it.
        NavStartProfile profile = new NavStartProfile(controller.SkillButtons[2].Button, controller.SkillButtons[2].Button, controller.SkillButtons[2].Button, controller.SkillButtons[2].Button);

        // The existing profile is kept in prevNavStart so that DeInitPhase can swap it back.
        prevNavStart = CampaignController.Instance.inputManager.navProfile;
        CampaignController.Instance.inputManager.navProfile = profile;
        CampaignController.Instance.inputManager.Init(buttons, true);
        
        // Pre-selects action 2 to match the single reachable button.
        CampaignController.Instance.SelectedActionIndex = 2;
        CampaignController.Instance.SetControlsActive(true);
    }

    /// <summary>
    /// Profile that was in force before this phase; it is restored first thing in DeInitPhase.
    /// </summary>
    private NavStartProfile prevNavStart = new NavStartProfile();
    public override void DeInitPhase()
    {
        CampaignController.Instance.inputManager.navProfile = prevNavStart;
        base.DeInitPhase();
        CampaignController.Instance.CampaignUIController.SkillButtons[0].IsInteractable = true;
        CampaignController.Instance.CampaignUIController.SkillButtons[1].IsInteractable = true;
        CampaignController.Instance.CampaignUIController.SkillButtons[3].IsInteractable = true;
    }
}
}
