/*
 * Pressing sets every listed lamp back to its defaultPower.
 */
using UnityEngine;

public class ResetButtonAM : ButtonPress
{
	public LampSimple[] lamps;

	public override void OnPress ()
	{
		base.OnPress ();
		for (int i = 0; i < lamps.Length; i++) {
			lamps[i].SetPower(lamps[i].defaultPower);
		}
	}
}
