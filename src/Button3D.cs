/*
 * A clickable 3D button on a box collider that shows one of three materials: disabled, enabled, or
 * hovered while the mouse is over it and the button is active. OnMouseOver stores the current time
 * and this button's hint in static properties that all buttons share, so they hold whichever
 * button was hovered last. A left click on an active button calls OnPress, which plays a click
 * sound and either opens the menu or reloads the current level. Subclasses override Awake and
 * OnPress to add their own behaviour.
 */
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public class Button3D : MonoBehaviour
{
    public Material enableMaterial;
    public Material hoveredMaterial;
    public Material disableMaterial;
    public Button3dActions buttonAction;

    private bool isActive;
    protected MeshRenderer meRenderer;
    public string hintText = string.Empty;

    public static float HoverTime { get; protected set; }
    public static string HintText { get; protected set; }

    /// <summary>
    /// Setting this also applies the enabled or disabled material, so callers never pick that
    /// material themselves.
    /// </summary>
    public bool IsActive
    {
        get
        {
            return isActive;
        }
        protected set
        {
            isActive = value;
            if (meRenderer != null)
            {
                meRenderer.sharedMaterial = isActive ? enableMaterial : disableMaterial;
            }
        }
    }

    protected virtual void Awake()
    {
        meRenderer = GetComponent<MeshRenderer>();
        // Runs after the renderer is fetched, so the enabled material is applied at start.
        IsActive = true;
    }

    void OnMouseOver()
    {
        HoverTime = Time.time;
        HintText = hintText;

        if (IsActive)
        {
            meRenderer.sharedMaterial = hoveredMaterial;

            if (Input.GetMouseButtonDown(0))
            {
                OnPress();
            }
        }
    }

    void OnMouseExit()
    {
        if (IsActive)
        {
            // Restores the hover material to the enabled one; an inactive button keeps its
            // disabled material.
            meRenderer.sharedMaterial = enableMaterial;
        }
    }

    protected virtual void OnPress()
    {
        SoundsController.Play("ui_button_click");

        if (buttonAction == Button3dActions.Pause)
        {
            Singleton<GameController>.Instance.GameState = GameStates.Menu;
        }

        // Custom matches neither check, so only the sound plays unless a subclass adds more.
        if (buttonAction == Button3dActions.Restart)
        {
            Singleton<GameController>.Instance.LoadLevel(Singleton<GameController>.Instance.LevelNum);
        }
    }

    public enum Button3dActions
    {
        Custom,
        Restart,
        Pause
    }
}
