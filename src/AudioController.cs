using UnityEngine;

[System.Serializable]
public class AudioController : MonoBehaviour
{
    [System.NonSerialized]
	public static SOUND_MOTO soundMoto = SOUND_MOTO.STOP;
    public AudioClip audioMotoRun;
    public float volumeMotoRun = 1;
    public AudioClip audioMotoBooster;
    public float volumeMotoBooster = 1;
    public AudioClip audioMotoSpeedup;
    public float volumeMotoSpeedup = 1;

    /// <summary>
    /// One source per SOUND_MOTO value, indexed by the enum's integer value, including STOP which
    /// gets no clip.
    /// </summary>
    private int motoEnumSize = System.Enum.GetValues(typeof(SOUND_MOTO)).Length;
    private AudioSource[] audioSources;

    public AudioController()
    {
        audioSources = new AudioSource[motoEnumSize];
    }
        
    /// <summary>
    /// Defaults the state to RUN, then polls: the current state's loop is started, unless already
    /// playing, every half second from 1s, and all loops are silenced every second from 2s while
    /// the state is STOP.
    /// </summary>
    public virtual void Start ()
    {
        initSound();
        soundMoto = SOUND_MOTO.RUN;
        if (typeof(ComData) != null) {
            if(ComData.soundEffect) {
                InvokeRepeating("AudioPlayMoto", 1, 0.5f);
                InvokeRepeating("AudioStopMoto", 2, 1);
            }
        }
    }

    public virtual void initSound()
    {
        // setup audiosource
        AudioClip[] audioClips = new AudioClip[motoEnumSize];
        audioClips[(int)SOUND_MOTO.RUN] = audioMotoRun;
        audioClips[(int)SOUND_MOTO.BOOSTER] = audioMotoBooster;
        audioClips[(int)SOUND_MOTO.SPEEDUP] = audioMotoSpeedup;
        // Each source is added to this GameObject, so calling this twice doubles the sources and
        // leaves the first set orphaned but still attached.
        for (int i = 0; i < motoEnumSize; i++) {
            audioSources[i] = (AudioSource) gameObject.AddComponent("AudioSource");
            audioSources[i].Stop();
			audioSources[i].clip = audioClips[i];
			audioSources[i].loop = true;
			audioSources[i].playOnAwake = false;
		}
	}

	public virtual void AudioPlayMoto()
    {
        if ( typeof(ComData) != null && !ComData.soundEffect) return;
        // Stopping every other source first guarantees at most one engine loop plays; the active
        // clip keeps looping and is only started when it is not already playing.
        for (int i = 0; i < motoEnumSize; i++) if (i != (int)soundMoto) audioSources[i].Stop();
        switch (soundMoto) {
        case (SOUND_MOTO.RUN):
            if (!audioSources[(int)SOUND_MOTO.RUN].isPlaying) audioSources[(int)SOUND_MOTO.RUN].Play();
            // Volume is reapplied on each call, so Inspector changes take effect on the next tick.
            audioSources[(int)SOUND_MOTO.RUN].volume = volumeMotoRun;
            break;
        case (SOUND_MOTO.BOOSTER):
            if (!audioSources[(int)SOUND_MOTO.BOOSTER].isPlaying) audioSources[(int)SOUND_MOTO.BOOSTER].Play();
            audioSources[(int)SOUND_MOTO.BOOSTER].volume = volumeMotoBooster;
            break;
        case (SOUND_MOTO.SPEEDUP):
            if (!audioSources[(int)SOUND_MOTO.SPEEDUP].isPlaying) audioSources[(int)SOUND_MOTO.SPEEDUP].Play();
            audioSources[(int)SOUND_MOTO.SPEEDUP].volume = volumeMotoSpeedup;
            break;
        }
	}

    /// <summary>
    /// Needed because AudioPlayMoto has no STOP case: it stops everything but plays nothing, and
    /// this repeats that stop on its own timer.
    /// </summary>
    public virtual void AudioStopMoto()
    {
        if (soundMoto == SOUND_MOTO.STOP) {
            for (int i = 0; i < motoEnumSize; i++) audioSources[i].Stop();
        }
    }
}
