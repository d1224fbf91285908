/*
 * Pressing returns every listed switcher to its start state, 1 if pressed at start and 0 if not.
 */
using UnityEngine;

public class ResetButtonBK : ButtonPress
{
	public SwitcherBK[] switchers;

	public override void OnPress ()
	{
		base.OnPress ();
		for (int i = 0; i < switchers.Length; i++) {
			switchers[i].SetState(switchers[i].isPressedOnStart ? 1 : 0);
		}
	}
}
