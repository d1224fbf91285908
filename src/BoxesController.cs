using UnityEngine;

/// <summary>
/// Holds the level prefabs: the index is the level number, the GameObject name is the level's name.
/// </summary>
public class BoxesController : Singleton<BoxesController>
{
    public Box[] boxes;
}
