using UnityEngine;

public class BoxBP : Box
{
    public ButtonPressBP button;

    /// <summary>
    /// Solved when the running lamp is stopped where the conditions want it.
    /// </summary>
    protected override bool IsSolved()
    {
        return button.IsStop && base.IsSolved();
    }
}
