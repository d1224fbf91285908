/*
 * Reports the box as solved exactly when its assigned mini-game says it is complete.
 */
using UnityEngine;

public class BoxMiniGame : Box
{
    public MiniGameController miniGame;

    protected override bool IsSolved()
    {
        return miniGame.IsComplete;
    }
}
