/*
 * Exercises the main menu, the music and sound toggles, screen scaling and two debug scene loaders
 * through the test host. Each test builds its scene with a Scene helper and seeds PlayerPrefs or
 * static settings such as Time.timeScale, GameSettings or tk2dSystem.CurrentPlatform. It then
 * advances frames with Host and sends button messages by name. A scene load asked for by a click
 * shows in Application.loadedLevelName only after the following Host.Step, so each load is checked
 * one step later.
 */
using UnityEngine;
using Xunit;

public class MenuTests
{
	[Fact]
	public void MainMenuLoopsTheBigButtonOpensAndClosesCreditsAndLoadsTheChosenScene()
	{
		var back = Scene.MainMenu();
		var big = GameObject.Find("bigButton").GetComponent<BigButtonMainMenu>();
		// A bigButtonPress started by hand gives way to bigButtonLoop within a second.
		big.animation.Play("bigButtonPress");
		Host.Step();
		Assert.Equal("bigButtonPress", big.animation.playing);
		Host.Run(1f);
		Assert.Equal("bigButtonLoop", big.animation.playing);

		GameObject.Find("creditButton").SendMessage("OnCreditButtonClick");
		Assert.True(back.creditPanel.activeSelf);
		GameObject.Find("creditsPanel/backButton").SendMessage("OnBackButtonClick");
		Assert.False(back.creditPanel.activeSelf);

		// With the NameScene it starts with, the click keeps MainMenu loaded and leaves the
		// loading screen hidden.
		big.SendMessage("onBigButtonClick");
		Host.Step();
		Assert.False(big.loadingScreen.activeSelf);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		big.NameScene = "SelectLevel";
		// timeScale is zeroed first to show that the click restores it to 1 before the load.
		Time.timeScale = 0;
		big.SendMessage("onBigButtonClick");
		Assert.True(big.loadingScreen.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Host.Step();
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}

	[Fact]
	public void EscapeClosesCreditsOrElseQuitsAndIsIgnoredForASecondAfterEachPress()
	{
		var back = Scene.MainMenu();
		Host.Step();
		GameObject.Find("creditButton").SendMessage("OnCreditButtonClick");
		// Escape is fed as a key-up followed by a step. The first one closes the open credits.
		Host.KeyUp(KeyCode.Escape);
		Host.Step();
		Assert.False(back.creditPanel.activeSelf);

		// Within the second: the credits' back button still closes them, the menu neither acts nor quits.
		GameObject.Find("creditButton").SendMessage("OnCreditButtonClick");
		Host.Run(0.5f);
		Host.KeyUp(KeyCode.Escape);
		Host.Step();
		Assert.False(back.creditPanel.activeSelf);
		Host.KeyUp(KeyCode.Escape);
		Host.Step();
		Assert.False(Application.quitRequested);

		// This Escape comes about a second after the first one that acted and quits, though it is
		// only half a second after the ignored ones. So ignored presses do not restart the wait.
		Host.Run(0.5f);
		Host.KeyUp(KeyCode.Escape);
		Host.Step();
		Assert.True(Application.quitRequested);
	}

	[Fact]
	public void MenuTogglesLoadTheSavedMuteStateAndFlipIt()
	{
		Scene.MainMenu();
		// A value of 1 in Music or SoundEffect means muted. After the first step the globals and
		// the tk2d UI audio mute are on, both buttons show their Off sprites, and the GUICamera
		// source is silent.
		PlayerPrefs.SetInt("Music", 1);
		PlayerPrefs.SetInt("SoundEffect", 1);
		var music = GameObject.Find("MUSIC_BUTTON").GetComponent<ButtonMusicSoundEffect>();
		var sound = GameObject.Find("SOUNDEFFECT_BUTTON").GetComponent<ButtonMusicSoundEffect>();
		var source = GameObject.Find("GUICamera").GetComponent<AudioSource>();
		Host.Step();
		Assert.True(GameSettings.MuteMusic && GameSettings.isMuteSoundEffects && tk2dUIAudioManager.Instance.muteAudio);
		Assert.Equal(("buttonMusicOff", "buttonSoundOff"), (music.SpriteButton.spriteName, sound.SpriteButton.spriteName));
		Assert.False(source.isPlaying);

		// One click on each writes 0 to both keys, unmutes the UI audio, switches to the plain
		// sprites and starts the music. A second music click stops it.
		music.SendMessage("OnSoundMusicClick");
		sound.SendMessage("OnSoundMusicClick");
		Assert.Equal((0, 0), (PlayerPrefs.GetInt("Music"), PlayerPrefs.GetInt("SoundEffect")));
		Assert.False(tk2dUIAudioManager.Instance.muteAudio);
		Assert.Equal(("buttonMusic", "buttonSound"), (music.SpriteButton.spriteName, sound.SpriteButton.spriteName));
		Assert.True(source.isPlaying);
		music.SendMessage("OnSoundMusicClick");
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void InALevelTheMusicToggleDrivesTheSoundManagerWhichHonoursTheMuteFlags()
	{
		var manager = Scene.Level();
		var music = Scene.SoundButton(ButtonMusicSoundEffect.TypeButton.MUSIC_BUTTON, false, null);
		Host.Step();
		var source = GUICamera.instanceCamera.GetComponent<AudioSource>();
		// In a level the GUICamera source plays from the start, and one music click stops it and
		// writes 1 to Music.
		Assert.True(source.isPlaying);
		music.SendMessage("OnSoundMusicClick");
		Assert.False(source.isPlaying);
		Assert.Equal(1, PlayerPrefs.GetInt("Music"));
		Assert.Equal("buttonMusicOff", music.SpriteButton.spriteName);

		var clip = new AudioClip();
		// While music is muted, PlayMusic still assigns the clip to the source but does not start
		// it.
		manager.Sound_Manager.PlayMusic(clip);
		Assert.Same(clip, source.clip);
		Assert.False(source.isPlaying);
		GameSettings.isMuteSoundEffects = true;
		// PlaySoundEffect plays a one-shot only when isMuteSoundEffects is false, so lastOneShot
		// stays null while it is set.
		manager.Sound_Manager.PlaySoundEffect(clip);
		Assert.Null(source.lastOneShot);
		GameSettings.isMuteSoundEffects = false;
		manager.Sound_Manager.PlaySoundEffect(clip);
		Assert.Same(clip, source.lastOneShot);
		// Unmuting resumes the source, which now holds the new clip.
		music.SendMessage("OnSoundMusicClick");
		Assert.True(source.isPlaying);
	}

	[Fact]
	public void ScreenSetUpScalesFromTheScreenAndShowsTheFigures()
	{
		// At 1280x720 on the 2x platform, the tk2dCamera native resolution takes the screen size,
		// the anchor scales 1.7 and menus 1.5, and the text uses font_x2 at half scale. The debug
		// text then prints exactly these figures.
		Scene.ScreenSetUp(1280, 720);
		tk2dSystem.CurrentPlatform = "2x";
		Host.Step();
		var camera = GameObject.Find("GUICamera");
		Assert.Same(camera.GetComponent<Camera>(), GUICamera.instanceCamera);
		Assert.Equal((1280, 720), (camera.GetComponent<tk2dCamera>().nativeResolutionWidth, camera.GetComponent<tk2dCamera>().nativeResolutionHeight));
		Assert.Equal(1.7f, GameObject.Find("anchor").transform.localScale.x);
		Assert.Equal(1.5f, GameObject.Find("menus").transform.localScale.y);
		var text = GameObject.Find("text").GetComponent<tk2dTextMesh>();
		Assert.Equal((0.5f, "font_x2"), (text.scale.x, text.font?.name));
		Assert.Equal("w: 1280h: 720\nPlatform: 2x\nGUIResolutionController: 1.7 \n GUIResolutionMenus: 1.5",
			GameObject.Find("debug").GetComponent<tk2dTextMesh>().text);
	}

	[Theory]
	[InlineData(1600, 900, 2f, 2f, true)]
	[InlineData(720, 1280, 1.7f, 1f, false)]
	[InlineData(1024, 768, 1.1f, 1f, true)]
	[InlineData(1023, 600, 1f, 1f, false)]
	public void ScaleTiersAndTheX2FontFollowTheScreen(int width, int height, float gui, float menus, bool x2)
	{
		// The tiers by screen size are: 1600x900 gives 2 and 2 with the x2 font, and 1024x768
		// gives 1.1 and 1 with it. 1023x600 falls to 1 and 1 without it, and portrait 720x1280
		// gives 1.7 for the GUI but 1 for menus and no x2 font.
		Scene.ScreenSetUp(width, height);
		Host.Step();
		Assert.Equal(gui, GameObject.Find("anchor").transform.localScale.x);
		Assert.Equal(menus, GameObject.Find("menus").transform.localScale.x);
		Assert.Equal(x2, GameObject.Find("text").GetComponent<tk2dTextMesh>().font != null);
	}

	[Fact]
	public void DebugLoadersLoadTheirScene()
	{
		Scene.Clean("MainMenu");
		// TestScript loads its NameScene while L is held, and DebugLoadScene loads its scene field
		// on a Click message. Each load shows after the next step.
		Scene.Add<TestScript>("test").NameScene = "0_0_level";
		Host.KeyDown(KeyCode.L);
		Host.Step();
		Assert.Equal("0_0_level", Application.loadedLevelName);
		var debug = Scene.Add<DebugLoadScene>("debug");
		debug.scene = "SelectLevel";
		debug.SendMessage("Click");
		Host.Step();
		Assert.Equal("SelectLevel", Application.loadedLevelName);
	}
}
