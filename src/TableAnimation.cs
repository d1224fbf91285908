using UnityEngine;
using System;

/// <summary>
/// The table's level change: the game waits in Loading, and part-way through, after
/// rebuildDelay seconds, onRebuildLevel builds the new level.
/// </summary>
public class TableAnimation : MonoBehaviour
{
    public Action onRebuildLevel;
    public float rebuildDelay = 1f;

    public void StartAnimation()
    {
        Singleton<GameController>.Instance.GameState = GameStates.Loading;
        CancelInvoke();
        Invoke("RebuildLevel", rebuildDelay);
    }

    void RebuildLevel()
    {
        if (onRebuildLevel != null)
        {
            onRebuildLevel();
        }
    }
}
