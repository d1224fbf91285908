/*
 * A level-select form that pages through levels with next and previous buttons. FillTable labels
 * each button with its level number and marks completed levels. Open levels get a preview sprite,
 * and locked levels get a lock icon and cannot be clicked. The table is rebuilt when a page
 * changes and whenever the game enters the Menu state. Clicking a level while a box is loaded asks
 * for confirmation first; otherwise it loads the level and switches to Game.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelButtonsPanel : Form
{
    public ButtonExtended[] levelButtons;
    public Button nextButton;
    public Button prevButton;
    public Texture2D levelsTextures;
    public Sprite[] previewSprites;

    /// <summary>
    /// Page index; pages are 12 levels apart.
    /// </summary>
    int offset;

    void Awake()
    {
        foreach (var but in levelButtons)
        {
            but.onClickId += OnClickLevelButton;
        }

        nextButton.onClick.AddListener(OnClickNext);
        prevButton.onClick.AddListener(OnClickPrev);

        Singleton<GameController>.Instance.onGameStateChanged += OnGameStateChanged;
    }

    public void FillTable()
    {        
        // Next is enabled only at offsets 0 and 1, and previous only above 0, so offset stays
        // between 0 and 2.
        nextButton.interactable = offset < 2;
        prevButton.interactable = offset > 0;

        for (int i=0;i < levelButtons.Length; i++)
        {
            // Example: offset 1 and button 3 give level index 15, shown as "16".
            int cur = i + offset * 12;
            levelButtons[i].buttonText.text = string.Empty + (cur + 1);

            if(levelButtons[i].iconImage3 != null)
            {
                levelButtons[i].iconImage3.gameObject.SetActive(Singleton<GameController>.Instance.IsLevelComplete(cur));
            }
            levelButtons[i].id = cur;

            // Open only if the level exists (up to MaxLevel) and has been reached (up to
            // MaxOpenedLevel).
            if (cur <= GameController.MaxLevel && cur <= Singleton<GameController>.Instance.MaxOpenedLevel)
            {
                levelButtons[i].interactable = true;

                var previewImage = GetPreviewTry(cur);
                levelButtons[i].iconImage.gameObject.SetActive(previewImage != null);
                levelButtons[i].iconImage.sprite = previewImage;
                levelButtons[i].iconImage2.gameObject.SetActive(false);
            }
            else
            {
                levelButtons[i].interactable = false;
                levelButtons[i].iconImage.gameObject.SetActive(false);
                levelButtons[i].iconImage2.gameObject.SetActive(true);
            }
        }      
    }

    Sprite GetPreviewTry(int num)
    {
        // No preview when there is no box at this index.
        if (num >= Singleton<BoxesController>.Instance.boxes.Length || Singleton<BoxesController>.Instance.boxes[num] == null) return null;

        string name = Singleton<BoxesController>.Instance.boxes[num].gameObject.name;

        Sprite sprite = null;

        // Matches on the box GameObject's name; if several sprites share it, the last one wins.
        foreach(var s in previewSprites)
        {
            if (s.name == name) sprite = s;
        }

        return sprite;
    }

    void OnClickLevelButton(int id)
    {
        // A box already loaded means a level is in progress, so a confirm dialog is shown instead
        // of loading at once.
        if(Singleton<LevelsController>.Instance.CurrentBox != null)
        {
            Singleton<UIController>.Instance.ShowNextLevelDialog(id);
        }
        else
        {
            Singleton<GameController>.Instance.LoadLevel(id);
            Singleton<GameController>.Instance.GameState = GameStates.Game;
        }
    }

    void OnClickNext()
    {
        offset++;
        FillTable();
    }

    void OnClickPrev()
    {
        offset--;
        FillTable();
    }

    void OnGameStateChanged(GameStates state)
    {
        if(state == GameStates.Menu)
        {
            FillTable();
        }
    }
}
