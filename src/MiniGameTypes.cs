/// <summary>
/// Stored as int; new members go at the end so existing values keep their meaning.
/// </summary>
public enum MiniGameTypes : int
{
    Solid,
    Empty,
    Coin,
    Player,
    LeftTopAngle,
    RightTopAngle,
    RightBottomAngle,
    LeftBottomAngle,
    TopBorder,
    RightBorder,
    BottomBorder,
    LeftBorder,
    None
}
