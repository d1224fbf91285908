using UnityEngine;

public class BoxPlates : Box
{
    public PlatesController plates;
    /// <summary>
    /// The inner grid the plates must show, without the outer ring that GetStates drops.
    /// </summary>
    public Map targetMap;
    private bool isSolved;

    void Start()
    {
        plates.onPlateMoved += OnPlateMoved;
    }

    void OnPlateMoved(PlatesController controller)
    {
        var states = controller.GetStates();
        isSolved = true;
        for (int x = 0; x < states.GetLength(0); x++)
        {
            for (int y = 0; y < states.GetLength(1); y++)
            {
                if (states[x, y] != targetMap.Get(x, y))
                {
                    isSolved = false;
                }
            }
        }
    }

    protected override bool IsSolved()
    {
        return isSolved;
    }
}
