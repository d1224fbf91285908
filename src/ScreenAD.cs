/*
 * Shows the picture nearest to the current X,Y by Manhattan distance, fading it in within 2 units
 * and hiding all the others. A noise image and a noise sound grow stronger as X,Y gets closer to
 * any picture.
 */
using UnityEngine;
using System.Linq;

[System.Serializable]
public class PictureInfo{
	public int x,y;
	public SpriteRenderer spriteRenderer;
}

public class ScreenAD : ReceiverElement
{
	public PictureInfo[] infos;
	public SpriteRenderer noiseRenderer;
	private SoundObject noiseSound;

	void Start ()
	{
		SetX (0);
		SetY (0);
		foreach (var item in infos) {
			item.spriteRenderer.color = item.spriteRenderer.color.SetA(0);
		}
	}

	protected override void StateUpdated ()
	{
		float min = 999;
		PictureInfo nearestPicture = null;
		foreach (var item in infos) {
			item.spriteRenderer.color = item.spriteRenderer.color.SetA(0);
			float distance = Mathf.Abs(item.x - X) + Mathf.Abs(item.y - Y);
			if(distance < min){
				min = distance;
				nearestPicture = item;
			}
			
		}
		if(min > 4){
			noiseRenderer.color = noiseRenderer.color.SetA(0);
		}else{
			// Noise alpha is 1 at distance 0 and 0.5 at distance 3, and it is switched off beyond
			// 4.
			noiseRenderer.color = noiseRenderer.color.SetA(Mathf.Lerp(1,0,min/6));
		}

		if(min > 2){
			nearestPicture.spriteRenderer.color = nearestPicture.spriteRenderer.color.SetA(0);
		}else{
			// At distance 1 the picture's alpha is 0.5.
			nearestPicture.spriteRenderer.color = nearestPicture.spriteRenderer.color.SetA(Mathf.Lerp(1,0,min/2));
		}
		// A noise sound starts when none exists or its object has gone inactive; its volume is 0.5
		// at distance 0 and falls to 0 at distance 6 or more.
		if(noiseSound == null || !noiseSound.gameObject.activeInHierarchy){
			noiseSound = SoundsController.Play("noise",transform);
			noiseSound.ChangeVolume(0);
		}
		noiseSound.ChangeVolume( (1-Mathf.Min(6,min)/6)/2 );
	}
}
