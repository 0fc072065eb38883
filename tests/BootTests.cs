/*
 * Boots the first scenes and checks what start-up decides: the device type and language taken from
 * the system, the tk2d asset platform taken from the screen's longer side, and the splash delay,
 * which moves from Init to MainMenu in game time, so a stopped clock holds it. GameSettings values
 * are static, and the third test relies on an earlier value surviving start-up.
 */
using UnityEngine;
using Xunit;

public class BootTests
{
	[Fact]
	public void FirstSceneSetsUpAndLoadsMainMenuAfterTheSplash()
	{
		Scene.Clean("Init");
		SystemInfo.deviceType = DeviceType.Handheld;
		Application.systemLanguage = SystemLanguage.Japanese;
		Screen.width = 800; Screen.height = 600;
		var boot = Scene.Make("StartUp", null, typeof(StartUp), typeof(Init), typeof(SplashScreenDelay));
		boot.GetComponent<SplashScreenDelay>().timeDelay = 3;
		Host.EndScene();

		Assert.Equal(GameSettings.DeviceType.TACTILE_DEVICE, GameSettings.GameDeviceType);
		Assert.Equal(GameSettings.Language.JAPANESE, GameSettings.GameLanguage);
		Assert.Equal("1x", tk2dSystem.CurrentPlatform);
		// The splash was given a 3-second delay, so the level is still Init at 2.9 s and MainMenu
		// has loaded by 3.1 s.
		Host.Run(2.9f);
		Assert.Equal("Init", Application.loadedLevelName);
		Host.Run(0.2f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Theory]
	[InlineData(1023, 600, "1x")]
	[InlineData(600, 1024, "2x")]
	public void InitPicksThePlatformFromTheLongerSide(int width, int height, string platform)
	{
		Scene.Clean();
		Screen.width = width; Screen.height = height;
		Scene.Make("Init", null, typeof(Init));
		Host.EndScene();
		Assert.Equal(platform, tk2dSystem.CurrentPlatform);
	}

	[Fact]
	public void StartUpTreatsOtherDevicesAsMouseAndKeepsTheLanguageItDoesNotKnow()
	{
		Scene.Clean();
		SystemInfo.deviceType = DeviceType.Console;
		// Korean is set first so the test can see that French, a language start-up does not map,
		// leaves the stored language unchanged.
		GameSettings.GameLanguage = GameSettings.Language.KOREAN;
		Application.systemLanguage = SystemLanguage.French;
		Scene.Make("StartUp", null, typeof(StartUp));
		Host.EndScene();
		Assert.Equal(GameSettings.DeviceType.DESKTOP_DEVICE, GameSettings.GameDeviceType);
		Assert.Equal(GameSettings.Language.KOREAN, GameSettings.GameLanguage);
	}

	[Fact]
	public void SplashWaitsWhileTimeIsStopped()
	{
		Scene.Clean("Init");
		Scene.Make("Splash", null, typeof(SplashScreenDelay));
		// At time scale 0, ten seconds of host time add no game time, so the splash holds Init;
		// back at scale 1, 3.1 more seconds are enough for it to load MainMenu.
		Time.timeScale = 0;
		Host.Run(10f);
		Assert.Equal("Init", Application.loadedLevelName);
		Time.timeScale = 1;
		Host.Run(3.1f);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}
}
