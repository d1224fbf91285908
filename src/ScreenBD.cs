/*
 * Shows the sum of its listed screens' X values whenever Sum is called.
 */
using UnityEngine;

public class ScreenBD : ScreenNumeral {
	public ScreenNumeral[]  screens;

	public void Sum(){
		int sum = 0;
		foreach (var item in screens) {
			sum += item.X;
		}
		SetX (sum);
	}
}
