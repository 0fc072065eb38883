// The start: plays the engine's part for the game's first scene. One GameObject carries StartUp,
// Init and SplashScreenDelay, as the first scene does; frames run until the splash loads "MainMenu".
using System;
using UnityEngine;

public static class Program
{
	public static int Main()
	{
		Host.Reset("Init");
		var boot = new GameObject("StartUp");
		boot.AddComponent<StartUp>();
		boot.AddComponent<Init>();
		boot.AddComponent<SplashScreenDelay>();
		Host.EndScene();

		for (int frame = 0; frame < 1000 && Application.loadedLevelName != "MainMenu"; frame++)
			Host.Step(0.02f);

		Console.WriteLine("Device type: " + GameSettings.GameDeviceType);
		Console.WriteLine("Language: " + GameSettings.GameLanguage);
		Console.WriteLine("Sprite platform: " + tk2dSystem.CurrentPlatform);
		Console.WriteLine("Loaded level: " + Application.loadedLevelName);
		return Application.loadedLevelName == "MainMenu" ? 0 : 1;
	}
}
