/*
 * Drives the in-game HUD: the skip panel with its timed fill, the fading hint panel, the sliding
 * next-level panel and the level number label. Start wires the buttons and subscribes to the
 * GameController events. Update polls GameController every frame for the state, the level number
 * and the load time. A LevelComplete state starts the next-level panel sliding up, and a new level
 * load makes it slide back down and hide.
 */
using UnityEngine;
using UnityEngine.UI;

public class ScreenUI : Singleton<ScreenUI>
{
    /// <summary>
    /// Seconds after LoadLevelTime before skipping is allowed.
    /// </summary>
    const float canSkipTime = 150;

    public GameObject skipPanel, hintPanel, nextLevelPanel;
    public Button skipButton, hintButton, nextLevelButton;
    public Text hintText, skipText, levelNumText;
    public Image fillImage;
    public CanvasGroup hintCanvasGroup;
    public LogoScreen logoScreen;

    /// <summary>
    /// Direction flag for the next-level panel: true slides it up into view, and false slides it
    /// down and then hides it.
    /// </summary>
    bool showNextLevel = false;

    void Start()
    {
        hintButton.onClick.AddListener(HideHint);
        skipButton.onClick.AddListener(Singleton<GameController>.Instance.SkipLevel);
        if (nextLevelButton != null)
        {
            nextLevelButton.onClick.AddListener(OnClickNextLevel);
        }


        Singleton<GameController>.Instance.onGameStateChanged += GameStateChanged;
        Singleton<GameController>.Instance.onStartLevelLoading += OnStartLevelLoad;

        skipPanel.gameObject.SetActive(false);
        hintPanel.gameObject.SetActive(false);
        nextLevelPanel.gameObject.SetActive(false);
    }

    void Update()
    {
        if (nextLevelPanel.activeSelf)
        {
            if (showNextLevel)
            {
                // Rises at 200 units per second from -130 and clamps at 0, which takes about 0.65
                // seconds.
                if (nextLevelPanel.GetComponent<RectTransform>().anchoredPosition.y < 0)
                {
                    nextLevelPanel.transform.Translate(0, 200 * Time.deltaTime, 0);

                    if (nextLevelPanel.GetComponent<RectTransform>().anchoredPosition.y >= 0)
                    {
                        nextLevelPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, 0);
                    }
                }
            }
            else
            {
                // Once it reaches -130, the panel is pinned there and deactivated, which ends this
                // animation.
                if (nextLevelPanel.GetComponent<RectTransform>().anchoredPosition.y > -130)
                {
                    nextLevelPanel.transform.Translate(0, -200 * Time.deltaTime, 0);

                    if (nextLevelPanel.GetComponent<RectTransform>().anchoredPosition.y <= -130)
                    {
                        nextLevelPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -130);
                        nextLevelPanel.gameObject.SetActive(false);
                    }
                }
            }
        }

        if (hintPanel.gameObject.activeSelf)
        {
            if (hintCanvasGroup.alpha < 1)
            {
                // Fades in over about half a second after ShowHint resets alpha to 0.
                hintCanvasGroup.alpha += 2 * Time.deltaTime;
            }
        }

        // The skip panel only shows during play and only for levels 0 to 34.
        skipPanel.gameObject.SetActive(Singleton<GameController>.Instance.GameState == GameStates.Game && Singleton<GameController>.Instance.LevelNum < 35);

        skipButton.interactable = Time.time - Singleton<GameController>.Instance.LoadLevelTime > canSkipTime;

        // Fills as time passes, e.g. 75 seconds after load gives 75 / 150 = 0.5, and skipping is
        // still locked until the value passes 1.
        fillImage.fillAmount = (Time.time - Singleton<GameController>.Instance.LoadLevelTime) / canSkipTime;

        string textLevelNum = string.Empty;
        if (Singleton<GameController>.Instance.GameState == GameStates.Game)
        {
            textLevelNum = (Singleton<GameController>.Instance.LevelNum + 1).ToString();
            if (Singleton<GameController>.Instance.LevelNum + 1 < 10)
            {
                // Pads to two digits: LevelNum 4 shows "05".
                textLevelNum = "0" + textLevelNum;
            }
            if (Singleton<GameController>.Instance.LevelNum >= GameController.MaxLevel)
            {
                // At or past MaxLevel no number is produced, and the label below then keeps its
                // last text.
                textLevelNum = string.Empty;
            }
        }

        if (levelNumText != null && textLevelNum != string.Empty)
        {
            levelNumText.text = "- " + textLevelNum + " -";
        }

    }

    public void ShowHint(string text)
    {
        // Moves the game into the Hint state until HideHint returns it to Game.
        Singleton<GameController>.Instance.GameState = GameStates.Hint;
        hintText.text = text;
        hintCanvasGroup.alpha = 0;
        hintPanel.gameObject.SetActive(true);
    }

    void GameStateChanged(GameStates state)
    {
        if (state == GameStates.LevelComplete)
        {
            showNextLevel = true;
            nextLevelPanel.gameObject.SetActive(true);
            nextLevelPanel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0, -130);
        }

        // Any state change hides the skip tooltip that OnHoverSkipButton may have shown.
        skipText.gameObject.SetActive(false);
    }

    void OnStartLevelLoad()
    {
        // Reverses the panel, so Update slides it down and deactivates it.
        showNextLevel = false;
    }

    void HideHint()
    {
        hintPanel.gameObject.SetActive(false);
        Singleton<GameController>.Instance.GameState = GameStates.Game;
    }

    public void OnHoverSkipButton(bool state)
    {
        skipText.gameObject.SetActive(state);
    }

    void OnClickNextLevel()
    {
        // Ignores clicks until GameController reports the level completed.
        if (Singleton<GameController>.instance.IsLevelCompleted)
        {
            Singleton<GameController>.Instance.LoadLevel(Singleton<GameController>.Instance.LevelNum + 1);
        }
    }
}
