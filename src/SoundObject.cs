/*
 * A pooled audio player. SetCofig stops the source and loads a config into it: clip, loop, pitch,
 * 3D blend, linear rolloff and volume. Volume is the config volume times the sound or environment
 * volume from the options, times a modifier. When options change, the volume is worked out again
 * from the new values. Once the source is not playing, Update returns the object to
 * SoundsController's pool.
 */
using UnityEngine;

[RequireComponent(typeof(AudioSource))]
public class SoundObject : MonoBehaviour 
{
    private AudioSource source;
    public SoundConfig Config { get; private set; }
    /// <summary>
    /// A multiplier set by ChangeVolume; it stays in use when the options change.
    /// </summary>
    private float mod = 1;

	void Awake () 
    {
        source = GetComponent<AudioSource>();
        
        Singleton<OptionsController>.Instance.onOptionsChanged += OnOptionsApplied;
	}	
	
	public void SetCofig(SoundConfig config)
    {
        source.Stop();
        Config = config;

        if (config.type == SoundType.Single)
        {
            // Single always uses the first clip; Random picks evenly among all clips.
            source.clip = config.clips[0];
        }
        if(config.type == SoundType.Random)
        {
            source.clip = config.clips[UnityEngine.Random.Range(0, config.clips.Count)];
        }

        source.loop = config.isLoop;
        // Example: config volume 0.5, sound volume 0.8 and modifier 1 give a source volume of 0.4.
        source.volume = config.volume * (Config.isEnviroment ? Singleton<OptionsController>.Instance.CurrentOptions.enviromentVolume : Singleton<OptionsController>.Instance.CurrentOptions.soundVolume) * mod;
        source.pitch = UnityEngine.Random.Range(1 - config.pitch, 1 + config.pitch);
        source.panStereo = 0.1f;
        source.maxDistance = config.distance;
        source.rolloffMode = AudioRolloffMode.Linear;
        // A blend of 1 is fully 3D; 0 ignores position.
        source.spatialBlend = Config.is3d ? 1 : 0;
    }

    public void Play()
    {
        if (Config.delay == 0) source.Play();
        else source.PlayDelayed(Config.delay);
    }

    void Update()
    {
        if (!source.isPlaying)
        {
            Singleton<SoundsController>.Instance.FreeObject(this);
        }
    }

    public void Stop()
    {
        source.Stop();
    }

    public void ChangeVolume(float val)
    {
        if (source == null) return;

        // The volume is rebuilt from the base values rather than the current one, so repeated
        // calls do not stack.
        var volume = Config.volume * (Config.isEnviroment ? Singleton<OptionsController>.Instance.CurrentOptions.enviromentVolume : Singleton<OptionsController>.Instance.CurrentOptions.soundVolume);
        source.volume = volume * val;
        mod = val;
    }

    void OnOptionsApplied(OptionsData optionsConfig)
    {
        if (source == null) return;

        source.volume = Config.volume * (Config.isEnviroment ? optionsConfig.enviromentVolume : optionsConfig.soundVolume) * mod;
    }
}
