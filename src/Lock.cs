/*
 * Keeps its animator disabled until Unlock enables it; with no animator set, both steps do
 * nothing.
 */
using UnityEngine;

public class Lock : MonoBehaviour
{
    public Animator meAnimator;

    void Awake()
    {
        if (meAnimator != null)
        {
            meAnimator.enabled = false;
        }
    }

    public void Unlock()
    {
        if (meAnimator != null)
        {
            meAnimator.enabled = true;
        }
    }
}
