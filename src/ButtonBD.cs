/*
 * Pressing rotates the numeral screens' values one place toward the start, so values 1,2,3 become
 * 2,3,1, and then every sum screen recomputes its total.
 */
using UnityEngine;

public class ButtonBD : ButtonPress
{
	public ScreenNumeral[] screens;
	public ScreenBD[] screensSum;

	void Start(){
		Calculate ();
	}

	public override void OnPress ()
	{
		base.OnPress ();
		int x = screens [0].X;
		for (int i = 0; i < screens.Length-1; i++) {
			screens[i].SetX(screens[i+1].X);
		}
		screens [screens.Length - 1].SetX (x);
		Calculate ();
	}

	void Calculate ()
	{
		for (int i = 0; i < screensSum.Length; i++) {
			screensSum [i].Sum ();
		}
	}
}
