/*
 * A numeral screen that hides both digit objects and plays a sound whenever an update leaves X
 * equal to targetValue.
 */
using UnityEngine;

public class ScreenNumeralAL : ScreenNumeral {
    public int targetValue = -1;
    protected override void StateUpdated()
    {
        base.StateUpdated();
        first.gameObject.SetActive(X != targetValue);
        second.gameObject.SetActive(X != targetValue);
        if (X == targetValue)
        {
            SoundsController.Play("mini_game");
        }
    }
}
