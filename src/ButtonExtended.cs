/*
 * Extends the UI button so that each click plays a click sound and raises onClickId, and hovering
 * over an interactable button plays a hover sound. Awake finds the label among the button's
 * children and registers the click handler.
 */
using System;
using UnityEngine.UI;
using UnityEngine.EventSystems;

public class ButtonExtended : Button
{
    public Text buttonText;
    public Image iconImage;
    public Image iconImage2;
    public Image iconImage3;

    public int id;

    protected override void Awake()
    {
        base.Awake();

        buttonText = GetComponentInChildren<Text>();

        onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        Singleton<SoundsController>.Instance.PlaySound("ui_button_click");

        if (onClickId != null)
        {
            onClickId(id);
        }
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        base.OnPointerEnter(eventData);

        if (interactable)
        {
            Singleton<SoundsController>.Instance.PlaySound("ui_button_hover");
        }
    }

    /// <summary>
    /// Subscribers receive this button's id field, so one handler can tell many buttons apart.
    /// </summary>
    public event Action<int> onClickId;
}
