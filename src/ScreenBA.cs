/*
 * Adds each nonnegative X to a running total shown on the screen and lights one lamp per addition;
 * a negative X clears it, and reaching targetValue freezes the screen.
 */
using UnityEngine;

public class ScreenBA : ScreenNumeral {
    public ReceiverElement[] lamps;
	public int currentValue;
	private int steps;
	public int targetValue = 66;
	public override void SetX (int x)
	{
		if (currentValue == targetValue) {
			return;
		}
		if (steps > lamps.Length && x >= 0) {
			return;
		}
		if (x < 0) {
			currentValue = 0;
			steps = 0;
		} else {
			steps ++;
			currentValue += x;
		}
        for (int i = 0; i < lamps.Length; i++)
        {
            lamps[i].SetPower(i < steps ? 1 : 0);
        }
		X = currentValue;
		base.SetX (X);
	}
}
