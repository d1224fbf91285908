/*
 * A Button3D that goes to the next level. It starts disabled and turns on when a level is
 * completed, unless that level is the last one. Pressing it loads the next level and disables it
 * again. Any level load also disables it.
 */
using UnityEngine;

public class NextLevelButton : Button3D
{
    protected override void Awake()
    {
        base.Awake();

        // Overrides the true set by base.Awake.
        IsActive = false;

        Singleton<GameController>.Instance.onLevelLoaded += OnLevelLoaded;
        Singleton<GameController>.Instance.onLevelComplete += OnLevelComplete;
    }

    void OnLevelLoaded()
    {
        meRenderer.sharedMaterial = disableMaterial;
        IsActive = false;
    }

    void OnLevelComplete()
    {
        if (Singleton<GameController>.Instance.LevelNum < GameController.MaxLevel)
        {
            meRenderer.sharedMaterial = enableMaterial;
            IsActive = true;
        }
    }

    protected override void OnPress()
    {
        // Runs the base click sound and enum action before loading the next level.
        base.OnPress();

        Singleton<GameController>.Instance.LoadLevel(Singleton<GameController>.Instance.LevelNum + 1);
        meRenderer.sharedMaterial = disableMaterial;
        IsActive = false;
    }
}
