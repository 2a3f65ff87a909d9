// base interface for all mob behaviors in campaign combat

public interface IMobBehavior
{
    /// <summary>
    /// Receives the campaign character this behaviour acts for; GetAction then returns that
    /// behaviour's CampaignAction.
    /// </summary>
    void Initialize(CampaignCharacterController character);
    CampaignAction GetAction();
    void EndTurnUpdate();
}
