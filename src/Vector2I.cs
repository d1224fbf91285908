/// <summary>
/// A pair of grid coordinates, as ChipTile uses for the tile a rotation faces.
/// </summary>
public struct Vector2I
{
    public int x;
    public int y;

    public Vector2I(int x, int y)
    {
        this.x = x;
        this.y = y;
    }
}
