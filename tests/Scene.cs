// The host's part for the tests: a clean engine, and the scene objects a job's scene would hold.
// Tests run one at a time because the engine's state is static.
using System;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class Scene
{
	/// <summary>A clean engine, prefs and clock, with the level of that name loaded and its objects not yet awake.</summary>
	public static void Clean(string level = "Test")
	{
		Host.Reset(level);
		PowerUpNinja.powerUpNinjaActived = false;
		GameSettings.MuteMusic = false;
		GameSettings.isMuteSoundEffects = false;
	}

	/// <summary>A GameObject with these components, under the parent if one is given.</summary>
	public static GameObject Make(string name, Transform parent = null, params Type[] components)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.parent = parent;
		foreach (var type in components) go.AddComponent(type);
		return go;
	}

	public static T Add<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent, typeof(T)).GetComponent<T>();
	}
}
