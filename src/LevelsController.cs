/*
 * Turns the loaded box by right-button drags during play, and eases it back to zero Y rotation
 * once the level is complete. LoadBox swaps the box: it destroys the previous copy and places a
 * fresh copy of the indexed prefab from BoxesController at the spawn point. Update reads the
 * GameController state and the frame mouse delta from InputController, so the box only reacts
 * while CurrentBox is set.
 */
using UnityEngine;

public class LevelsController : Singleton<LevelsController>
{
    public Box CurrentBox { get; private set; }
    public GameObject spawnPoint;
    public float speed = 12;

    void Update()
    {
        if (Singleton<GameController>.Instance.GameState == GameStates.Game && CurrentBox != null && Input.GetMouseButton(1))
        {
            if (Mathf.Abs(Singleton<InputController>.Instance.MouseDelta.x) > Mathf.Abs(Singleton<InputController>.Instance.MouseDelta.y))
            {
                // Only mostly horizontal drags with the right button turn the box, and only around
                // Y. Mathf.Clamp caps the delta at 50 either way.
                CurrentBox.transform.Rotate(0, -speed * Time.deltaTime * Mathf.Clamp(Singleton<InputController>.Instance.MouseDelta.x, -50, 50), 0);
            }
        }

        if (Singleton<GameController>.Instance.GameState == GameStates.LevelComplete && CurrentBox != null)
        {
            // Drops any X and Z tilt, so the easing below only has to handle the Y angle.
            CurrentBox.transform.localRotation = Quaternion.Euler(0, CurrentBox.transform.localRotation.eulerAngles.y, 0);
            var angleY = CurrentBox.transform.localRotation.eulerAngles.y;
            // eulerAngles.y lies in [0, 360), so within 0.4 degrees of either end counts as
            // settled and snaps to zero below.
            if (Mathf.Abs(angleY) > 0.4f && Mathf.Abs(angleY - 360) > 0.4f)
            {
                // Takes the shorter way home: e.g. 350 eases up toward 360, and with a Lerp factor
                // of 2.5 * 0.02 = 0.05 it moves to 350.5 this frame; 30 eases down toward 0.
                if (Mathf.Abs(angleY) > 180)
                {
                    CurrentBox.transform.localRotation = Quaternion.Euler(Vector3.Lerp(CurrentBox.transform.localRotation.eulerAngles, new Vector3(0, 360, 0), Time.deltaTime * 2.5f));
                    if (CurrentBox.transform.localRotation.eulerAngles.y > 360)
                    {
                        CurrentBox.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    }
                }
                else
                {
                    CurrentBox.transform.localRotation = Quaternion.Euler(Vector3.Lerp(CurrentBox.transform.localRotation.eulerAngles, new Vector3(0, 0, 0), Time.deltaTime * 2.5f));
                    if (CurrentBox.transform.localRotation.eulerAngles.y < 0)
                    {
                        CurrentBox.transform.localRotation = Quaternion.Euler(Vector3.zero);
                    }
                }
            }
            else
            {
                CurrentBox.transform.localRotation = Quaternion.Euler(Vector3.zero);
            }
        }
    }

    /// <summary>
    /// Throws if num is outside the boxes array, after any old box has already been destroyed.
    /// </summary>
    public void LoadBox(int num)
    {
        if (CurrentBox != null)
        {
            Destroy(CurrentBox.gameObject);
        }

        CurrentBox = Instantiate(Singleton<BoxesController>.Instance.boxes[num]);
        CurrentBox.transform.SetParent(spawnPoint.transform);
        CurrentBox.transform.localPosition = Vector3.zero;
        // Activated explicitly, because Instantiate copies the active state of the source object.
        CurrentBox.gameObject.SetActive(true);
    }
}
