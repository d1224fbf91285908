/*
 * A draggable grid plate. While it is the pressed element, each frame compares the pointer with
 * the drag start point; once movement along the dominant axis exceeds 30 pixels, it raises
 * onTryToMove with a unit step. The listener decides whether the step is allowed and calls Move,
 * which repositions the plate and resets the drag start, so the next step needs another 30 pixels.
 * SetState chooses visuals and interactivity from a numeric state and, for state 5, from which
 * neighbouring cells lie inside the map.
 */
using UnityEngine;
using System;

public class Plate : InteractiveElement
{
    private const float dragDistance = 30f;

    public int PlateStatus { get; private set; }

    public int x, y;

    public GameObject solidObject;
    public GameObject Player1;
    public GameObject Player2;
    public GameObject Player3;
    public GameObject LeftTopAngle;
    public GameObject RightTopAngle;
    public GameObject RightBottomAngle;
    public GameObject LeftBottomAngle;
    public GameObject TopBorder;
    public GameObject RightBorder;
    public GameObject BottomBorder;
    public GameObject LeftBorder;
    public GameObject Empty;

    public event Action<Plate, int, int> onTryToMove;

    private Vector3 startDragPosition;

    public string soundId;

    public override void Update()
    {
        base.Update();

        if (pressedElement != this)
        {
            return;
        }

        // A drag of (45, 10) is mostly horizontal and past 30, so a step of (1, 0) is requested;
        // (-20, 25) is mostly vertical but under 30, so nothing is requested.
        var delta = (Vector2)(Input.mousePosition - startDragPosition);
         
        if (Mathf.Abs(delta.x) > Mathf.Abs(delta.y))
        {
            // If the listener refuses the step, the start point is not reset, so the request
            // repeats every frame while the drag continues.
            if (Mathf.Abs(delta.x) > dragDistance && onTryToMove != null)
            {
                onTryToMove(this, delta.x > 0 ? 1 : -1, 0);
            }
        }
        else
        {
            if (Mathf.Abs(delta.y) > dragDistance && onTryToMove != null)
            {
                onTryToMove(this, 0, delta.y > 0 ? 1 : -1);
            }
        }
    }

    public override void OnPress()
    {
        base.OnPress();

        startDragPosition = Input.mousePosition;
    }

    public void Move(float x, float y)
    {
        transform.SetXL(x);
        transform.SetYL(y);
        startDragPosition = Input.mousePosition;

        SoundsController.Play(string.IsNullOrEmpty(soundId) ? "shift" : soundId);
    }

    public void SetState(int state, Func<int, int, bool> InMap)
    {
        // Only states 2, 3 and 4 can be dragged and highlighted.
        isInteractive = state == 2 || state == 3 || state == 4;
        isHightlightCursor = isInteractive;
        PlateStatus = state;

        solidObject.SetActive(state == 1);
        Player1.SetActive(state == 2);
        Player2.SetActive(state == 3);
        if (Player3 != null)
        {
            Player3.SetActive(state == 4);
        }
        // For state 5, the piece is chosen by which of the four neighbours are in the map. For
        // example, with no cell at x-1 or y+1 but cells at x+1 and y-1, LeftTopAngle is shown.
        LeftTopAngle.SetActive(InMap(x+1, y) && !InMap(x-1, y) && !InMap(x, y+1) && InMap(x, y-1) && state == 5);
        RightTopAngle.SetActive(!InMap(x+1, y) && InMap(x-1, y) && !InMap(x, y+1) && InMap(x, y-1) && state == 5);
        RightBottomAngle.SetActive(!InMap(x + 1, y) && InMap(x - 1, y) && InMap(x, y + 1) && !InMap(x, y - 1) && state == 5);
        LeftBottomAngle.SetActive(InMap(x + 1, y) && !InMap(x - 1, y) && InMap(x, y + 1) && !InMap(x, y - 1) && state == 5);
        TopBorder.SetActive(InMap(x + 1, y) && InMap(x - 1, y) && !InMap(x, y + 1) && InMap(x, y - 1) && state == 5);
        BottomBorder.SetActive(InMap(x + 1, y) && InMap(x - 1, y) && InMap(x, y + 1) && !InMap(x, y - 1) && state == 5);
        RightBorder.SetActive(!InMap(x + 1, y) && InMap(x - 1, y) && InMap(x, y + 1) && InMap(x, y - 1) && state == 5);
        LeftBorder.SetActive(InMap(x + 1, y) && !InMap(x - 1, y) && InMap(x, y + 1) && InMap(x, y - 1) && state == 5);

        Empty.SetActive(state >= 6);
    }
}
