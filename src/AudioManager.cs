/*
 * Plays background music on the object's own audio component, one-shot effects at world positions,
 * and a siren on a source it adds itself. Awake sets the shared isSound flag, and Start then
 * creates the siren source and starts the opening track. AudioPlayEffect maps each SOUND_EFFECT to
 * its clip and volume. PlaySiren starts the siren at full volume; it fades out either through the
 * StopSirenDecrease coroutine or through _StopSirenDecrease called each frame, and StopSiren ends
 * both and restores the volume.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class AudioManager : MonoBehaviour
{
    public bool canSound = true;
    public bool canDecreaseSiren = true;
    //배경음악
    [System.NonSerialized]
    public static bool isSound = true;

    public AudioClip BGM_GameStart;
    public AudioClip BGM_GameBoost;

    public AudioClip m_Audio_front_col;
    public float m_Volume_front_col = 1.0f;
    public AudioClip m_Audio_side_col;
    public float m_Volume_side_col = 1.0f;
    public AudioClip m_Audio_move;
    public float m_Volume_move = 1.0f;
    public AudioClip m_Audio_jump;
    public float m_Volume_jump = 1.0f;
    public AudioClip m_Audio_jump_landing;
    public float m_Volume_jump_landing = 1.0f;
    public AudioClip m_Audio_sliding;
    public float m_Volume_sliding = 1.0f;
    public AudioClip m_AudioSiren;
    public float m_VolumeSiren = 1.0f;
    public float m_SirenStopTime = 5f;
    public AudioClip m_AudioRelay;
    public float m_VolumeRelay = 1.0f;
	
    private float sirenTime;
    private AudioSource sirenAudioSource;
    
    public virtual void Awake() { 
        // canSound can only be narrowed: a false inspector value stays false, while a true one
        // takes ComData.soundBGM; the result goes into the static isSound, which every instance
        // shares.
        if (canSound) canSound = ComData.soundBGM;
		isSound = canSound;
	}
 
	public virtual void Start()
    {
		initSound();
		// Unity runs Awake before Start, so isSound already reflects the settings here.
		audio.mute = !isSound;
        // When the component plays its clip on awake, the opening track is left to it; otherwise
        // it is started here.
        if (!audio.playOnAwake) playStartBGM ();
	}

	public virtual void playStartBGM()
    {
        // 배경음악 재생
        audio.Stop();
        audio.clip = BGM_GameStart;
        if (isSound || ComData.soundBGM)
			audio.Play();
	}

	public virtual void playboosterBGM()
    {
        // 배경음악 재생
        audio.Stop();
        audio.clip = BGM_GameBoost;
        if (isSound || ComData.soundBGM){
			audio.Play();
		}
	}

	public virtual void ToggleBGM(bool isToggle)
    {
		// Muting leaves the clip running, so unmuting resumes at the current playback point rather
		// than restarting.
		audio.mute = !isToggle;
	}	

	public virtual void initSound()
    {
        // Without a siren clip, no source is created, and the siren calls do nothing.
        if (m_AudioSiren) {
            sirenAudioSource = (AudioSource) gameObject.AddComponent("AudioSource");
            sirenAudioSource.Stop();
            sirenAudioSource.clip = m_AudioSiren;
            sirenAudioSource.loop = false;
            sirenAudioSource.playOnAwake = false;
        }

	}

	public virtual void AudioPlayEffect(SOUND_EFFECT audioType, Vector3 position)
    {
        switch(audioType) {
            case( SOUND_EFFECT.FRONT_COL ): { if (m_Audio_front_col) PlayAudio(m_Audio_front_col, position, m_Volume_front_col);
                break;}
            case( SOUND_EFFECT.SIDE_COL ): { if (m_Audio_side_col) PlayAudio(m_Audio_side_col, position, m_Volume_side_col);
                break;}
            case( SOUND_EFFECT.MOVE ): { if (m_Audio_move) PlayAudio(m_Audio_move, position, m_Volume_move);
                break;}
            case( SOUND_EFFECT.JUMP ): { if (m_Audio_jump) PlayAudio(m_Audio_jump, position, m_Volume_jump);
                break;}
            case( SOUND_EFFECT.LANDING ): { if (m_Audio_jump_landing) PlayAudio(m_Audio_jump_landing, position, m_Volume_jump_landing);
                break;}
            case( SOUND_EFFECT.SLIDING ): { if (m_Audio_sliding) PlayAudio(m_Audio_sliding, position, m_Volume_sliding);
                break;}
            case( SOUND_EFFECT.SIREN ): { PlaySiren();
                break;}
            // No clip check here because PlayAudio itself skips a null clip.
            case( SOUND_EFFECT.RELAY ): { PlayAudio(m_AudioRelay, position, m_VolumeRelay);
                break;}
        }
	}

	public virtual void PlayAudio(AudioClip audioEffect, Vector3 position, float volume)
    {
        // 음향효과 재생
        if (audioEffect != null && ComData.soundEffect)
			AudioSource.PlayClipAtPoint(audioEffect, position, volume); //오브젝트 각각으로 Play 되는 것이 아니라 Unreal의 AudioVolume과 같은 기능
	}

    public virtual void PlaySiren()
    {
        // Zeroing sirenTime also leaves _StopSirenDecrease idle, and setting the volume undoes any
        // partial fade.
        sirenTime = 0;
        if(ComData.soundEffect && sirenAudioSource) {
            StopCoroutine("CheckSiren");
            sirenAudioSource.Play();
            sirenAudioSource.volume = m_VolumeSiren;
        }
    }

    public virtual IEnumerator StopSirenDecrease() {
        if(canDecreaseSiren && ComData.soundEffect && sirenAudioSource) {
            // Example: with m_SirenStopTime 5 and volume 1, CheckSiren sets the volume to
            // sirenTime/5 while sirenTime falls by 2 per second, so the siren stops after about
            // 2.5s; the StopCoroutine after 5s only acts if the loop is still running.
            sirenTime = m_SirenStopTime;
            StartCoroutine("CheckSiren", 0.01f);
            yield return new WaitForSeconds(m_SirenStopTime);
            StopCoroutine("CheckSiren");
        }
    }

    public virtual IEnumerator CheckSiren() {
        // If m_SirenStopTime is 0, sirenTime starts at 0, the loop is skipped and the siren stops
        // at once.
        while (sirenTime > 0) {
            sirenAudioSource.volume = m_VolumeSiren * (sirenTime/m_SirenStopTime);
            yield return null;
            // The factor of two makes this fade twice as fast as _StopSirenDecrease.
            sirenTime -= Time.deltaTime * 2;
        }
        StopSiren();
    }

    public virtual void _StopSirenDecrease() {
        // Meant to be called once per frame, and only acts while a fade is running. Example:
        // sirenTime 5, stop time 5, a 0.1s frame leaves 4.9 and a volume of 0.98.
        if(canDecreaseSiren && sirenTime > 0) {
            sirenTime -= Time.deltaTime;
            if(sirenTime > 0 ) {
                // A zero stop time would divide by zero, so the siren is cut and its volume reset
                // instead.
                if (m_SirenStopTime > 0)
                    sirenAudioSource.volume = m_VolumeSiren * (sirenTime/m_SirenStopTime);
                else {
                    sirenTime = 0;
                    sirenAudioSource.Stop();
                    sirenAudioSource.volume = m_VolumeSiren;
                }
            }
            else {
                StopSiren();
            }
            
        }
    }

    public virtual void StopSiren() {
        sirenTime = 0;
        // Returns early when no siren clip was set, since then no source was created.
        if (!sirenAudioSource) return;
        sirenAudioSource.Stop();
        sirenAudioSource.volume = m_VolumeSiren;
    }
	
}
