/*
 * Runs the game's session flow as a singleton, moving through the logo, preview, menu, game and
 * level-complete states and broadcasting each state change. LoadLevel fires onStartLevelLoading,
 * records the level number and starts the table animation. The level itself is built only when
 * that animation raises onRebuildLevel; after that, onLevelLoaded fires and level-specific
 * achievements and hints are handled. Completing or skipping a level unlocks the next one and
 * saves progress. Once the logo is gone, it also requests the rain sound again whenever none is
 * active.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class GameController : Singleton<GameController>
{
    public const int MaxLevel = 36;
    public const string Version = "1.0.1";
    public Action onLevelLoaded;
    public Action onStartLevelLoading;
    public Action onLevelComplete;
    public Action<GameStates> onGameStateChanged;
    public TableAnimation tableAnimation;

    /// <summary>
    /// Holds each completed level number once, because CompleteLevel checks Contains before adding.
    /// The count drives the half and all-levels achievements.
    /// </summary>
    public List<int> completedLevels = new List<int>();

    public bool IsLevelCompleted { get; private set; }
    public int LevelNum { get; private set; }
    public int MaxOpenedLevel { get; set; }
    public float LoadLevelTime { get; private set; }

    private GameStates gameState;
    public GameStates GameState
    {
        get
        {
            return gameState;
        }
        set
        {
            // Assigning the current state returns early, so onGameStateChanged fires only on a
            // real change.
            if (GameState == value)
            {
                return;
            }

            gameState = value;
            if (onGameStateChanged != null)
            {
                onGameStateChanged(GameState);
            }
        }
    }


    private void Start()
    {
        if (tableAnimation == null)
        {
            tableAnimation = FindObjectOfType<TableAnimation>();
        }
        // OnLevelRebuild is private and is reached only through this event, so levels are built
        // only when the animation raises it.
        tableAnimation.onRebuildLevel += OnLevelRebuild;
        SaveLoadController.Load();

        UIController.Instance.levelButtonsPanel.FillTable();

        GameState = GameStates.Logo;

        // A value of -1 means no level is loaded yet, which stops Escape from returning from the
        // menu to the game.
        LevelNum = -1;
        LoadLevelTime = 10000f;

        ScreenUI.Instance.logoScreen.Show();
        // HideLogo is called by name 2.6 seconds later and switches the state to Preview.
        Invoke("HideLogo", 2.6f);
    }

    private void HideLogo()
    {
        ScreenUI.Instance.logoScreen.Hide();

        GameState = GameStates.Preview;
    }

    private SoundObject rainSound;

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Each branch returns after switching, so a single Escape press cannot flip Game to
            // Menu and then back again.
            if (GameState == GameStates.Game)
            {
                GameState = GameStates.Menu;
                return;
            }
            if (GameState == GameStates.Menu && LevelNum >= 0)
            {
                GameState = GameStates.Game;
                return;
            }
        }
        // Space or Return advances to the next level only once the current one is completed.
        if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
        {
            if (IsLevelCompleted)
            {
                LoadLevel(LevelNum + 1);
            }
        }

        if (GameState == GameStates.Preview && Input.anyKey)
        {
            GameState = GameStates.Menu;
            SoundsController.Play("ui_button_click");
        }

        if (GameState != GameStates.Logo)
        {
            // Requests rain whenever no rain object is held or its game object is inactive in the
            // hierarchy.
            if (rainSound == null || !rainSound.gameObject.activeInHierarchy)
            {
                rainSound = SoundsController.Play("env_rain");
            }    
        }
    }

    public void LoadLevel(int num)
    {
        if (onStartLevelLoading != null)
        {
            onStartLevelLoading();
        }

        // Clearing the flag lets the new level be completed and keeps Space or Return from
        // skipping ahead.
        LevelNum = num;
        IsLevelCompleted = false;

        tableAnimation.StartAnimation();
    }

    private void OnLevelRebuild()
    {
        LevelsController.Instance.LoadBox(LevelNum);
        if (onLevelLoaded != null)
        {
            onLevelLoaded();
        }
        GameState = GameStates.Game;
        LoadLevelTime = Time.time;
        // At level 36 (MaxLevel), the final sound is also scheduled for 1.5 seconds later.
        if (LevelNum == MaxLevel)
        {
            AchievementsController.Complete(AchievementsController.Achievements.LastStep);
            Invoke("PlayFinalSound", 1.5f);
        }
        if(LevelNum == 1)
        {
            AchievementsController.Complete(AchievementsController.Achievements.FirstStep);
        }
        if(LevelNum == 13)
        {
            AchievementsController.Complete(AchievementsController.Achievements.Mittelspiel);
        }
        if(LevelNum == 25)
        {
            AchievementsController.Complete(AchievementsController.Achievements.Endspiel);
        }
        // Level 0 shows a hint built from localized lines, with blank lines separating the groups.
        if (LevelNum == 0)
        {
            var message = Localization.Get("Hint.Line1") + '\n' + '\n' + Localization.Get("Hint.Line2") + '\n' + Localization.Get("Hint.Line3");
            message = message + '\n' + '\n' + Localization.Get("Hint.Line5");
            ScreenUI.Instance.ShowHint(message);
        }
    }

    private void PlayFinalSound()
    {
        SoundsController.Play("final_level", transform);
    }

    public void CompleteLevel()
    {
        // Further calls for the same load return here, so the sounds, saves and achievements
        // happen once per load.
        if (IsLevelCompleted)
        {
            return;
        }

        GameState = GameStates.LevelComplete;
        Debug.Log("Level Complete!");

        SoundsController.Play("level_complete");


        if (!completedLevels.Contains(LevelNum))
        {
            completedLevels.Add(LevelNum);
            SaveLoadController.Save();
        }
        // With MaxLevel at 36, 18 distinct completed levels earn the half achievement and 36 earn
        // the all-levels one.
        if (completedLevels.Count >= MaxLevel/2)
        {
            AchievementsController.Complete(AchievementsController.Achievements.HalfLevels);
        }

        if (completedLevels.Count >= MaxLevel)
        {
            AchievementsController.Complete(AchievementsController.Achievements.AllLevels);
        }

        IsLevelCompleted = true;

        // Completing level 5 raises MaxOpenedLevel to 6 if it was lower, and progress is saved
        // only when it grows.
        if (MaxOpenedLevel < LevelNum + 1)
        {
            MaxOpenedLevel = LevelNum + 1;
            SaveLoadController.Save();
        }

        if (onLevelComplete != null)
        {
            onLevelComplete();
        }

    }

    /// <summary>
    /// Unlocks and loads the next level without adding the current one to completedLevels and
    /// without entering the LevelComplete state.
    /// </summary>
    public void SkipLevel()
    {
        if (IsLevelCompleted)
        {
            return;
        }
        AchievementsController.Complete(AchievementsController.Achievements.IHaveTried);
        IsLevelCompleted = true;

        if (MaxOpenedLevel < LevelNum + 1)
        {
            MaxOpenedLevel = LevelNum + 1;
            SaveLoadController.Save();
        }

        LoadLevel(LevelNum + 1);
    }

    public bool IsLevelComplete(int num)
    {
        return completedLevels.Contains(num);
    }
}
