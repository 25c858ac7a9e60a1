using UnityEngine;
using System;

/// <summary>
/// Plays a sound on a temporary object that is destroyed after the clip length.
/// </summary>
[Serializable]
public class SoundClip
{
	public	AudioClip audioClip;
	public	float audioVolume = 1.0f;
	public  bool  isPlayLoop;
	public  bool isPlayOnce;
	
	private AudioSource aSource;

	// Play Once Sound
	public virtual void PlayClipAt()
	{
		bool isFlag =  true;
		// Plays only when sound effects are on in ComData.
		if(audioClip != null && ComData.soundEffect == isFlag)
		{
			GameObject go = new GameObject("TempAudio");
			
			// create the source
			aSource = (AudioSource)go.AddComponent(typeof(AudioSource));
			aSource.clip = audioClip;
			aSource.volume = audioVolume;
			// A looping clip still stops when the object is destroyed after one clip length.
			aSource.loop = isPlayLoop;  
			
			// start the sound
			aSource.Play();
			
			// set the flag
			isPlayOnce = true;
			
			// destroy the object after the clip is done
			UnityEngine.Object.Destroy(go, audioClip.length);
			go = null;
		}
	}
	
	public virtual void PlayClipAt(Vector3 position)
	{
		bool isFlag =  true;
		if(audioClip != null && ComData.soundEffect == isFlag)
		{
			GameObject go = new GameObject("TempAudio");
			go.transform.position = position;
				
			// create the source
			aSource = (AudioSource)go.AddComponent(typeof(AudioSource));
			aSource.clip = audioClip;
			aSource.volume = audioVolume;
			aSource.loop = isPlayLoop;  
			
			// start the sound
			aSource.Play();
			
			// set the flag
			isPlayOnce = true;
			
			// destroy the object after the clip is done
			UnityEngine.Object.Destroy(go, audioClip.length);
			go = null;
		}
	}
	
	/// <summary>
	/// Stops only the most recent sound, since each play overwrites aSource.
	/// </summary>
	public virtual void Stop()
	{	
		if(aSource != null)
		{
			aSource.Stop();
			UnityEngine.Object.Destroy(aSource.gameObject);
			aSource = null;
		}
	}
}
