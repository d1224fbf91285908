/*
 * A 3D slider whose integer state runs from 0 to steps. While it is pressed, mouse movement along
 * one axis adds to a fraction, which is clamped to 0–1 and rounded to the nearest step. Each new
 * step moves the knob along local Z between the two points, plays a sound and passes the state to
 * DefaultReceive.
 */
using UnityEngine;

public class Slider3D : InteractiveElement
{
    public bool isHorizontal = true;

    public Transform minPoint;
    public Transform maxPoint;

    public int steps = 10;
    public int defaultValue;

    public string soundId;

    private void Start()
    {
        SetState(defaultValue);
    }

    private float quasiState;

    public override void OnPress()
    {
        base.OnPress();

        quasiState = (float)State / steps;
    }

    public override void Update()
    {
        base.Update();

        if (pressedElement == this)
        {
            quasiState += Time.deltaTime * sensetive * (isHorizontal ? InputController.Instance.MouseDelta.x : InputController.Instance.MouseDelta.y);
            quasiState = Mathf.Clamp(quasiState, 0f, 1f);

            // With 10 steps, a fraction of 0.46 rounds to state 5.
            var newState = Mathf.RoundToInt(quasiState * steps);
            if (newState != State)
            {
                SetState(newState);
                SoundsController.Play(string.IsNullOrEmpty(soundId) ? "shift" : soundId);
            }
        }
    }

    public override void SetState(int state)
    {
        base.SetState(state);

        var percent = Mathf.InverseLerp(0f, steps, State);
        transform.SetZL(Mathf.Lerp(minPoint.transform.localPosition.z, maxPoint.transform.localPosition.z, percent));
        DefaultReceive(State);
    }
}
