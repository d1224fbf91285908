/*
 * Switches between on and off objects: with targetValue -1 any positive voltage lights the lamp,
 * otherwise only an exact match does.
 */
using UnityEngine;

public class LampSimple : ReceiverElement
{
	public GameObject onObject;
	public GameObject offObject;
	public int defaultPower;
    public int targetValue = -1;

    void Start()
	{
		SetPower (defaultPower);
	}


	protected override void StateUpdated ()
	{
		base.StateUpdated ();
        bool isActive = (targetValue == -1 && Voltage > 0) || (targetValue >= 0 && Voltage == targetValue);
        onObject.SetActive(isActive);
		offObject.SetActive(!isActive);
	}
}
