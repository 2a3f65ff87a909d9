/*
 * Enemy controller that defers enabling to its base and leaves ComputeStats empty.
 */
using UnityEngine;

public class CampaignBanditEnemyController : CampaignEnemyCharacterController
{
	protected override void OnEnable()
	{
		base.OnEnable();
	}

	public override void ComputeStats(int enemyLevel)
	{
	}
}
