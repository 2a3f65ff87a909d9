/*
 * Serializable group of five float multipliers for experience, relationship, damage and HP, each
 * defaulting to 1.
 */
using UnityEngine;

[System.Serializable]
public class GameMultipliers
{
    public float TrainingExpMultiplier = 1;
    public float RelationshipGainMultiplier = 1;
    public float HughDamageMultiplier = 1;
    public float SquireHPMultiplier = 1;
    public float HughHPMultiplier = 1;
}
