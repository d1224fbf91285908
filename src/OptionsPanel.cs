/*
 * A form for display, sound, brightness, language, gamepad and quality settings. Show fills the
 * controls from the current options. Apply builds a new OptionsData from the controls, passes it
 * to the options controller and saves it. The controls are then filled again from the controller's
 * stored options. Reset only fills the controls with the defaults of a new OptionsData; nothing is
 * applied or saved until Apply.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class OptionsPanel : Form
{
    public Toggle fullscreenTogle;
    public Slider soundSlider;
    public Slider enviromentSldier;
    public Slider brightmessSlider;

    public Toggle gamepadToggle;
    public Selector resolutionSelector;
    public Selector qualitySelector;
    public Selector languageSelector;

    public Button applyButton;
    public Button resetButton;

    void Awake()
    {
        applyButton.onClick.AddListener(OnApplyClick);
        resetButton.onClick.AddListener(OnResetClick);
    }

    public override void Show()
    {
        base.Show();

        UpdateUI(Singleton<OptionsController>.Instance.CurrentOptions);
    }

    void OnApplyClick()
    {
        OptionsData newData = new OptionsData();
        // The selector index maps straight to Screen.resolutions because UpdateUI lists them in
        // that order.
        newData.screenWidth = Screen.resolutions[resolutionSelector.Index].width;
        newData.screenHeight = Screen.resolutions[resolutionSelector.Index].height;
        newData.isFullScreen = fullscreenTogle.isOn;
        newData.soundVolume = soundSlider.value;
        newData.enviromentVolume = enviromentSldier.value;
        newData.brightness = brightmessSlider.value;
        newData.language = languageSelector.Index;
        // The gamepad setting is stored as an int: 1 for on, 0 for off.
        newData.gamepad = gamepadToggle.isOn ? 1 : 0;
        newData.quality = qualitySelector.Index;

        Singleton<OptionsController>.Instance.SetData(newData);

        // Reads the options back from the controller, so the controls show what it kept rather
        // than what was entered.
        UpdateUI(Singleton<OptionsController>.Instance.CurrentOptions);

        SaveLoadController.Save();
    }

    void OnResetClick()
    {
        OptionsData newData = new OptionsData();

        UpdateUI(newData);
   }

    void UpdateUI(OptionsData optionsData)
    {
        List<string> resolutions = new List<string>();
        // If no resolution matches the stored size, the first one in the list is selected.
        int curRes = 0;
        for (int i=0;i<Screen.resolutions.Length;i++)
        {
            Resolution r = Screen.resolutions[i];
            resolutions.Add(r.width + "x" + r.height);
            // If several entries share the size, the last match is selected.
            if(optionsData.screenWidth == r.width && optionsData.screenHeight == r.height)
            {
                curRes = i;
            }
        }

        resolutionSelector.SetValues(resolutions.ToArray());
        resolutionSelector.SetIndex(curRes);

        fullscreenTogle.isOn = optionsData.isFullScreen;
        soundSlider.value = optionsData.soundVolume;
        enviromentSldier.value = optionsData.enviromentVolume;
        brightmessSlider.value = optionsData.brightness;
        languageSelector.SetIndex(optionsData.language);
        gamepadToggle.isOn = optionsData.gamepad == 1;
        qualitySelector.SetIndex(optionsData.quality);
    }
}
