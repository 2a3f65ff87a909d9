/*
 * Limits the player to the cheer skill button while it is masked and highlighted. The other three
 * skill buttons are disabled, and input navigation is rebuilt so that every direction leads back
 * to cheer. Action index 3 is preselected. DeInitPhase restores the navigation profile saved in
 * InitPhase and enables the other buttons again, so the two calls must come as a pair.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CampaignTutorial
{
    public class TutorialCheerButton : CampaignButtonPhase
    {
        /// <summary>
        /// This holds the input manager's navigation profile from before InitPhase so that
        /// DeInitPhase can restore it. The default instance is used only if teardown runs without
        /// InitPhase.
        /// </summary>
        NavStartProfile prevNavStart = new NavStartProfile();

        public override void InitPhaseVariables()
        {
            base.InitPhaseVariables();
            SetTargetButton(CampaignController.Instance.CampaignUIController.SkillButtons[3].Button);
            maskScale = new Vector2(0.17f, 0.075f);
            SetActionIndex(1);
            nextPhase = CampaignTutorialPhases.phase34;
        }

        public override void InitPhase()
        {
            base.InitPhase();
            // The input manager is shut down before its profile is swapped, then started again
            // with a list that holds only the cheer button.
            CampaignController.Instance.inputManager.DeInit(true);

            CampaignUIController campaignUI = CampaignController.Instance.CampaignUIController;
            campaignUI.SkillButtons[(int)ActionEnum.ACTION_BUTTON_SHOUT].IsInteractable = false;
            campaignUI.SkillButtons[(int)ActionEnum.ACTION_BUTTON_WHIP].IsInteractable = false;
            campaignUI.SkillButtons[(int)ActionEnum.ACTION_BUTTON_RESCUE].IsInteractable = false;
            System.Collections.Generic.List<GameObject> buttonList = new System.Collections.Generic.List<GameObject>();
            buttonList.Add(campaignUI.SkillButtons[(int)ActionEnum.ACTION_BUTTON_CHEER].Button.gameObject);
            // All four neighbours are the cheer button itself, so no navigation input can move
            // focus away from it.
            var navProfile = new NavStartProfile(campaignUI.SkillButtons[(int)ActionEnum.ACTION_BUTTON_CHEER].Button, campaignUI.SkillButtons[(int)ActionEnum.ACTION_BUTTON_CHEER].Button, campaignUI.SkillButtons[(int)ActionEnum.ACTION_BUTTON_CHEER].Button, campaignUI.SkillButtons[(int)ActionEnum.ACTION_BUTTON_CHEER].Button);
            // The current profile must be saved before the next line overwrites it, or it could
            // not be restored.
            prevNavStart = CampaignController.Instance.inputManager.navProfile;
            CampaignController.Instance.inputManager.navProfile = navProfile;
            CampaignController.Instance.inputManager.Init(buttonList, true);
            CampaignController.Instance.SelectedActionIndex = 3;
            CampaignController.Instance.SetControlsActive(true);
        }

        public override void DeInitPhase()
        {
            // The saved profile goes back before the base teardown runs, so later phases get the
            // earlier navigation and not the cheer-only one.
            CampaignController.Instance.inputManager.navProfile = prevNavStart;
            base.DeInitPhase();
            CampaignController.Instance.CampaignUIController.SkillButtons[(int)ActionEnum.ACTION_BUTTON_SHOUT].IsInteractable = true;
            CampaignController.Instance.CampaignUIController.SkillButtons[(int)ActionEnum.ACTION_BUTTON_WHIP].IsInteractable = true;
            CampaignController.Instance.CampaignUIController.SkillButtons[(int)ActionEnum.ACTION_BUTTON_RESCUE].IsInteractable = true;
        }
    }
}
