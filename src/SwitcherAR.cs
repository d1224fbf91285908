/*
 * A switcher that adds each entry's value to its test tube's X when it turns on, and subtracts it
 * when it turns off.
 */
using UnityEngine;
[System.Serializable]
public class SwitcherARData{
	public TestTube tube;
	public int value = 1;

}

public class SwitcherAR : Switcher
{
	public SwitcherARData[] data = new SwitcherARData[4];

	public override void SetState (int state)
	{
		// Only crossing between 0 and nonzero counts; 1 to 2 doesn't.
		bool changed = (state == 0) != (State == 0);
		base.SetState (state);
		if (changed) ReceiveData ();
	}

	void ReceiveData ()
	{
		foreach (var item in data) {
			item.tube.SetX(item.tube.X + item.value * (State==0 ? -1 : 1));
		}
	}
}
