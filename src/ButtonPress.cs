using UnityEngine;

/// <summary>
/// A button pressed with the mouse: State is 1 while it is held, and each press sends value to the
/// receivers.
/// </summary>
public class ButtonPress : InteractiveElement
{
    /// <summary>
    /// Nothing to set up here; ButtonPressBP starts its running lamp.
    /// </summary>
    protected virtual void Start()
    {
    }

    public override void OnPress()
    {
        base.OnPress();
        SetState(1);
        SoundsController.Play("3dButton1");
        DefaultReceive(value);
    }

    public override void OnRelease()
    {
        base.OnRelease();
        SetState(0);
    }
}
