/*
 * Enemy controller that defers enabling to its base; ComputeStats does nothing.
 */
using UnityEngine;

public class CampaignWolfEnemyController : CampaignEnemyCharacterController
{
	protected override void OnEnable()
	{
		base.OnEnable();
	}

	public override void ComputeStats(int enemyLevel)
	{
	}
}
