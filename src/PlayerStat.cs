/*
 * Tracks one stat's level and experience toward the next level, using a fixed table of the
 * experience each level needs. AddExp carries surplus experience over several level-ups in one
 * call and stops at the max level, where the required amount reads as zero.
 */
using UnityEngine;
using System;

[Serializable]
public class PlayerStat
{
    public int Level;
    public float CurrentExp;
    public int MaxLevel = 10;
	private int[] requiredXPs = 
	{
		20,
		30,
		40,
		50,
		100,
		150,
		200,
		300,
		360,
		420,
		0
	};

    //properties
    public float RequiredExp
    {
        get
        {
            if (Level >= MaxLevel)
            {
                return 0f;
            }

            return requiredXPs[Level];
        }
    }

    //constructors
    public PlayerStat()
    {

    }

    public PlayerStat(int level, int maxLevel, float currentExp)
    {
        Level = level;
        MaxLevel = maxLevel;
        CurrentExp = currentExp;
    }

    //functions
    public void AddExp(float toAdd)
    {
        CurrentExp += toAdd;

        // For example, adding 45 at level 0 leaves 25 at level 1 (45 ≥ 20), and 25 < 30 stops the
        // loop.
        while (CurrentExp >= RequiredExp && RequiredExp != 0)
        {
            CurrentExp -= RequiredExp;
            Level++;
        }
    }

    public void SetValue(int lvl, int mlvl)
    {
        Level = lvl;
        MaxLevel = mlvl;
        CurrentExp = 0;
    }

    public bool isMaxLevel()
    {
        return (Level == MaxLevel);
    }
}
