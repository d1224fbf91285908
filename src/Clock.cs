/*
 * Shows the local wall-clock time as four digit sprites in hours and minutes, refreshed every
 * frame, with an optional colon that is visible only on even seconds.
 */
using System;
using UnityEngine;

public class Clock : MonoBehaviour
{
    public SpriteRenderer[] numerics;
    public Sprite[] sprites;
    public SpriteRenderer colonSprite;

    private void Update()
    {
        var now = DateTime.Now;

        // At 14:07 the digits are 1, 4, 0 and 7, and each one indexes sprites by its value.
        int hour_0 = now.Hour/10;
        int hour_1 = now.Hour % 10;
        int minute_0 = now.Minute / 10;
        int minute_1 = now.Minute % 10;

        numerics[0].sprite = sprites[hour_0];
        numerics[1].sprite = sprites[hour_1];
        numerics[2].sprite = sprites[minute_0];
        numerics[3].sprite = sprites[minute_1];

        if (colonSprite != null)
        {
            colonSprite.enabled = (now.Second % 2 == 0);
        }
    }
}
