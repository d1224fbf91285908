/*
 * Follows the nums sequence through X inputs: a match advances, a wrong input restarts, and
 * progress goes to testTube.
 */
using UnityEngine;

public class ReceiverAQ : ReceiverElement
{ 
	public int[] nums = new int[]{1,2,3,2,3,3,1};
	public ReceiverElement testTube;
	private int step;

	public override void SetX(int x){
		// After the whole sequence is matched, input is ignored.
		if (step >= nums.Length) {
			return;
		}
		if (x == nums[step]) {
			step++;
		} else {
			step = 0;
		}
		testTube.SetX(step);
	}
}
