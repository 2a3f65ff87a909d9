/*
 * Holds the player character's three stats and gold, exposing stat levels as floats and averages
 * over them. GetStat maps the stat enum to one of the three stat objects and feeds the experience
 * progress string. SetMCData replaces all three with new stat objects that copy level and max
 * level but start with zero experience.
 */
using UnityEngine;
using System;

//keeps track of mc level effects
[Serializable]
public class MCData : CharacterData
{
    [SerializeField]
    private PlayerStat strengthStat;
    [SerializeField]
    private PlayerStat intelligenceStat;
    [SerializeField]
    private PlayerStat charismaStat;
    [SerializeField]
    private float _Gold;

    //property
    public float Strength
    {
        get
        {
            return strengthStat.Level;
        }
    }

    public float Intelligence
    {
        get
        {
            return intelligenceStat.Level;
        }
    }

    public float Charisma
    {
        get
        {
            return charismaStat.Level;
        }
    }

    public float Gold
    {
        get
        {
            return _Gold;
        }
        set
        {
            // Gold cannot go below zero, and since maxGold is infinite, only the lower bound
            // applies.
            _Gold = Mathf.Clamp(value, 0f, maxGold);
        }
    }

    private float maxGold = float.PositiveInfinity;

    /// <summary>
    /// The cast applies to the sum before dividing, so the division is in integers: levels 5, 6 and
    /// 6 give 17 / 3 = 5.
    /// </summary>
    public int GetAverage() { return (int) (Strength + Intelligence + Charisma) / 3; }

    /// <summary>
    /// Float division here, so levels 5, 6 and 6 give about 5.67.
    /// </summary>
    public float GetAverageFloat() { return (float)(Strength + Intelligence + Charisma) / 3f;}

    public int GetMaxAverage() { return (StrengthStat.MaxLevel + IntelligenceStat.MaxLevel + CharismaStat.MaxLevel) / 3; }

    public PlayerStat StrengthStat
    {
        get
        {
            return strengthStat;
        }
    }

    public PlayerStat IntelligenceStat
    {
        get
        {
            return intelligenceStat;
        }
    }

    public PlayerStat CharismaStat
    {
        get
        {
            return charismaStat;
        }
    }

    public string GetExpProgressString(PlayerStats toGet)
    {
        PlayerStat stat = GetStat(toGet);

        return stat.CurrentExp + "/" + stat.RequiredExp;
    }

    public PlayerStat GetStat(PlayerStats toGet)
    {
        PlayerStat resultStat = null;

        // Any other value returns null.
        switch (toGet)
        {
            case PlayerStats.STRENGTH              :
                resultStat = strengthStat;                    
                break;                                                  
            case PlayerStats.INTELIGENCE:
                resultStat = intelligenceStat;                    
                break;                                                  
            case PlayerStats.CHARISMA:
                resultStat = charismaStat;                        
                break;
        }

        return resultStat;
    }

    public void SetMCData(PlayerStat str, PlayerStat intel, PlayerStat cha, float gold)
    {
        strengthStat = new PlayerStat();
        intelligenceStat = new PlayerStat();
        charismaStat = new PlayerStat();

        // Only level and max level are copied, because SetValue zeroes experience.
        strengthStat.SetValue(str.Level, str.MaxLevel);
        intelligenceStat.SetValue(intel.Level, intel.MaxLevel);
        charismaStat.SetValue(cha.Level, cha.MaxLevel);
        Gold = gold;
    }
}
