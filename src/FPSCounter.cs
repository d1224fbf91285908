/*
 * Counts frames over half-second windows of real time and shows the latest rate in an on-screen
 * label. It also records that rate into a list roughly once per game-time second, until the list
 * holds 50 entries.
 */
using System.Collections.Generic;
using UnityEngine;

public class FPSCounter : MonoBehaviour
{
    private const float fpsMeasurePeriod = 0.5f;
    private int fpsAccumulator = 0;
    private float fpsNextPeriod = 0;
    private int currentFps;
    private List<int> fpsPerSeconds = new List<int>();
    private float lastFpsCheck;

    private void Start()
    {
        fpsNextPeriod = Time.realtimeSinceStartup + fpsMeasurePeriod;
    }

    private void Update()
    {
        fpsAccumulator++;
        if (Time.realtimeSinceStartup > fpsNextPeriod)
        {
            // A window is 0.5 s long, so 31 frames in it gives 31 / 0.5 = 62 FPS.
            currentFps = (int) (fpsAccumulator / fpsMeasurePeriod);
            fpsAccumulator = 0;
            fpsNextPeriod += fpsMeasurePeriod;
        }

        if (fpsPerSeconds.Count < 50)
        {
            if((Time.time - lastFpsCheck) > 1f)
            {
                lastFpsCheck = Time.time;
                fpsPerSeconds.Add(currentFps);
            }
        }
    }

    private void OnGUI()
    {
        GUI.Label(new Rect(100, 0, 100, 50), "FPS: " + currentFps);
    }
}
