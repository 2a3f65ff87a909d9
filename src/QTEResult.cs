/*
 * Records a quick-time event outcome in one of two forms: a success count, multiplier and colour,
 * or an angle resolved to the partition that contains it.
 */
using System;
using UnityEngine;

[Serializable]
public class QTEResult
{
	public int successCount;
	public float multiplier;
	public Color color = Color.white;
	public QTEPartition[] QTEPartitions;
	public float CurrentAngle;
	public int PartitionNumber = -1;

	public QTEPartition Partition
	{
		get
		{
			// Returns null when no partition matched, leaving PartitionNumber at -1, or when the
			// index is outside the array.
			if (PartitionNumber <= -1 || PartitionNumber >= QTEPartitions.Length)
			{
				return null;
			}

			return QTEPartitions[PartitionNumber];
		}
	}

	public QTEResult (int success, float mult, Color c)
	{
		successCount = success;
		multiplier = mult;
		color = c;
	}

	public QTEResult(QTEPartition[] partitions, float currentAngle)
	{
		QTEPartitions = partitions;
		CurrentAngle = currentAngle;

		SetPartitionNumber ();
	}

	private void SetPartitionNumber()
	{
		// The first matching partition wins; an angle inside none leaves PartitionNumber at -1.
		for (int i = 0; i < QTEPartitions.Length; i++)
		{
			if (QTEPartitions [i].IsInPartition (CurrentAngle))
			{
				PartitionNumber = i;
				return;
			}
		}
	}
}
