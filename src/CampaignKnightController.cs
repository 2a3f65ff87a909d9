/*
 * On enable, rebuilds the knight's character data from the player's calculated stats, keeping the
 * existing name and a fixed armor of 10.
 */
using UnityEngine;
using InControl;

public class CampaignKnightController : CampaignCharacterController
{
    protected override void OnEnable()
    {
        base.OnEnable();

        PlayerDataContainer playerDataContainer = PlayerDataContainer.Instance;
        // With Strength 20 this gives 50 + 40 = 90, used as both current and max HP.
        int maxHP = 50 + (int)(playerDataContainer.GetCalculatedStat(CharacterStat.Strength) * 2);
        int baseArmor = 10;
        // Speed is the sum of the three stats times 0.163, so 10 + 10 + 10 gives 4.89.
        float baseSpeed = (playerDataContainer.GetCalculatedStat(CharacterStat.Strength) +
            playerDataContainer.GetCalculatedStat(CharacterStat.Intelligence) +
                playerDataContainer.GetCalculatedStat(CharacterStat.Charisma)) * .163f;

        _CharacterData = new CampaignCharacterData(CharacterData.Name, maxHP, maxHP, baseArmor, baseSpeed);
    }

    private void OnDisable()
    {
    }
}
