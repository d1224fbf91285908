/*
 * Returns a new 2D array of the requested size holding the overlapping top-left block of the
 * original; every other cell, and every cell when the input is null, keeps its default value.
 */
using System;

public class Helpers
{
    private T[,] ResizeArray<T>(T[,] original, int rows, int cols)
    {
        var newArray = new T[rows, cols];
        if (original == null)
        {
            return newArray;
        }
        var minRows = Math.Min(rows, original.GetLength(0));
        var minCols = Math.Min(cols, original.GetLength(1));
        for (int i = 0; i < minRows; i++)
            for (int j = 0; j < minCols; j++)
                newArray[i, j] = original[i, j];
        return newArray;
    }
}
