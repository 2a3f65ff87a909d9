/*
 * Defines a gold-pot pair, a wave-start event that carries a list of campaign characters, and an
 * enemy controller that exposes its serialized enemy type and boss flag and derives a gold reward
 * from max HP.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldPot
{
    public int gold;
    
    public GoldPotAnimationController goldPotAnimationController;
}

public class WaveStartEvent : UnityEngine.Events.UnityEvent<List<CampaignCharacterController>> { }

public class CampaignEnemyCharacterController : CampaignCharacterController
{
    [SerializeField]
	private EnemyType m_EnemyType;
	
	[SerializeField]
	private bool m_IsBoss;

	public AnimationCurve difficultyCurve = AnimationCurve.Linear(0, 0, 1, 1);

	protected override void OnEnable()
	{
        base.OnEnable();
    }

    protected override void OnDisable()
	{
        base.OnDisable();
    }

    public EnemyType EnemyType => m_EnemyType;
	public bool IsBoss => m_IsBoss;
	/// <summary>
	/// Gold is a quarter of max HP, truncated toward zero, so 90 HP gives 22 gold.
	/// </summary>
	public int Gold => (int)(CharacterData.MaxHP * .25f);

	public virtual void ComputeStats(int currentWave) {}
}
