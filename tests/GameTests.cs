// The game as a player meets it, played through the example's scene and its typed commands.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Each test gets a new instance, since xUnit constructs the class for every test and calls Dispose
/// after it. The constructor rebuilds the scene and Dispose removes the save folder, so no progress
/// or options written by one test leak into the next.
/// </summary>
public class GameTests : IDisposable
{
    /// <summary>
    /// Script that reaches the menu. The first test shows the Logo state at 2.5 seconds and Preview
    /// at 2.7, so 3 seconds is past both, and the key then opens the menu.
    /// </summary>
    const string Menu = "wait 3\nkey A";
    /// <summary>
    /// Loads level index 0 and starts playing. The 2 second wait covers loading, since the box is
    /// still null right after the click. Closing the hint and waiting 0.1 seconds leaves the game
    /// in the Game state, as later tests assert.
    /// </summary>
    const string Level1 = Menu + "\nclick Level1\nwait 2\nclick CloseHint\nwait 0.1";
    /// <summary>
    /// A new folder per instance, named from a GUID in "N" format (32 hex digits, no hyphens), so
    /// runs never share a save.dat.
    /// </summary>
    readonly string dir = Path.Combine(Path.GetTempPath(), "gametests-" + Guid.NewGuid().ToString("N"));
    /// <summary>
    /// The language files next to the test binaries; Scene.Build and the Language helper both read
    /// this same folder.
    /// </summary>
    static readonly string languages = Path.Combine(AppContext.BaseDirectory, "Languages");

    /// <summary>
    /// Expression-bodied, so each access reads the current singleton. After Start runs again, these
    /// shortcuts follow whatever instance is current then.
    /// </summary>
    static GameController Game => GameController.Instance;
    static Box CurrentBox => LevelsController.Instance.CurrentBox;
    static UIController UI => UIController.Instance;

    public GameTests() { Start(); }

    public void Dispose()
    {
        // Player state is cleared before the folder is deleted.
        Player.Reset();
        if (Directory.Exists(dir)) Directory.Delete(dir, true);
    }

    /// <summary>
    /// Order matters: the player is reset first, then both data paths are pointed into the per-test
    /// folder, and only then is the scene built. Because dir is readonly, calling Start a second
    /// time reuses the same folder, and the saving test relies on that to simulate a restart.
    /// </summary>
    void Start()
    {
        Player.Reset();
        Player.PersistentDataPath = dir;
        Player.DataPath = Path.Combine(dir, "Assets");
        Scene.Build(languages);
    }

    /// <summary>
    /// Joins the lines with newlines into one script, so arguments that already hold newlines
    /// (Menu, Level1) simply add more commands. The scene is not rebuilt between calls, so
    /// successive Play calls continue the same game. Each call returns only the output written
    /// during that call.
    /// </summary>
    static string Play(params string[] lines)
    {
        var writer = new StringWriter();
        Program.Run(new StringReader(string.Join("\n", lines)), writer);
        return writer.ToString();
    }

    /// <summary>The object of that name, an active one first.</summary>
    static GameObject Find(string name) =>
        Player.Objects.Where(o => o.name == name).OrderBy(o => !o.activeInHierarchy).First();

    /// <summary>
    /// Throws if no object has that name, because First is used.
    /// </summary>
    static string TextOf(string name) => Find(name).GetComponent<Text>().text;

    /// <summary>
    /// Only active objects count, so a pooled sound whose object has been deactivated is not
    /// returned. An empty list therefore means nothing with that id is playing now.
    /// </summary>
    static List<SoundObject> Sounds(string id) => Player.Objects.Where(o => o.activeInHierarchy)
        .Select(o => o.GetComponent<SoundObject>()).Where(s => s != null && s.Config.id == id).ToList();

    /// <summary>
    /// Keeps lines containing '='. The key is the text before the first '=', trimmed and
    /// upper-cased; the value is the rest, trimmed, so it may contain '=' itself. For example,
    /// "Hint.Line1 = Hello" gives "HINT.LINE1" → "Hello". A repeated key makes ToDictionary throw.
    /// </summary>
    static Dictionary<string, string> Language(string name) => File.ReadAllLines(Path.Combine(languages, name + ".txt"))
        .Where(l => l.Contains('=')).ToDictionary(l => l.Substring(0, l.IndexOf('=')).Trim().ToUpper(), l => l.Substring(l.IndexOf('=') + 1).Trim());

    /// <summary>
    /// The angle between the box's current facing and the front, from 0 to 180 degrees. For
    /// example, y = 350 gives min(350, 10) = 10; y = -20 gives min(20, 380) = 20.
    /// </summary>
    static float Turned(Box box)
    {
        float y = box.transform.localRotation.eulerAngles.y % 360;
        return Math.Min(Math.Abs(y), Math.Abs(360 - y));
    }

    [Fact]
    public void Start_ShowsLogoThenPreview_AnyKeyOpensMenu_RainLoops()
    {
        // At 2.5 seconds the logo is still on screen, scaled above 1 and visible, and no rain
        // plays yet.
        Play("wait 2.5");
        var logo = ScreenUI.Instance.logoScreen;
        Assert.Equal(GameStates.Logo, Game.GameState);
        Assert.True(logo.gameObject.activeSelf);
        Assert.True(logo.logoImage.transform.localScale.x > 1 && logo.logoImage.color.a > 0);
        Assert.Empty(Sounds("env_rain"));
        // The level buttons already carry their numbers before the menu is shown.
        Assert.Equal("1", UI.levelButtonsPanel.levelButtons[0].buttonText.text);

        Play("wait 0.2");
        Assert.Equal(GameStates.Preview, Game.GameState);
        Assert.False(logo.gameObject.activeSelf);
        Assert.Equal("Press any key", TextOf("PressAnyKey"));

        Play("key A");
        Assert.Equal(GameStates.Menu, Game.GameState);
        Assert.True(UI.menuPanels.activeSelf);
        Assert.NotEmpty(Sounds("ui_button_click"));

        // Rain starts only some seconds after the menu opens; once started it loops, with one
        // source.
        Play("wait 5");
        var rain = Assert.Single(Sounds("env_rain")).GetComponent<AudioSource>();
        Assert.True(rain.isPlaying && rain.loop);
    }

    [Fact]
    public void LevelMenu_PagesOfTwelve_LocksMarksAndPreviews()
    {
        // Progress is set directly. MaxOpenedLevel is the highest playable index, and index 12
        // (shown as level 13) is marked completed.
        Game.MaxOpenedLevel = 13;
        Game.completedLevels.Add(12);
        Play(Menu);
        var panel = UI.levelButtonsPanel;
        var buttons = panel.levelButtons;
        // Twelve buttons per page, so the first page shows 1–12 and the back button is disabled.
        Assert.Equal("12", buttons[11].buttonText.text);
        Assert.False(panel.prevButton.interactable);
        Assert.Equal(BoxesController.Instance.boxes[0].name, buttons[0].iconImage.sprite.name);
        Assert.False(buttons[0].iconImage3.gameObject.activeSelf);

        Play("click LevelsNext");
        // On page two, buttons[0] is level 13 (index 12, completed, third icon shown). buttons[1]
        // is index 13 = MaxOpenedLevel, so it is playable; buttons[2] is index 14, locked, with
        // the lock icon instead of the preview.
        Assert.Equal("13", buttons[0].buttonText.text);
        Assert.True(buttons[0].iconImage3.gameObject.activeSelf);
        Assert.True(buttons[1].interactable);
        Assert.False(buttons[1].iconImage3.gameObject.activeSelf);
        Assert.False(buttons[2].interactable);
        Assert.True(buttons[2].iconImage2.gameObject.activeSelf);
        Assert.False(buttons[2].iconImage.gameObject.activeSelf);

        // Three pages cover 36 levels, so on the last page LevelsNext can't be clicked. Level3
        // there is level 27, which is locked, and LevelNum stays -1 because no level was loaded.
        string output = Play("click LevelsNext", "click LevelsNext", "click Level3");
        Assert.Equal("36", buttons[11].buttonText.text);
        Assert.Contains("LevelsNext is not clickable", output);
        Assert.Contains("Level3 is not clickable", output);
        Assert.Equal(-1, Game.LevelNum);

        Play("click LevelsPrev");
        Assert.Equal("13", buttons[0].buttonText.text);
    }

    [Fact]
    public void LevelMenu_WhileABoxIsLoaded_AsksBeforeLoadingAnother()
    {
        // Escape returns to the menu while a box is loaded, so choosing another level asks first.
        Game.MaxOpenedLevel = 1;
        Play(Level1, "key Escape", "click Level2");
        var box = CurrentBox;
        Assert.True(UI.dialogPanel.gameObject.activeSelf);
        Assert.False(UI.levelButtonsPanel.gameObject.activeSelf);
        Assert.Equal("Leave this level and load another one?", UI.dialogPanel.dialogText.text);

        // No keeps the same box; waiting 2 seconds shows that no load was started in the
        // background.
        Play("click DialogNo", "wait 2");
        Assert.Same(box, CurrentBox);
        Assert.False(UI.dialogPanel.gameObject.activeSelf);
        Assert.True(UI.levelButtonsPanel.gameObject.activeSelf);

        // Yes loads index 1, and its box is named after the prefab with "(Clone)".
        Play("click Level2", "click DialogYes", "wait 2");
        Assert.Equal(1, Game.LevelNum);
        Assert.Equal("Level 02 MiniGame(Clone)", CurrentBox.name);
        Assert.Equal(GameStates.Game, Game.GameState);
    }

    [Fact]
    public void LevelMenu_AnotherLevelChosenAfterASolvedBox_IsNotCompletedByIt()
    {
        // Level 0 is solved, then Level2 is chosen from the pause menu. Only index 0 counts as
        // completed, and the new level starts uncompleted.
        Play(Level1, "click Switch", "click Pause", "click Level2", "click DialogYes", "wait 2");
        Assert.Equal(1, Game.LevelNum);
        Assert.False(Game.IsLevelCompleted);
        Assert.Equal(new[] { 0 }, Game.completedLevels);
        Assert.Equal(GameStates.Game, Game.GameState);
    }

    [Fact]
    public void LoadingLevel_BuildsBoxAtSpawnPoint_LevelZeroHintWaitsForItsButton()
    {
        // Right after the click, the state is Loading and there is no box yet.
        string output = Play(Menu, "click Level1");
        Assert.Contains("[state] Loading", output);
        Assert.Null(CurrentBox);

        // Clicking the switch during the hint does not change it: State stays 0 until the hint is
        // closed.
        Play("wait 2", "click Switch");
        Assert.Equal("Level 01 Switch(Clone)", CurrentBox.name);
        Assert.Same(LevelsController.Instance.spawnPoint.transform, CurrentBox.transform.parent);
        Assert.Equal(Vector3.zero, CurrentBox.transform.localPosition);
        Assert.Equal(GameStates.Hint, Game.GameState);
        Assert.True(ScreenUI.Instance.hintPanel.activeSelf);
        var english = Language("English");
        Assert.StartsWith(english["HINT.LINE1"], ScreenUI.Instance.hintText.text);
        Assert.EndsWith(english["HINT.LINE5"], ScreenUI.Instance.hintText.text);
        Assert.Equal(0, CurrentBox.GetComponentInChildren<Switcher>().State);

        Play("click CloseHint", "wait 0.1");
        Assert.Equal(GameStates.Game, Game.GameState);
        Assert.False(ScreenUI.Instance.hintPanel.activeSelf);
        // The level label pads the one-based number to two digits.
        Assert.Equal("- 01 -", TextOf("LevelNum"));
    }

    [Fact]
    public void Playing_RightDragTurns_EscapeToggles_CursorFollowsWhatIsPointed()
    {
        // Opening index 2 makes Level3 clickable further down. A turn of 100 must rotate the box
        // by more than 10 degrees.
        Game.MaxOpenedLevel = 2;
        Play(Level1, "turn 100");
        Assert.True(Turned(CurrentBox) > 10);

        Play("hover Switch", "wait 0.1");
        Assert.Equal("CursorHovered", Player.CursorTexture.name);
        Play("hover", "wait 0.1");
        Assert.Equal("CursorNormal", Player.CursorTexture.name);

        // Holding the right button hides the cursor for turning, and releasing it shows the cursor
        // again.
        Player.SetMouseButton(1, true);
        Player.Frame();
        Assert.False(Cursor.visible);
        Player.SetMouseButton(1, false);
        Player.Frame();
        Assert.True(Cursor.visible);

        // With a level loaded, Escape switches between Menu and Game.
        Play("key Escape");
        Assert.Equal(GameStates.Menu, Game.GameState);
        Play("key Escape");
        Assert.Equal(GameStates.Game, Game.GameState);

        // On level index 2, tile 1,1 counts as something to point at and tile 0,0 does not.
        Play("key Escape", "click Level3", "click DialogYes", "wait 2", "hover Tile 1,1", "wait 0.1");
        Assert.Equal("CursorHovered", Player.CursorTexture.name);
        Play("hover Tile 0,0", "wait 0.1");
        Assert.Equal("CursorNormal", Player.CursorTexture.name);
    }

    [Fact]
    public void Escape_FromMenuWithNoLevelLoaded_StaysInMenu()
    {
        Play(Menu, "key Escape");
        Assert.Equal(GameStates.Menu, Game.GameState);
    }

    [Fact]
    public void Completing_SavesOpensNextSlidesPanelLightsButton_AndBoxFacesFront()
    {
        // Space and Next do nothing before the level is solved.
        Play(Level1, "turn 100", "key Space", "click Next");
        Assert.Equal(GameStates.Game, Game.GameState);
        Assert.Equal(0, Game.LevelNum);

        // Solving level 0 saves, opens index 1 and slides the next-level panel up from below;
        // after 3 seconds it rests at 0 and the box faces the front.
        string output = Play("click Switch");
        Assert.Contains("[state] LevelComplete", output);
        Assert.Contains("Level Complete!", output);
        Assert.True(Game.IsLevelComplete(0));
        Assert.Equal(1, Game.MaxOpenedLevel);
        Assert.True(File.Exists(Path.Combine(dir, "save.dat")));
        var panel = ScreenUI.Instance.nextLevelPanel.GetComponent<RectTransform>();
        Assert.True(panel.gameObject.activeSelf && panel.anchoredPosition.y < 0);
        var next = Find("Next").GetComponent<NextLevelButton>();
        Assert.True(next.IsActive);

        Play("wait 3");
        Assert.Equal(0f, panel.anchoredPosition.y);
        Assert.True(Turned(CurrentBox) < 0.5f);

        Play("key Space", "wait 2");
        Assert.Equal(1, Game.LevelNum);
        Assert.Equal(GameStates.Game, Game.GameState);
        Assert.False(next.IsActive);
    }

    [Fact]
    public void Completing_SwitchMiniGameChipAndPlates_EachNextTriggerLoadsTheNext()
    {
        // Four levels are each advanced by a different trigger: Space, the NextLevel click,
        // Return, then the Next click. Splitting on the message gives one more piece than it
        // occurs, so 5 pieces means 4 completions.
        string output = Play(Level1, "click Switch", "wait 1", "key Space", "wait 2",
            "click Right", "click Right", "wait 1", "click NextLevel", "wait 2",
            "click Tile 1,1", "click Tile 2,1", "wait 1", "key Return", "wait 2",
            "drag Plate(Clone)#7 40 0", "wait 1", "click Next", "wait 2");
        Assert.Equal(4, output.Split("Level Complete!").Length - 1);
        Assert.Equal(new[] { 0, 1, 2, 3 }, Game.completedLevels);
        Assert.Equal(4, Game.MaxOpenedLevel);
        Assert.Equal(4, Game.LevelNum);
        Assert.Equal("Level 05 Switch(Clone)", CurrentBox.name);
    }

    [Fact]
    public void Achievements_AtLevelNums1_13_25_36_HalfAndAllLevels_AndTheFinalSound()
    {
        // The completed set is a private static, so it outlives test instances and is cleared here
        // by reflection.
        var achieved = (HashSet<AchievementsController.Achievements>)typeof(AchievementsController)
            .GetField("completed", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
        achieved.Clear();
        // With 35 levels done, each "another" script moves one page on and picks the second
        // button. The three loads reach LevelNum 1, 13 and 25, the values the test name ties to
        // the first three achievements.
        Game.MaxOpenedLevel = 35;
        Game.completedLevels.AddRange(Enumerable.Range(0, 35));
        string another = "key Escape\nclick LevelsNext\nclick Level2\nclick DialogYes\nwait 2";
        Play(Menu, "click Level2", "wait 2", another, another);
        Assert.Equal(new[] { "FirstStep", "Mittelspiel", "Endspiel" }, achieved.Select(a => a.ToString()));

        // From the last page, LevelsNext can't be clicked, so Level12 is index 35. Solving it
        // completes all 36 levels, which adds the half and all achievements for a count of 5.
        Play("key Escape", "click LevelsNext", "click Level12", "click DialogYes", "wait 2", "drag Plate(Clone)#7 40 0");
        Assert.Equal(5, achieved.Count);
        Assert.Contains(AchievementsController.Achievements.HalfLevels, achieved);
        Assert.Contains(AchievementsController.Achievements.AllLevels, achieved);

        Play("key Space", "wait 2");
        Assert.Equal(36, Game.LevelNum);
        Assert.Contains(AchievementsController.Achievements.LastStep, achieved);
        // The final sound is not there right after loading and appears one second later.
        Func<bool> finalPlayed = () => Player.Objects.Any(o => o.GetComponent<SoundObject>()?.Config?.id == "final_level");
        Assert.False(finalPlayed());
        Play("wait 1");
        Assert.True(finalPlayed());
    }

    [Fact]
    public void Completing_AnOpenedLevelAgain_NeitherDoublesNorLowersProgress()
    {
        // Level 0 is already completed and 5 levels are opened before it is solved again.
        Game.MaxOpenedLevel = 5;
        Game.completedLevels.Add(0);
        int completions = 0;
        Game.onLevelComplete += () => completions++;
        Play(Level1, "click Switch");
        // A second call on the same level raises no further event and adds no duplicate entry.
        Game.CompleteLevel();
        Assert.Equal(1, completions);
        Assert.Equal(new[] { 0 }, Game.completedLevels);
        Assert.Equal(5, Game.MaxOpenedLevel);
    }

    [Fact]
    public void Skipping_After150Seconds_OpensAndLoadsNextWithoutCountingThisOne()
    {
        // At about 75 seconds into the level the skip bar is half full and Skip still can't be
        // clicked; hovering shows its text.
        var skip = ScreenUI.Instance.skipButton;
        string output = Play(Level1, "wait 74", "click Skip", "hover Skip");
        Assert.Contains("Skip is not clickable", output);
        Assert.InRange(ScreenUI.Instance.fillImage.fillAmount, 0.45f, 0.55f);
        Assert.Equal("Skip this level and open the next one", TextOf("SkipText"));
        Assert.True(Find("SkipText").activeInHierarchy);

        // About 150 seconds in total makes Skip clickable. Skipping opens and loads index 1
        // without marking index 0 completed, and the button is locked again for the new level.
        Play("wait 76");
        Assert.True(skip.interactable);
        Play("click Skip", "wait 2");
        Assert.Equal(1, Game.LevelNum);
        Assert.Equal(GameStates.Game, Game.GameState);
        Assert.Equal(1, Game.MaxOpenedLevel);
        Assert.Empty(Game.completedLevels);
        Assert.False(skip.interactable);
    }

    [Fact]
    public void RestartReloadsTheLevel_PauseGoesToTheMenu()
    {
        Play(Level1);
        var box = CurrentBox;
        // Restart builds a new box for the same index, and level 0 shows its hint again.
        Play("click Restart", "wait 2");
        Assert.NotSame(box, CurrentBox);
        Assert.Equal(0, Game.LevelNum);
        Assert.Equal(GameStates.Hint, Game.GameState);

        // Pause goes to the menu but keeps the loaded box.
        Play("click CloseHint", "click Pause");
        Assert.Equal(GameStates.Menu, Game.GameState);
        Assert.True(UI.menuPanels.activeSelf);
        Assert.NotNull(CurrentBox);
    }

    [Fact]
    public void Options_ShowCurrent_ApplySetsAndSaves_ResetFillsDefaultsOnly()
    {
        Play(Menu, "click Options");
        new GameObject("Untranslated").AddComponent<TextLocalizer>();
        var panel = UI.optionsPanel;
        Assert.True(panel.gameObject.activeSelf);
        Assert.Equal("1024x768", TextOf("Resolution"));
        Assert.Equal("Medium", TextOf("Quality"));
        Assert.Equal("English", TextOf("Language"));
        Assert.False(panel.fullscreenTogle.isOn);
        Assert.Equal(0.22f, panel.enviromentSldier.value);
        // The render count is noted first so that Apply can be shown to render this probe twice.
        var probe = Find("Probe1").GetComponent<ReflectionProbe>();
        int renders = probe.RenderCount;

        // Each option is changed once, then applied. The effects checked below are: 1280x720
        // fullscreen, quality 0, the debug sphere off, German texts and rain at volume 0.5.
        Play("click ResolutionNext", "click Fullscreen", "click QualityPrev", "click LanguageNext",
            "drag SoundSlider -25 0", "drag EnvironmentSlider 28 0", "click Apply", "wait 1");
        Assert.Equal(1280, Screen.currentResolution.width);
        Assert.Equal(720, Screen.currentResolution.height);
        Assert.True(Screen.fullScreen);
        Assert.Equal(0, QualitySettings.GetQualityLevel());
        Assert.False(Find("SpawnPoint").GetComponent<DebugSphere>().enabled);
        var deutsch = Language("Deutsch");
        var localized = Player.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o.GetComponents<TextLocalizer>()).ToList();
        Assert.NotEmpty(localized);
        foreach (var t in localized)
            Assert.Equal(deutsch[t.key.ToUpper()], t.GetComponent<Text>().text);
        Assert.Equal(0.5f, Assert.Single(Sounds("env_rain")).GetComponent<AudioSource>().volume, 3);
        Assert.Equal(0.5f, OptionsController.Instance.CurrentOptions.soundVolume, 3);
        Assert.Equal(renders + 2, probe.RenderCount);
        Assert.True(File.Exists(Path.Combine(dir, "save.dat")));

        // Reset puts the defaults on the panel only; the applied language and resolution stay as
        // they were.
        Play("click Reset");
        Assert.Equal("1024x768", TextOf("Resolution"));
        Assert.Equal("English", TextOf("Language"));
        Assert.False(panel.fullscreenTogle.isOn);
        Assert.Equal(1, OptionsController.Instance.CurrentOptions.language);
        Assert.Equal(1280, Screen.currentResolution.width);
    }

    [Fact]
    public void AboutLevelsAndExitDialog()
    {
        Play(Menu, "click About");
        Assert.True(UI.aboutPanel.activeSelf);
        Assert.False(UI.optionsPanel.gameObject.activeSelf);
        Assert.Equal(Language("English")["ABOUT.TEXT"], TextOf("AboutText"));

        Play("click Levels");
        Assert.False(UI.aboutPanel.activeSelf);
        Assert.True(UI.levelButtonsPanel.gameObject.activeSelf);

        // The exit dialog hides the level panel while open, and No brings it back.
        Play("click Exit");
        Assert.Equal("Do you really want to quit?", UI.dialogPanel.dialogText.text);
        Assert.False(UI.levelButtonsPanel.gameObject.activeSelf);
        Play("click DialogNo");
        Assert.False(UI.dialogPanel.gameObject.activeSelf);
        Assert.True(UI.levelButtonsPanel.gameObject.activeSelf);
        Assert.False(Player.QuitRequested);

        // Quitting is only requested, and output ends with the quit marker.
        string output = Play("click Exit", "click DialogYes", "look");
        Assert.True(Player.QuitRequested);
        Assert.EndsWith("[quit]", output.Trim());
    }

    [Fact]
    public void Saving_ProgressAndOptionsSurviveARestart()
    {
        // Two levels are completed and German is applied, both of which save. Start then rebuilds
        // the scene over the same folder, so progress and language come back from save.dat.
        Play(Level1, "click Switch", "wait 1", "key Space", "wait 2", "click Right", "click Right", "wait 1",
            "click Pause", "click Options", "click LanguageNext", "click Apply");
        Start();
        Play(Menu);
        Assert.Equal(2, Game.MaxOpenedLevel);
        Assert.Equal(new[] { 0, 1 }, Game.completedLevels);
        var buttons = UI.levelButtonsPanel.levelButtons;
        Assert.True(buttons[2].interactable);
        Assert.False(buttons[3].interactable);
        Assert.True(buttons[1].iconImage3.gameObject.activeSelf);
        Assert.Equal(1, OptionsController.Instance.CurrentOptions.language);
        Assert.Equal("Stufen", TextOf("LevelsLabel"));
    }

    [Fact]
    public void Sounds_ById_Pooled_OnceTimeNotDoubled_3DFollowsItsTransform()
    {
        // One frame starts the clock's tick sound under the Clock object.
        Player.Frame();
        Assert.Same(Find("Clock").transform, Sounds("clock_tick").Single().transform.parent);
        // The short clip ends within 0.1 seconds and its object is deactivated. The next Play
        // reuses that same pooled object.
        var click = SoundsController.Play("switch");
        var source = click.GetComponent<AudioSource>();
        Assert.Equal("switch", source.clip.name);
        Assert.True(source.isPlaying);
        Assert.Equal(0.75f, source.volume);
        Player.Run(0.1f);
        Assert.False(click.gameObject.activeSelf);
        Assert.Same(click, SoundsController.Play("error"));

        var log = new List<string>();
        // Output is captured to check the warning for an unknown id.
        Player.Output = log.Add;
        Assert.Null(SoundsController.Play("nope"));
        Assert.Contains("Warning: Can't find sound: nope", log);

        // A one-second clip (44100 samples at 44100 Hz), played only once at a time and in 3D.
        SoundsManager.Instance.Configs.Add(new SoundConfig("game")
        {
            id = "bell", isOnceTime = true, is3d = true,
            clips = new List<AudioClip> { AudioClip.Create("bell", 44100, 1, 44100, false) },
        });
        var holder = new GameObject("Holder");
        holder.transform.position = new Vector3(5, 0, 0);
        var bell = SoundsController.Play("bell", holder.transform);
        // While the bell plays, a second request returns null. The playing bell follows the holder
        // and is fully 3D.
        Assert.Null(SoundsController.Play("bell"));
        holder.transform.position = new Vector3(7, 1, 0);
        Assert.Equal(new Vector3(7, 1, 0), bell.transform.position);
        Assert.Equal(1f, bell.GetComponent<AudioSource>().spatialBlend);

        // After the clip ends, the bell returns under SoundsController and can be played again.
        Player.Run(1.2f);
        Assert.Same(SoundsController.Instance.transform, bell.transform.parent);
        Assert.NotNull(SoundsController.Play("bell"));
    }

    [Fact]
    public void Bake_WritesOne256PngPerBox()
    {
        // Each box preview is written as a PNG named after the box.
        Assert.Contains("Baked!", Play("bake", "wait 16"));
        string folder = Path.Combine(dir, "Assets", "Sprites", "LevelsPreview");
        var names = BoxesController.Instance.boxes.Select(b => b.name + ".png").OrderBy(n => n);
        Assert.Equal(names, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n));
        foreach (var file in Directory.GetFiles(folder))
        {
            byte[] png = File.ReadAllBytes(file);
            // A PNG starts with its 8-byte signature, then the IHDR length and type, with width at
            // bytes 16–19 and height at 20–23, both big-endian.
            Assert.Equal(new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A }, png.Take(8));
            Assert.Equal("IHDR", System.Text.Encoding.ASCII.GetString(png, 12, 4));
            Assert.Equal(256, (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19]);
            Assert.Equal(256, (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]);
        }

        // A wide object near the bottom edge: the square frame stays inside the render.
        var render = new Texture2D(64, 64);
        // A 40x4 white band at x 10–49, y 2–5 of a 64x64 render.
        for (int x = 10; x < 50; x++) for (int y = 2; y < 6; y++) render.SetPixel(x, y, Color.white);
        var trimmed = PreviewMaker.Trim(render);
        Assert.Equal(256, trimmed.width);
        Assert.Contains(Color.white, trimmed.GetPixels());
    }

    [Fact]
    public void FpsLabel_ClockDigits_AndDebugSphereGizmo()
    {
        // Times taken before and after the run bracket a minute boundary, so the shown HHmm may
        // match either one.
        var before = DateTime.Now;
        Player.Run(2f);
        var after = DateTime.Now;
        Assert.Contains("FPS: 30", Player.GuiLabels);
        string shown = string.Concat(Find("Clock").GetComponent<Clock>().numerics.Select(n => n.sprite.name));
        Assert.Contains(shown, new[] { before.ToString("HHmm"), after.ToString("HHmm") });

        // Drawing gizmos records a sphere of radius 0.25.
        Player.DrawGizmos();
        Assert.Contains(Player.Gizmos, g => g.StartsWith("Sphere") && g.Contains("radius=0.25"));
    }

    [Fact]
    public void SoundsManager_LooksUpByCategory()
    {
        var manager = SoundsManager.Instance;
        // Configs come back in their stored order; categories are sorted before comparing.
        Assert.Equal(new[] { "ui_button_click", "ui_button_hover" }, manager.GetConfigsByCategory("ui").Select(c => c.id));
        Assert.Equal(new[] { "env", "game", "ui" }, manager.GetCategoryList().OrderBy(c => c));
    }

    [Fact]
    public void Map_CreateSetGet()
    {
        // Create(3, 2) gives 2 rows of 3, so Set(2, 1, …) is row 1, column 2, and cells never set
        // read 0.
        var map = new GameObject("Map").AddComponent<Map>();
        map.Create(3, 2);
        map.Set(2, 1, 5);
        Assert.Equal(2, map.tiles.Length);
        Assert.Equal(3, map.SecondDimention);
        Assert.Equal(5, map.Get(2, 1));
        Assert.Equal(0, map.Get(1, 1));
    }

    [Fact]
    public void Selector_SetValuesByText_UnknownTextKeepsIndexAndWarns()
    {
        var selector = UI.optionsPanel.qualitySelector;
        // Text is matched against the selector's items; an unknown text keeps the index and logs a
        // warning.
        selector.SetValues("High");
        Assert.Equal(2, selector.Index);
        Assert.Equal("High", selector.labelText.text);

        var log = new List<string>();
        Player.Output = log.Add;
        selector.SetValues("Ultra");
        Assert.Equal(2, selector.Index);
        Assert.Contains("Warning: Can't find item: Ultra", log);
    }
}
