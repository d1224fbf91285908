/*
 * Counts X pulses on the lamps, and when a Y arrives it hands the count to the box and clears it.
 * If more than one second passes after the last pulse, the count drops to zero.
 */
using UnityEngine;

public class ReceiverAG : ReceiverElement
{
	public LampSimple[] lamps;
	public BoxAG box;
	private int currentState;
	private float lastClictTime;

	public override void SetX (int x)
	{
		base.SetX (x);
		currentState++;
		lastClictTime = Time.time;
		UpdateLamps ();
	}

	public override void SetY(int y){
		base.SetY (y);
		box.SetValue (currentState);
		currentState = 0;
		UpdateLamps ();
	}

	void Update(){
		if(Time.time - lastClictTime > 1 && currentState > 0){
			currentState = 0;
			UpdateLamps();	
		}
	}

	void UpdateLamps ()
	{
		for (int i = 0; i < lamps.Length; i++) {
			lamps[i].SetPower(i < currentState ? 1 : 0);
		}
	}
}
