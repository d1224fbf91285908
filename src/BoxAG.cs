using UnityEngine;

public class BoxAG : Box
{
    public int[] code = new int[0];
    private int step;

    /// <summary>
    /// Takes the tap counts from ReceiverAG in turn; a wrong count starts the code over, and nothing
    /// changes once it is entered.
    /// </summary>
    public void SetValue(int value)
    {
        if (step >= code.Length)
        {
            return;
        }
        step = value == code[step] ? step + 1 : 0;
    }

    protected override bool IsSolved()
    {
        return step >= code.Length;
    }
}
