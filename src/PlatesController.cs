/*
 * Builds plates from a Map and indexes them by column and row so they can slide into free cells.
 * Reset clears the children, places a base tile under each cell valued below 5, adds a plate for
 * each non-zero cell, and then sets every plate's state in a second pass. OnTryToMove accepts a
 * step only into an in-range, empty cell, updates the index and raises onPlateMoved. GetStates and
 * Get read the plate states back.
 */
using System;
using UnityEngine;

public class PlatesController : MonoBehaviour
{
    public GameObject platePrefab;
    public GameObject plateBase;

    public Map map;

    public event Action<PlatesController> onPlateMoved;

    private Plate[,] plates;

    public float distance = 0.5f;

    private void Start()
    {
        Reset(map);
    }
    
    public void Reset(Map map)
    {
        transform.RemoveAllChild();

        // Indexed [col, row]: the first dimension is the row length and the second is the row
        // count.
        plates = new Plate[map.SecondDimention, map.tiles.Length];

        for (int row = 0; row < map.tiles.Length; row++)
        {
            for (int col = 0; col < map.SecondDimention; col++)
            {
                if (plateBase != null && map.Get(col, row) < 5)
                {
                    var newPlate = Instantiate(plateBase);
                    newPlate.transform.SetParent(transform);
                    newPlate.transform.localRotation = Quaternion.identity;
                    newPlate.transform.localPosition = new Vector3(col * distance, row * distance, 0f);
                    newPlate.transform.localScale = Vector3.one;        
                }

                if (map.Get(col, row) == 0)
                {
                    continue;
                }

                var plate = Instantiate(platePrefab).GetComponent<Plate>();
                plate.transform.SetParent(transform);
                plate.transform.localRotation = Quaternion.identity;
                plate.transform.localPosition = new Vector3(col * distance, row * distance, 0f);
                plate.transform.localScale = Vector3.one;        
                plate.x = col;
                plate.y = row;
                plate.onTryToMove += OnTryToMove;

                plates[col, row] = plate;
            }
        }


        // A second pass gives each plate its map value as its state, along with InMap, which
        // checks only the array bounds.
        for (int row = 0; row < map.tiles.Length; row++)
        {
            for (int col = 0; col < map.SecondDimention; col++)
            {
                if (map.Get(col, row) == 0)
                {
                    continue;
                }
                var plate = plates[col, row];
                plate.SetState(map.Get(col, row), InMap);
            }
        }

    }

    private void OnTryToMove(Plate plate, int x, int y)
    {
        int newX = plate.x + x;
        int newY = plate.y + y;

        // A step is refused if it leaves the grid or the target cell holds a plate; cells valued 0
        // get no plate and so count as free.
        if (!InMap(newX, newY) || plates[newX, newY] != null)
        {
            return;
        }

        // Clearing the old cell before filling the new one keeps each plate in exactly one cell.
        plates[plate.x, plate.y] = null;

        plates[newX, newY] = plate;

        plate.x = newX;
        plate.y = newY;
        plate.Move(newX * distance, newY * distance);


        if (onPlateMoved != null)
        {
            onPlateMoved(this);
        }
    }

    public int[,] GetStates()
    {
        // Drops the outer ring of cells: a 7 by 5 grid gives a 5 by 3 result, with (1,1) mapped to
        // (0,0) and empty cells left at 0. Both dimensions must be at least 2.
        var result = new int[plates.GetLength(0) - 2, plates.GetLength(1) - 2];

        for (int i = 1; i < plates.GetLength(0) - 1; i++)
        {
            for (int j = 1; j < plates.GetLength(1) - 1; j++)
            {
                if (plates[i, j] != null)
                {
                    result[i-1, j-1] = plates[i, j].PlateStatus;
                }
            }
        }

        return result;
    }

    private bool InMap(int x, int y)
    {
        if (x < 0 || y < 0 || x >= plates.GetLength(0) || y >= plates.GetLength(1))
        {
            return false;
        }
        return true;
    }

    public int Get(int x, int y)
    {
        try
        {
            return plates[x, y] == null ? 0 : plates[x, y].PlateStatus;
        }
        catch (Exception)
        {
            Debug.Log(">>>>>" + x + "  " + y);
            throw;
        }
    }
}
