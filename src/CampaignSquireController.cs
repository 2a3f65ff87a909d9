/*
 * Extends the base enable step by asking the player data container for strength, intelligence and
 * charisma after the base setup runs.
 */
using UnityEngine;

public class CampaignSquireController : CampaignCharacterController
{
	protected override void OnEnable()
	{
		base.OnEnable();

		var dc = DataContainerBase<PlayerDataContainer>.Instance;
		//CampaignObjects placeholder values
		dc.GetCalculatedStat(CharacterStat.Strength);
		dc.GetCalculatedStat(CharacterStat.Strength);
		dc.GetCalculatedStat(CharacterStat.Intelligence);
		dc.GetCalculatedStat(CharacterStat.Charisma);
	}
}
