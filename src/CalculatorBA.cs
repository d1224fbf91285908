/*
 * Adds incoming values to a running sum shown on the screen and lights one lamp per accepted
 * value; an input of -1 clears the sum and the lamps.
 */
using UnityEngine;

public class CalculatorBA : ReceiverElement {
    public LampSimple[] lamps;
    public ScreenNumeral screen;
    private int currentNumbers;
    private int currentSum;
    public override void SetX(int x)
    {
        base.SetX(x);
        if (x == -1)
        {
            Reset();
        }
        else if (currentNumbers < lamps.Length)
        {
            currentSum += x;
            currentNumbers++;
            lamps[currentNumbers - 1].SetPower(1);
            screen.SetX(currentSum);
        }
    }

    private void Reset()
    {
        currentSum = 0;
        currentNumbers = 0;
        for (int i = 0; i < lamps.Length; i++)
        {
            lamps[i].SetPower(0);
        }
        screen.SetX(currentSum);
    }
}
