/*
 * On Start, plays the soundId sound at this object's transform.
 */
using UnityEngine;

public class PlayOnStart : MonoBehaviour
{

    public string soundId;

    void Start()
    {
        SoundsController.Play(soundId, transform);
    }
}
