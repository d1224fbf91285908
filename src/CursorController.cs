/*
 * Sets the mouse cursor each frame. It is reset to the visible normal cursor first. Then, only in
 * the Game state, a ray is cast from the main camera through the mouse. If it hits an interactive
 * element flagged for cursor highlight, or a chip tile of type Interactive or Solder, the hovered
 * cursor is used. The cursor is hidden while the right button is held or while the pressed
 * interactive element asks for that.
 */
using UnityEngine;

public class CursorController : Singleton<CursorController>
{
    public Texture2D normalCursor;
    public Texture2D hoveredCursor;

    protected override void Awake()
    {
        // Confined keeps the pointer inside the game window.
        Cursor.lockState = CursorLockMode.Confined;
        Cursor.SetCursor(normalCursor, Vector2.zero, CursorMode.Auto);
    }

    void Update()
    {
        // Reset on every frame so a hovered or hidden cursor from the last frame does not stay
        // when nothing calls for it.
        Cursor.visible = true;
        Cursor.SetCursor(normalCursor, Vector2.zero, CursorMode.Auto);

        if (Singleton<GameController>.Instance.GameState == GameStates.Game)
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;
            if (Physics.Raycast(ray, out hit))
            {
                bool haveCursor = false;

                var ie = hit.transform.GetComponent<InteractiveElement>();
                if(ie != null && ie.isInteractive && ie.isHightlightCursor)
                {
                    haveCursor = true;
                }

                var chipTile = hit.transform.GetComponent<ChipTile>();
                
                if(chipTile != null)
                {
                    if (chipTile.Type == ChipTileTypes.Interactive || chipTile.Type == ChipTileTypes.Solder)
                    {
                        haveCursor = true;
                    }
                }

                if(haveCursor)
                {
                    Cursor.SetCursor(hoveredCursor, Vector2.zero, CursorMode.Auto);
                }
            }

            // Checked even when the ray hits nothing, so right-dragging hides the cursor over
            // empty space too.
            if(Input.GetMouseButton(1) || (InteractiveElement.pressedElement != null && InteractiveElement.pressedElement.isHideCursor))
            {
                Cursor.visible = false;
            }
        }
    }
}
