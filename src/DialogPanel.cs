/*
 * A yes/no dialog form. SetData stores the message and two callbacks. Each button runs its
 * callback if one was given, then hides the panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class DialogPanel : Form
{
    public Text dialogText;
    public Button yesButton;
    public Button noButton;

    Action onYesClick;
    Action onNoClick;

    void Awake()
    {
        // Listeners are added once; later SetData calls only swap the stored actions.
        yesButton.onClick.AddListener(OnYesClick);
        noButton.onClick.AddListener(OnNoClick);
    }

    public void SetData(string message,Action yesAction,Action noAction)
    {
        dialogText.text = message;
        onYesClick = yesAction;
        onNoClick = noAction;
    }

    void OnYesClick()
    {
        if (onYesClick != null) onYesClick();
        Hide();
    }

    void OnNoClick()
    {
        if (onNoClick != null) onNoClick();
        Hide();
    }
}
