/*
 * Stores a grid of integers as an array of serializable rows: tiles[y] is a row and x indexes
 * within it.
 */
using UnityEngine;

[System.Serializable]
public class MultiDimensionalInt
{
    public int[] intArray;

    public MultiDimensionalInt()
    {
        
    }
}
 
public class Map : MonoBehaviour
{
    /// <summary>
    /// Width is read from the first row only; a missing or empty grid gives 0.
    /// </summary>
    public int SecondDimention
    {
        get
        {
            if (tiles == null || tiles.Length == 0 || tiles[0].intArray.Length == 0)
            {
                return 0;
            }

            return tiles[0].intArray.Length;
        }
    }


    public MultiDimensionalInt[] tiles;

    public int maxValue = 2;

    public int Get(int x, int y)
    {
        return tiles[y].intArray[x];
    }

    public void Set(int x, int y, int value)
    {
        tiles[y].intArray[x] = value;
    }

    /// <summary>
    /// Create(3, 2) makes two rows of three zeros, which matches Get(x, y) reading
    /// tiles[y].intArray[x].
    /// </summary>
    public void Create(int x, int y)
    {
        tiles = new MultiDimensionalInt[y];
        for (int i = 0; i < tiles.Length; i++)
        {
            tiles[i] = new MultiDimensionalInt();
            tiles[i].intArray = new int[x];
        }
    }
}
