/*
 * Serializable angle partitions for a quick-time event, each with its own multiplier and colour,
 * plus the event's duration.
 */
using UnityEngine;

[System.Serializable]
public class QTEPartition
{
    public float MinPoint;
    public float MaxPoint = 15;
    public float Multiplier = 1;
    public Color PartitionColor = Color.green;

    /// <summary>
    /// MinPoint is inclusive and MaxPoint is exclusive, so neighbouring partitions that share an
    /// edge never both match.
    /// </summary>
    public bool IsInPartition(float angle)
    {
        return MinPoint <= angle && MaxPoint > angle;
    }
}

public class ActionQTEData : ScriptableObject
{
    public QTEPartition[] QTEPartitions;
    public float QTETime;
}
