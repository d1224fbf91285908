using UnityEngine;

public class BoxChip : Box
{
    public ChipTilesController chipTiles;

    /// <summary>
    /// Solved when every lamp tile of the board carries its own voltage.
    /// </summary>
    protected override bool IsSolved()
    {
        bool hasLamp = false;
        foreach (var tile in chipTiles.GetComponentsInChildren<ChipTile>())
        {
            if (tile.Type != ChipTileTypes.Lamp)
            {
                continue;
            }
            if (!tile.IsCorrect)
            {
                return false;
            }
            hasLamp = true;
        }
        return hasLamp;
    }
}
