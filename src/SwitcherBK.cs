/*
 * The start state comes from isPressedOnStart, and each press also flips every neighbour between 0
 * and 1.
 */
using UnityEngine;

public class SwitcherBK : Switcher
{
	public bool isPressedOnStart;
	public SwitcherBK[] neighbors;
	private void Start(){
		if(isPressedOnStart){
			SetState(1);
		}else{
			SetState(0);
		}
	}
	public override void OnPress ()
	{
		base.OnPress ();
		foreach (var item in neighbors) {
			if(item.State == 0){
				item.SetState(1);
			}else{
				item.SetState(0);
			}
		}
	}
}
