/*
 * Builds the stages of a quick-time event from a level. One stage always uses the full level, and
 * a second stage at half the level is added when the level is above 3. Each stage turns its amount
 * into a target window centred on 0.5 that widens as the amount grows.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActionQTE3Data{

    public float stat;
    public List<QTEStage> m_QTEStages = new List<QTEStage>();

    public ActionQTE3Data(float level)
    {
        stat = level;

        Debug.Log("level " + level);

        QTEStage q1 = new QTEStage(level);
        m_QTEStages.Add(q1);

        // Example: level 6 gives two stages with amounts 6 and 3, while level 3 gives only one
        // stage with amount 3.
        if (level > 3)
        {
            QTEStage q2 = new QTEStage(level / 2);
            m_QTEStages.Add(q2);
        }
    }
}

public class QTEStage
{
    public float amount;
    private float minOffset = 1.0f / 200;
    private float maxOffset = 4.0f / 50;
    private float maxAmount = 10;
    public QTEStage(float proceedArea)
    {
        amount = proceedArea;
    }

    /// <summary>
    /// The half-width grows linearly from minOffset (0.005) to maxOffset (0.08) as amount goes from
    /// 0 to maxAmount (10). Amount 10 gives the window 0.42–0.58, and amount 5 gives a half-width
    /// of 0.005 + 0.075 × 0.5 = 0.0425, so 0.4575–0.5425. Amounts above 10 are not clamped and
    /// widen it further.
    /// </summary>
    public float GetAreaBoundingPoint(bool isMax)
    {
        float point = 1;

        if (isMax)
        {
            point = 0.5f + (minOffset + ((maxOffset - minOffset) * (amount / maxAmount)));
        }
        else
        {
            point = 0.5f - (minOffset + ((maxOffset - minOffset) * (amount / maxAmount)));
        }
        return point;
    }

    /// <summary>
    /// Both ends of the window are inclusive.
    /// </summary>
    public bool IsPointInArea(float point)
    {
        if (point <= GetAreaBoundingPoint(true) && point >= GetAreaBoundingPoint(false))
        {
            return true;
        }
        return false;
    }
}
