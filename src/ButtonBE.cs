/*
 * Presses light as many lamps as a counter shared by all instances; normal presses stop forwarding
 * after four, and a reset button forwards its value and zeroes the count.
 */
using UnityEngine;

public class ButtonBE : ButtonPress
{
    public LampSimple[] lamps;
    public bool isReset;
    private static int counts = 0;
    
	public override void OnPress ()
	{
		SetState(1);
        SoundsController.Play("3dButton1");
        if (!isReset && counts >= 4)
        {
            return;
        }
        DefaultReceive(value);
        if (isReset)
        {
            counts = 0;
        }
        else
        {
            counts++;
        }
        for (int i = 0; i < lamps.Length; i++)
        {
            lamps[i].SetPower(i < counts ? 1 : 0);
        }
	}
}
