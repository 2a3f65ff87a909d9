/*
 * Serializable settings for one campaign action: display texts, an action code string, cooldown
 * counters, selection-weight values and a charge increase. Every value is a plain field behind a
 * pass-through property with no checks.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class CampaignActionData
{
	[SerializeField]
	private string _Name = "";

	[SerializeField]
	private string _Description = "Sample skil description";

	[SerializeField]
	private string _ActionString = "$u is doing something to $t";

	[SerializeField]
	private string _ActionCode = "Damage(Atk)";

	[SerializeField]
	private int _Cooldown;

	[SerializeField]
	private int _CurrentCooldown;

	/// <summary>
	/// The selection weight and its reset value both start at 100, while WeightIncrease and
	/// ChargeIncrease start at 0.
	/// </summary>
	[SerializeField]
	private int _CurrentSelectionWeight = 100;

	[SerializeField]
	private int _WeightIncrease;

	[SerializeField]
	private int _ResetSelectionWeight = 100;

	[SerializeField]
	private int _ChargeIncrease;

	public string Name
	{
		get
		{
			return _Name;
		}
		set
		{
			_Name = value;
		}
	}

	public string Description
	{
		get
		{
			return _Description;
		}
		set
		{
			_Description = value;
		}
	}

	public string ActionString
	{
		get
		{
			return _ActionString;
		}
		set
		{
			_ActionString = value;
		}
	}

	public string ActionCode
	{
		get
		{
			return _ActionCode;
		}
		set
		{
			_ActionCode = value;
		}
	}

	/// <summary>
	/// Cooldown has no setter, so it changes only through serialized data; CurrentCooldown is
	/// freely writable.
	/// </summary>
	public int Cooldown => _Cooldown;

	public int CurrentCooldown
	{
		get
		{
			return _CurrentCooldown;
		}
		set
		{
			_CurrentCooldown = value;
		}
	}

	public int CurrentSelectionWeight
	{
		get
		{
			return _CurrentSelectionWeight;
		}
		set
		{
			_CurrentSelectionWeight = value;
		}
	}

	public int WeightIncrease
	{
		get
		{
			return _WeightIncrease;
		}
		set
		{
			_WeightIncrease = value;
		}
	}

	public int ResetSelectionWeight
	{
		get
		{
			return _ResetSelectionWeight;
		}
		set
		{
			_ResetSelectionWeight = value;
		}
	}

	public int ChargeIncrease
	{
		get
		{
			return _ChargeIncrease;
		}
		set
		{
			_ChargeIncrease = value;
		}
	}
}
