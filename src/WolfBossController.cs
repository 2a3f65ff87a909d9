/*
 * Boss enemy controller that keeps the base OnEnable behaviour and computes no stats.
 */
using UnityEngine;

public class WolfBossController : CampaignEnemyCharacterController
{

    protected override void OnEnable()
    {
        base.OnEnable();
    }

    public override void ComputeStats(int enemyLevel)
    {

    }
}
