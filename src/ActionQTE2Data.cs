/*
 * Serializable tuning data for a quick-time event: a list of indicators, each with its own timing,
 * multiplier, colour and speed, plus a default multiplier, start and end points and an indicator
 * speed.
 */
using UnityEngine;

[System.Serializable]
public class IndicatorData
{
    public float AppearanceTime;
    public float Multiplier = 1;
    public Color qteColor = Color.white;
    public float Speed = 15;
}

public class ActionQTE2Data : ScriptableObject
{
    public float DefaultMultiplier;
    public IndicatorData[] _IndicatorData;
    public float StartingPoint = 0.5f;
    public float EndingPoint = 0.7f;
    public float IndicatorSpeed = 10;
}
