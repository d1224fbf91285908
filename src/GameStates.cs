/*
 * Top-level game states. The UI and cursor code compare against these to decide what to show.
 */
using UnityEngine;

public enum GameStates : int
{
    Game,
    Menu,
    Loading,
    LevelComplete,
    Preview,
    Hint,
    Logo
}
