/// <summary>
/// Indices of the squire's skill buttons in CampaignUIController.SkillButtons; cheer is the fourth.
/// </summary>
public enum ActionEnum
{
    ACTION_BUTTON_WHIP,
    ACTION_BUTTON_SHOUT,
    ACTION_BUTTON_RESCUE,
    ACTION_BUTTON_CHEER
}
