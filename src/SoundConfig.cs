/*
 * Serializable settings for one sound. They cover the clips, how a clip is chosen, delay, pitch
 * spread, looping, play-once, 2D or 3D, volume category, id and audible distance.
 */
using UnityEngine;
using System.Collections.Generic;

public enum SoundType
{
    Single = 1,
    Random = 2
}

[System.Serializable]
public class SoundConfig
{   
    public List<AudioClip> clips;       
    public float delay;
    /// <summary>
    /// A random pitch spread around 1: with 0.1, pitch falls between 0.9 and 1.1.
    /// </summary>
    public float pitch;    
    public bool isLoop;
    /// <summary>
    /// When set, SoundsController will not start this id while one with the same id is still
    /// active.
    /// </summary>
    public bool isOnceTime;
    public bool is3d;
    public bool isEnviroment;
    public string category;
    public string id = string.Empty;
    [Range(0,1)]
    public float volume = 1;

    public SoundType type = SoundType.Single;
    public float distance = 25;

    public SoundConfig(string category)
    {        
        this.category = category;
        // Adds one clip so that clips[0] exists for the Single type.
        clips = new List<AudioClip>() { new AudioClip() };
    }
   
}
