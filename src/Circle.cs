/*
 * A dial that turns while held: horizontal mouse movement drives a continuous angle that snaps to
 * one of steps positions, and each change plays a sound, rotates the object and sends the step
 * number to the receivers.
 */
using UnityEngine;

public class Circle : InteractiveElement
{
    public int defaultValue;

    private float rotateUnit;
    public int steps = 12;
    private float quasiState;
    
    public string soundId;

    private void Awake()
    {
        // Degrees per step; 12 steps gives 30.
        rotateUnit = 360.0f / steps;
        SetState(defaultValue);
    }

    public override void OnPress()
    {
        base.OnPress();
        // Starts the drag from the current step's angle so the dial doesn't jump when grabbed.
        quasiState = State * rotateUnit;
    }

    public override void Update()
    {
        base.Update();
        if (pressedElement == this)
        {
            quasiState += Time.deltaTime * sensetive * 180.0f * Singleton<InputController>.Instance.MouseDelta.x;
            if (quasiState >= 360.0f)
            {
                quasiState -= 360.0f;
            }
            if (quasiState < 0)
            {
                quasiState += 360.0f;
            }
            // Rounding near 360 can reach steps (355/30 rounds to 12); the dial clamps this to the
            // last step and does not wrap it to 0.
            int newState = Mathf.RoundToInt(quasiState / rotateUnit);
            if (newState >= steps)
            {
                newState = steps - 1;
            }
            if (newState != State)
            {
                SoundsController.Play(string.IsNullOrEmpty(soundId) ? "shift" : soundId);
                SetState(newState);
            }
        }
    }

	public override void SetState(int state)
	{
		// Out-of-range states, including defaultValue in Awake, are clamped to the last step.
		if (state >= steps)
		{
			state = steps - 1;
		}
        base.SetState(state);

		transform.localRotation = Quaternion.Euler(0, state*rotateUnit, 0);
        DefaultReceive(State);
	}
}
