/*
 * Base for clickable elements. A mouse press during play records the element in a slot shared by
 * all, then calls OnPress; Update calls OnRelease once the left button is up. DefaultReceive sends
 * one value as power, X and Y to three receiver lists, skipping null entries.
 */
using UnityEngine;

public class InteractiveElement : MonoBehaviour
{
	/// <summary>
	/// Scales mouse movement in subclasses that drag.
	/// </summary>
	protected const float sensetive = 0.3f;
	/// <summary>
	/// Only one element is held at a time.
	/// </summary>
	public static InteractiveElement pressedElement;
	public ReceiverElement[] voltageReceive;
    public ReceiverElement[] xValueReceive;
    public ReceiverElement[] yValueReceive;
	public int State { get; private set; }
    public bool isInteractive = true;
	public bool isHideCursor = true;
	public bool isHightlightCursor = true;
    public int value = 1;

	public virtual void OnPress ()
	{

	}

	public virtual void OnRelease(){
		
	}

	public virtual void Update(){
		// Subclasses that override Update must call base.Update, or release never fires.
		if(pressedElement == this && !Input.GetMouseButton(0)){
			pressedElement = null;
			OnRelease();
		}
	}

	public virtual void SetState (int state)
	{
		State = state;
	}

	protected void DefaultReceive (int val = 0)
	{
        for (int i = 0; i < voltageReceive.Length; i++)
        {
            if (voltageReceive[i] == null)
            {
                continue;
            }
            voltageReceive[i].SetPower(val);
        }
        for (int i = 0; i < xValueReceive.Length; i++)
        {
            if (xValueReceive[i] == null)
            {
                continue;
            }
            xValueReceive[i].SetX(val);
        }
        for (int i = 0; i < yValueReceive.Length; i++)
        {
            if (yValueReceive[i] == null)
            {
                continue;
            }
            yValueReceive[i].SetY(val);
        }
	}

	void OnMouseDown ()
	{
		if (Singleton<GameController>.Instance.GameState != GameStates.Game) {
			return;
		}
		if (!isInteractive) {
			return;
		}
		pressedElement = this;
		OnPress ();
	}
}
