/*
 * Shows the sprite chosen by X while the voltage is positive. Here SetX adds its argument to X as
 * a step, wrapping past the ends when isCycle is set and stopping at the ends otherwise.
 */
using UnityEngine;

public class ScreenPictures : ReceiverElement
{
    public SpriteRenderer spriteRenderer;

    public Sprite[] sprites;

    public int defaultValue;
    public int defaultVoltage = 1;

    public bool isCycle = true;

    private void Start()
    {
        SetPower(defaultVoltage);
        SetX(defaultValue);
    }

    public override void SetX(int x)
    {
        X += x;

        // With 4 sprites and X at 3, SetX(1) gives 0 when cycling and stays at 3 otherwise.
        if (X >= sprites.Length)
        {
            if (isCycle)
            {
                X = 0;
            }
            else
            {
                X = sprites.Length - 1;
            }
        }

        if (X < 0)
        {
            if (isCycle)
            {
                X = sprites.Length - 1;
            }
            else
            {
                X = 0;
            }
        }

        StateUpdated();
    }

    protected override void StateUpdated()
    {
        base.StateUpdated();

        spriteRenderer.gameObject.SetActive(Voltage > 0);
        spriteRenderer.sprite = sprites[X];
    }
}
