/*
 * Serializable campaign options; the Range attribute limits HealAmount only in the inspector, and
 * Init does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class CampaignSettingData
{
	public bool OnlyTargetKnight = true;

	public bool UseQTE2 = true;

	public bool HealAfterWave;

	[Range(0f, 100f)]
	public float HealAmount;

	public void Init()
	{
	}
}
