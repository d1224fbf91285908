/*
 * Base class for elements that receive a voltage and X, Y and Z values. Each is set through a
 * virtual setter that then calls StateUpdated, so subclasses can refresh what they show.
 */
using UnityEngine;

public class ReceiverElement : MonoBehaviour
{
    public int Voltage { get; protected set; }
    public int X { get; protected set; }
    public int Y { get; protected set; }
    public int Z { get; protected set; }

    protected virtual void StateUpdated()
    {
            
    }

    public virtual void SetPower(int voltage)
    {
        // A voltage of -1 acts as a toggle: 0 becomes 1, and any nonzero value becomes 0.
        if (voltage == -1)
        {
            Voltage = Voltage == 0 ? 1 : 0;
        }
        else
        {
            Voltage = voltage;
        }

        StateUpdated();
    }

    public virtual void SetX(int x)
    {
        X = x;
        StateUpdated();
    }

    public virtual void SetY(int y)
    {
        Y = y;
        StateUpdated();
    }

    public virtual void SetZ(int z)
    {
        Z = z;
        StateUpdated();
    }
}
