/*
 * A wave driven by Queue.currentGoal. playerGoal exposes the oldest interval still on screen, or 1
 * before any point exists, for scoring, pitch and background color.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class QueueWave : LineWave
{
    public Queue queue;

    //From high to low.
    public float playerGoal {
        get {
            return intervals.Count > 0 ? intervals[
                        intervals.Count - 1
                    ] : 1;
        }
    }

    void Update()
    {
        AddPointToLine(queue.currentGoal);
    }
}
