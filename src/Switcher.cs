/*
 * A two-position switch: pressing it flips State between 0 and 1, shows the matching on or off
 * object, plays a sound and raises onPress.
 */
using UnityEngine;
using System;

public class Switcher : InteractiveElement
{
    public GameObject onObject;
    public GameObject offObject;

    public int defaultState;

    public string soundId;

    public event Action<Switcher> onPress;

    private void Start()
    {
        SetState(defaultState);
    }

    public override void SetState(int state)
    {
        base.SetState(state);
        

        onObject.SetActive(state > 0);
        offObject.SetActive(state == 0);

        // When on, the value field is forwarded, and when off, 0 is forwarded; a value of -1 is
        // forwarded as -1 in both positions.
        if (value == -1)
        {
            DefaultReceive(-1);
        }
        else
        {
            DefaultReceive(state > 0 ? value : 0);  
        }
    }

    public override void OnPress()
    {
        base.OnPress();

        SetState(State == 0 ? 1 : 0);

        SoundsController.Play(string.IsNullOrEmpty(soundId) ? "switch" : soundId);
        if (onPress != null)
        {
            onPress(this);
        }
    }
}
