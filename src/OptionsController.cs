/*
 * Applies an OptionsData set to the screen mode, the quality level and the high-quality-only
 * behaviours. It then stores the set and broadcasts it, so listeners such as Localization follow
 * the change.
 */
using UnityEngine;
using System;

public class OptionsController : Singleton<OptionsController> {

    public OptionsData CurrentOptions;
    public MonoBehaviour[] onlyForHighQuallity;


    public event Action<OptionsData> onOptionsChanged;


    public void SetData(OptionsData data)
    {
        // Only calls SetResolution when size or fullscreen actually differ from the current state.
        if(Screen.currentResolution.width != data.screenWidth || Screen.currentResolution.height != data.screenHeight || Screen.fullScreen != data.isFullScreen)
            Screen.SetResolution(data.screenWidth, data.screenHeight, data.isFullScreen);
        QualitySettings.SetQualityLevel(data.quality, true);

        foreach (var q in onlyForHighQuallity)
        {
            // Quality level 2 turns these components on, and any other level turns them off.
            q.enabled = data.quality == 2;
        }
        CurrentOptions = data;

        if (onOptionsChanged != null)
            onOptionsChanged(data);
	}


}

[Serializable]
public class OptionsData
{
    public float soundVolume = 0.75f;
    public float enviromentVolume = 0.22f;
    public int screenWidth = 1024;
    public int screenHeight = 768;
    public float brightness = 0.5f;
    public int quality = 1;
    public bool isFullScreen = false;
    /// <summary>
    /// Index handed to Localization.SetLanguage(int).
    /// </summary>
    public int language = 0;
    public int gamepad = 0;
}
