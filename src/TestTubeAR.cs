/*
 * A test tube whose X is recomputed on every update as the sum of values of the listed switchers
 * with State above 0.
 */
using UnityEngine;

[System.Serializable]
public class DataAR{
    public InteractiveElement switcher;
    public int value;
}

public class TestTubeAR : TestTube
{
    public DataAR[] data;
	protected override void StateUpdated ()
	{
        X = 0;
        foreach (var item in data)
        {
            if (item.switcher.State > 0)
            {
                X += item.value;
            }
        }
        base.StateUpdated();
	}
}
