/*
 * Drives a toggle button for either music or sound effects. In the main menu, Start first loads
 * the saved mute flag from PlayerPrefsManager into GameSettings, and then shows the on or off
 * sprite. A click flips the flag, saves it, and pauses or resumes music. In the main menu it does
 * this on the GUI camera's AudioSource, and elsewhere through GameManager's Sound_Manager. It then
 * redraws the sprite.
 */
using UnityEngine;

public class ButtonMusicSoundEffect : MonoBehaviour 
{
	public enum TypeButton
	{
		MUSIC_BUTTON,
		SOUNDEFFECT_BUTTON,
	}
	
	public TypeButton TButton;
	public tk2dSlicedSprite SpriteButton;
	
	int idGraphicOn;
	int idGraphicOff;
	
	public UnityEngine.Camera GuiCamera;

	public bool IsMainMenu = false;

	private AudioSource musicSource;

	void Start () 
	{
		if(TButton == TypeButton.MUSIC_BUTTON)
		{
			idGraphicOn = SpriteButton.GetSpriteIdByName("buttonMusic");
			idGraphicOff = SpriteButton.GetSpriteIdByName("buttonMusicOff");
			if( IsMainMenu )
			{
				// The stored value must be read before setSpriteButton, so that the first sprite
				// shown matches the saved setting; outside the main menu GameSettings is used as
				// it stands.
				GameSettings.MuteMusic = PlayerPrefsManager.GetIsMusicMute();

				setSpriteButton();
				// musicSource is only assigned on this path, so on other screens PauseMusic and
				// ResumeMusic do nothing.
				musicSource = GuiCamera.transform.GetComponent<AudioSource>();
				if(musicSource != null && !GameSettings.MuteMusic )
				{
					musicSource.Play();
				}
			}
			else
			{
				setSpriteButton();
			}

			
		}
		else if( TButton == TypeButton.SOUNDEFFECT_BUTTON )
		{
			
			if( IsMainMenu )
			{
				GameSettings.isMuteSoundEffects = PlayerPrefsManager.GetIsSoundEffectMute();
				// The loaded sound-effect flag is passed on to the tk2d sound settings before the
				// sprite is drawn below.
				GameSettings.SetSoundEffecttk2d();
			}
			
			idGraphicOn = SpriteButton.GetSpriteIdByName("buttonSound");
			idGraphicOff = SpriteButton.GetSpriteIdByName("buttonSoundOff");
			setSpriteButton();
		}
	}
	
	void Update () {
		
	}

	/// <summary>
	/// The sprite is chosen from the current GameSettings flag, and a muted setting shows the "Off"
	/// graphic.
	/// </summary>
	private void setSpriteButton()
	{
		if(TButton == TypeButton.MUSIC_BUTTON)
		{
			if( GameSettings.MuteMusic )
			{
				SpriteButton.SetSprite(idGraphicOff);
			}
			else
			{
				SpriteButton.SetSprite(idGraphicOn);
			}
		}
		else if( TButton == TypeButton.SOUNDEFFECT_BUTTON )
		{
			if( GameSettings.isMuteSoundEffects )
			{
				SpriteButton.SetSprite(idGraphicOff);
			}
			else
			{
				SpriteButton.SetSprite(idGraphicOn);
			}
		}
	}

	public void PauseMusic()
	{
		if(musicSource != null)
		{
			// Both the source and its clip must exist, so a camera without a music clip is left
			// alone.
			if(musicSource.clip != null)
			{
				musicSource.Pause();
			}
		}

	}

	public void ResumeMusic()
	{
		if(musicSource != null)
		{
			if(musicSource.clip != null)
			{
				musicSource.Play();
			}
		}
	}

	private void OnSoundMusicClick()
	{
		if(TButton == TypeButton.MUSIC_BUTTON)
		{
			GameSettings.MuteMusic = !GameSettings.MuteMusic;
			PlayerPrefsManager.SetMusic( GameSettings.MuteMusic );

			if(IsMainMenu)
			{
				if( GameSettings.MuteMusic )
				{
					PauseMusic();
				}
				else
				{
					ResumeMusic();
				}
			}
			else
			{
				if(GameManager.Instance != null)
				{
					if( GameSettings.MuteMusic )
					{
						GameManager.Instance.Sound_Manager.PauseMusic();
					}
					else
					{
						GameManager.Instance.Sound_Manager.ResumeMusic();
					}
				}
			}
		}
		else if( TButton == TypeButton.SOUNDEFFECT_BUTTON )
		{
			GameSettings.SwitchSoundEffect();
		}

		// The redraw runs after the toggle, so the sprite reflects the new value.
		setSpriteButton();
	}
}
