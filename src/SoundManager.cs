/*
 * Plays looping music and one-shot effects through the single AudioSource on the GUI camera, which
 * Start looks up. Until Start has run, the playback methods find no source and do nothing.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour 
{
	public Camera guiCamera;
	
	AudioSource musicSource;
	public AudioClip CurrentMusic;
	
	void Start ()	
	{
		guiCamera = GUICamera.instanceCamera;		
		musicSource = guiCamera.transform.GetComponent<AudioSource>();
	}	
	
	void Update () {}
		
	public void PlayMusic(AudioClip clip)
	{
		if (musicSource != null && clip != null)
		{
				CurrentMusic = clip;
				musicSource.clip = CurrentMusic;
				musicSource.loop = true;
				// The clip is assigned even when music is muted, so a later ResumeMusic can start
				// it; ResumeMusic itself does not check MuteMusic.
				if ( !GameSettings.MuteMusic ) { musicSource.Play(); }
        }
	}
	
	public void PauseMusic()
	{
		if (musicSource != null)
		{
			if (musicSource.clip != null)
			{
				musicSource.Pause();
			}
		}
	}
	
	public void ResumeMusic()
	{
		if (musicSource != null)
		{
			if (musicSource.clip != null)
			{
				musicSource.Play();
			}
		}
	}
	
	//Method for play sounds
	public void PlaySoundEffect (AudioClip soundEffect)
	{
			Debug.Log(" SOUND MANAGER: " + GameSettings.isMuteSoundEffects);
		if ( musicSource != null && soundEffect != null && !GameSettings.isMuteSoundEffects)
		{
			musicSource.PlayOneShot(soundEffect,GameSettings.VolumenSoundEffect);
		}
	}
}
