/*
 * Enemy stats that scale with the wave. ComputeCurrentStats maps the wave onto a difficulty curve,
 * interpolates max HP and attack between the configured bounds, and restores HP to full.
 */
using System;
using UnityEngine;

[Serializable]
public class CampaignEnemyData : CampaignCharacterData
{
	[SerializeField]
	private AnimationCurve _DifficultyCurve;

	/// <summary>
	/// Hides the base Gold with its own field defaulting to 100; code that reads Gold through the
	/// base type sees the base value.
	/// </summary>
	[SerializeField]
	protected int _Gold = 100;

	[SerializeField]
	private int _minWave;

	[SerializeField]
	private int _maxWave;

	[SerializeField]
	private int _minHP;

	[SerializeField]
	private int _maxHP;

	[SerializeField]
	private int _minAtk;

	[SerializeField]
	private int _maxAtk;

	[SerializeField]
	private int _minDef;

	[SerializeField]
	private int _maxDef;

	public AnimationCurve DiffucltyCurve => _DifficultyCurve;

	public int DifficultyValue => MaxHP + Atk + Defense;

	public new int Gold
	{
		get
		{
			return _Gold;
		}
		set
		{
			_Gold = value;
		}
	}

	public CampaignEnemyData(string name, int hp, int max_hp, int atk, int spd, int gold, AnimationCurve difCurve) : base(name, hp, max_hp, atk, spd)
	{
		_Name = name;
		_HP = hp;
		_MaxHP = max_hp;
		_Atk = atk;
		_Spd = spd;
		_Gold = gold;
		_DifficultyCurve = difCurve;
	}

	public void ComputeCurrentStats(int currentWave)
	{
		// Progress is currentWave / maxWave, or 0 when no max wave is set; wave 5 of 10 gives 0.5.
		float time = (_maxWave > 0) ? ((float)currentWave / (float)_maxWave) : 0f;
		float modifier = DiffucltyCurve.Evaluate(time);
		int maxHP = ComputeValueByModifier(_minHP, _maxHP, modifier);
		int atk = ComputeValueByModifier(_minAtk, _maxAtk, modifier);
		ComputeValueByModifier(_minDef, _maxDef, modifier);
		_MaxHP = maxHP;
		_HP = _MaxHP;
		_Atk = atk;
	}

	public int ComputeValueByModifier(int min, int max, float modifier)
	{
		Debug.Log(string.Concat(modifier, " ", max - min, " ", Mathf.Clamp((float)_minWave, 1f, (float)_maxWave)));
		// Linear interpolation truncated toward zero: min 50, max 150 and modifier 0.5 give 100;
		// modifiers outside 0..1 go past the bounds.
		return (int)((float)min + (float)(max - min) * modifier);
	}
}
