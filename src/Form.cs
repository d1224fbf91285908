/*
 * A base panel that shows or hides its GameObject and records the result in IsShown.
 */
using UnityEngine;

public class Form : MonoBehaviour
{
    public bool IsShown { get; private set; }

    public virtual void Show()
    {
        gameObject.SetActive(true);
        IsShown = true;
    }

    public virtual void Hide()
    {
        gameObject.SetActive(false);
        IsShown = false;
    }

    /// <summary>
    /// Lets a caller pass a flag, and still goes through any Show or Hide overrides.
    /// </summary>
    public void SetState(bool show)
    {
        if (show)
        {
            Show();
        }
        else
        {
            Hide();
        }
    }
}
