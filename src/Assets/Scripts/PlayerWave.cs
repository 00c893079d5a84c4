/*
 * Feeds the player's smoothed tap interval into the shared wave each frame.
 */
using UnityEngine;

public class PlayerWave : LineWave
{
    public Tapping inputController;

    void Update()
    {
        AddPointToLine(inputController.currentInterval);
    }
}
