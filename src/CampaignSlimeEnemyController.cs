/*
 * Enemy controller that passes enable and disable to its base and leaves ComputeStats empty.
 */
using UnityEngine;

public class CampaignSlimeEnemyController : CampaignEnemyCharacterController
{
	protected override void OnEnable()
	{
		base.OnEnable();
	}

	protected override void OnDisable()
	{
		base.OnDisable();
	}

	public override void ComputeStats(int enemyLevel)
	{
	}
}
