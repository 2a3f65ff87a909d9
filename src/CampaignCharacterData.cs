/*
 * Holds a combatant's serializable stats, charge meter, gold and active status effects. HP and
 * charge are kept within bounds by their setters and helpers. Most other stats are read-only
 * outside construction. Each instance owns its own status-effect collection.
 */
using System;
using UnityEngine;

[Serializable]
public class CampaignCharacterData
{
	[SerializeField]
	protected int _MobID;

	[SerializeField]
	protected string _Name;

	[SerializeField]
	protected string _AltName;

	[SerializeField]
	protected int _HP = 100;

	[SerializeField]
	protected int _MaxHP = 100;

	[SerializeField]
	protected int _Atk = 15;

	[SerializeField]
	protected int _Defense;

	[SerializeField]
	protected float _Spd = 10f;

	[SerializeField]
	protected int _Str;

	[SerializeField]
	protected int _Int;

	[SerializeField]
	protected int _Cha;

	[SerializeField]
	protected int _BaseHP;

	[SerializeField]
	private int _Charge;

	[SerializeField]
	private int _MaxCharge = 100;

	[SerializeField]
	private int _Gold;

	/// <summary>
	/// This field is not marked for serialization, so Unity does not save it with the other fields.
	/// </summary>
	private CharacterActiveStatusEffects m_CharacterActiveStatusEffects = new CharacterActiveStatusEffects();

	public int MobID
	{
		get
		{
			return _MobID;
		}
		set
		{
			_MobID = value;
		}
	}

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

	public string AltName
	{
		get
		{
			if (!string.IsNullOrEmpty(_AltName))
			{
				return _AltName;
			}
			return _Name;
		}
		set
		{
			_AltName = value;
		}
	}

	public int HP
	{
		get
		{
			return _HP;
		}
		set
		{
			// HP is clamped to 0..MaxHP when it is set; lowering MaxHP later does not reduce HP.
			_HP = Mathf.Clamp(value, 0, MaxHP);
		}
	}

	public int MaxHP
	{
		get
		{
			return _MaxHP;
		}
		set
		{
			_MaxHP = value;
		}
	}

	public int Atk
	{
		get
		{
			return _Atk;
		}
		set
		{
			_Atk = value;
		}
	}

	/// <summary>
	/// A MaxHP of 0 makes this divide by zero, giving NaN or infinity.
	/// </summary>
	public float HP_Percentage => (float)HP / (float)MaxHP;

	public int Defense => _Defense;

	public bool IsDead => HP <= 0;

	public int Charge => _Charge;

	public int MaxCharge => _MaxCharge;

	public float Spd => _Spd;

	public int Str => _Str;

	public int Int => _Int;

	public int Cha => _Cha;

	public bool IsAlive => HP > 0;

	public int Gold => _Gold;

	/// <summary>
	/// The result is capped to 0..MaxCharge: charge 90 plus 30 with a max of 100 ends at 100, and a
	/// negative amount can drain it down to 0.
	/// </summary>
	public void AddCharge(int charge)
	{
		_Charge += charge;
		if (_Charge > _MaxCharge)
		{
			_Charge = _MaxCharge;
			return;
		}
		if (_Charge < 0)
		{
			_Charge = 0;
		}
	}

	public void SetCharge(int charge)
	{
		_Charge = charge;
		if (_Charge > _MaxCharge)
		{
			_Charge = _MaxCharge;
			return;
		}
		if (_Charge < 0)
		{
			_Charge = 0;
		}
	}

	/// <summary>
	/// Floors HP at 0 but returns the requested amount, not what was removed: HP 10 hit for 25 ends
	/// at 0 and returns 25.
	/// </summary>
	public int Damage(int damage)
	{
		_HP -= damage;
		if (_HP < 0)
		{
			_HP = 0;
		}
		return damage;
	}

	/// <summary>
	/// Starts at full health by setting both MaxHP and HP to baseHP.
	/// </summary>
	public CampaignCharacterData(string name, string altName, int attack, int baseHP, int strength, int intelligence, int charisma, int speed, int gold)
	{
		_Name = name;
		_AltName = altName;
		_Atk = attack;
		_BaseHP = baseHP;
		_Str = strength;
		_Int = intelligence;
		_Cha = charisma;
		_Spd = speed;
		_MaxHP = baseHP;
		_HP = baseHP;
		_Gold = gold;
	}

	public CampaignCharacterData(string defaultName, string name, int hp, int max_hp, int atk, float spd)
	{
		_Name = name;
		_HP = hp;
		_MaxHP = max_hp;
		_Atk = atk;
		_Spd = spd;
	}

	/// <summary>
	/// Stores hp and max_hp without clamping; fields not passed keep their initial values, such as
	/// MaxCharge 100 and Defense 0.
	/// </summary>
	public CampaignCharacterData(string name, int hp, int max_hp, int atk, float spd)
	{
		_Name = name;
		_HP = hp;
		_MaxHP = max_hp;
		_Atk = atk;
		_Spd = spd;
	}

	public string GetHPStatus()
	{
		return HP + "/" + MaxHP;
	}

	public CharacterActiveStatusEffects CharacterActiveStatusEffects => m_CharacterActiveStatusEffects;
}
