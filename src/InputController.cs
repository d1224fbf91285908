/*
 * Each frame, stores how far the mouse moved since the previous Update.
 */
using UnityEngine;

public class InputController : Singleton<InputController>
{
    public Vector3 MouseDelta { get; private set; }

    Vector3 oldPosition;

    void Update()
    {
        MouseDelta = Input.mousePosition - oldPosition;
        oldPosition = Input.mousePosition;
    }
}
