/*
 * Shows X as one or two Numeral digits, starting from defaultValue. With two digits, 37 puts 7 in
 * first and 3 in second.
 */
using UnityEngine;

public class ScreenNumeral : ReceiverElement
{
    public Numeral first;
    public Numeral second;

    public int defaultValue;

    private void Start()
    {
        SetX(defaultValue);
    }

    protected override void StateUpdated()
    {
        base.StateUpdated();

        if (first == null)
        {
            return;
        }
        if (second == null)
        {
            first.SetValue(X);
        }
        else
        {
            // Numeral clamps to 0–9, so a value of 137 shows 9 in the tens digit.
            first.SetValue(X % 10);
            second.SetValue(X / 10);
        }
    }

    public void SetVisible(bool state)
    {
        if (first != null)
        {
            first.gameObject.SetActive(state);
        }
        if (second != null)
        {
            second.gameObject.SetActive(state);
        }
    }
}
