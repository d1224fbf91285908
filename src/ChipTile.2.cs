using UnityEngine;

/// <summary>
/// Stored as int; new members go at the end so existing values keep their meaning.
/// </summary>
public enum ChipTileTypes : int
{
    Empty,
    Solid,
    Interactive,
    Solder,
    SolderLocked,
    Battery,
    Lamp,
    Color,
    Border
}

public enum ChipTileRotation : byte
{
    Up,
    Right,
    Down,
    Left
}
