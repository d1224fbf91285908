/*
 * Switches the menu panels. It starts with the level list shown and the dialog and options hidden.
 * It opens options, levels, about, and the confirm dialogs for changing level and for exiting.
 * When the game state changes, it shows the menu, preview or game panel group.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIController : Singleton<UIController>
{
    public LevelButtonsPanel levelButtonsPanel;
    public DialogPanel dialogPanel;
    public OptionsPanel optionsPanel;

    public GameObject aboutPanel;

    public GameObject menuPanels;
    public GameObject previewPanels;
    public GameObject gamePanels;

    public Text levelNameText;
    public Text infoText;

    protected override void Awake()
    {
        Singleton<GameController>.Instance.onLevelLoaded += OnLevelLoaded;
        Singleton<GameController>.Instance.onStartLevelLoading += OnStartLoading;
        Singleton<GameController>.Instance.onGameStateChanged += OnGameStateChanged;
    }

    void Start()
    {
        dialogPanel.Hide();
        optionsPanel.Hide();

        levelButtonsPanel.Show();
    }
	void Update () {
	
	}

    public void OnOptionsClick()
    {
        dialogPanel.Hide();
        levelButtonsPanel.Hide();
        aboutPanel.SetActive(false);

        optionsPanel.Show();
    }

    public void OnLevelsClick()
    {
        dialogPanel.Hide();
        optionsPanel.Hide();
        aboutPanel.SetActive(false);

        levelButtonsPanel.Show();
    }

    /// <summary>
    /// About and options are shown the other way round: opening about hides options, and closing it
    /// shows them again.
    /// </summary>
    public void ShwoAbout(bool state)
    {
        aboutPanel.gameObject.SetActive(state);
        optionsPanel.SetState(!state);
    }

    public void ShowNextLevelDialog(int num)
    {
        aboutPanel.SetActive(false);
        levelButtonsPanel.Hide();
        // Yes loads the level and starts play; either answer brings back the level list.
        dialogPanel.SetData(Localization.Get("Confirm.Anotherlevel"), () =>
        {
            Singleton<GameController>.Instance.LoadLevel(num);
            Singleton<GameController>.Instance.GameState = GameStates.Game;
            levelButtonsPanel.Show();
        }, () =>
        {
            levelButtonsPanel.Show();
        });
        dialogPanel.Show();
    }

    public void ShowExitDialog()
    {
        aboutPanel.SetActive(false);
        levelButtonsPanel.Hide();
        optionsPanel.Hide();
        // Yes quits the application; no brings back the level list.
        dialogPanel.SetData(Localization.Get("Confirm.Exit"), () =>
        {
            levelButtonsPanel.Show();
            Application.Quit();
        }, () =>
        {
            levelButtonsPanel.Show();
        });
        dialogPanel.Show();
    }

    void OnGameStateChanged(GameStates gameState)
    {
        menuPanels.gameObject.SetActive(gameState == GameStates.Menu);
        previewPanels.gameObject.SetActive(gameState == GameStates.Preview);
        // Every state other than Menu and Preview shows the game panels, including Loading,
        // LevelComplete, Hint and Logo.
        gamePanels.gameObject.SetActive(gameState != GameStates.Menu && gameState != GameStates.Preview);

    }

    void OnLevelLoaded()
    {
    }

    void OnStartLoading()
    {
    }
}
