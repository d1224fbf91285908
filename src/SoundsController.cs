/*
 * Plays sounds by id using a pool of SoundObjects. Objects are popped from the idle stack, or
 * created when it is empty. Each one is added to the active list, set up from the config looked up
 * in SoundsManager, then played. The position and parent overloads place the object before it
 * plays. FreeObject stops a sound and parks it inactive under this controller, then moves it from
 * the active list back to the stack.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SoundsController : Singleton<SoundsController>
{
    
	/// <summary>
	/// Idle objects ready for reuse; activeSounds holds those handed out.
	/// </summary>
	Stack<SoundObject> objects;
    List<SoundObject> activeSounds;

    public static SoundObject Play(string soundId)
    {
        return Instance.PlaySound(soundId);
    }

    public static SoundObject Play(string soundId, Vector3 v)
    {
        return Instance.PlaySound(soundId, v);
    }

    public static SoundObject Play(string soundId, Transform t)
    {
        return Instance.PlaySound(soundId, t);
    }

	void Awake () {
        objects = new Stack<SoundObject>();
        activeSounds = new List<SoundObject>();
	}

    SoundObject GetObject()
    {
        SoundObject s;

        if (objects.Count > 0)
        {
            s = objects.Pop();
        }
        else
        {
            // New objects are created only when no idle one is left, so the pool grows to the
            // largest number of sounds playing at once.
            GameObject go = new GameObject("SoundObject", typeof(SoundObject));
            s = go.GetComponent<SoundObject>();
        }

        activeSounds.Add(s);
        return s;
    }

    public void FreeObject(SoundObject sound)
    {
        sound.Stop();
        // Moving it back under the controller detaches it from any transform it followed while
        // playing.
        sound.transform.SetParent(transform);
        sound.gameObject.SetActive(false);
        activeSounds.Remove(sound);
        objects.Push(sound);
    }

    SoundObject PlaySound(string soundId, bool isPlay)
    {
        var config = Singleton<SoundsManager>.Instance.GetConfigById(soundId);

        if(config == null)
        {
            Debug.LogWarning("Can't find sound: "+soundId);
            return null;
        }

        // Returns null when a play-once sound with this id is already active.
        if (config.isOnceTime && activeSounds.Find((s)=>s.Config.id == config.id) != null)
        {
            return null;
        }

        SoundObject sound = GetObject();
        sound.SetCofig(config);
        sound.gameObject.SetActive(true);
        // The position and parent overloads pass false so they can place the object before it
        // starts.
        if(isPlay) sound.Play();

        return sound;
    }

    public SoundObject PlaySound(string soundId)
    {
        return PlaySound(soundId,true);        
    }

    public SoundObject PlaySound(string soundId, Vector3 position)
    {
        var sound = PlaySound(soundId, false);

        if (sound == null) return null;

        sound.transform.position = position;

        sound.Play();

        return sound;
    }

    public SoundObject PlaySound(string soundId, Transform t)
    {
        var sound = PlaySound(soundId, false);

        if (sound == null) return null;

        // Parents the sound to the target so it follows it.
        sound.transform.parent = t;
        sound.transform.localPosition = Vector3.zero;
        sound.Play();

        return sound;
    }
}
