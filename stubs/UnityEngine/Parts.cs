// Stand-in for the engine's cosmetic parts: cameras (with real orthographic screen math), renderers,
// legacy animation, audio and textures. They keep their state and draw or play nothing.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public float orthographicSize = 5f;

		public static Camera main
		{
			get
			{
				return GameObject.scene.Where(g => g.tag == "MainCamera" && g.activeInHierarchy)
					.Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);
			}
		}

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			// The mapping always treats the camera as orthographic and ignores its rotation,
			// unlike Unity, which uses the camera's actual projection.
			float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
			return new Vector3((p.x - c.x + halfWidth) / (2 * halfWidth) * Screen.width,
				(p.y - c.y + halfHeight) / (2 * halfHeight) * Screen.height, p.z - c.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float halfHeight = orthographicSize, halfWidth = orthographicSize * aspect;
			return new Vector3(c.x - halfWidth + p.x / Screen.width * 2 * halfWidth,
				c.y - halfHeight + p.y / Screen.height * 2 * halfHeight, c.z + p.z);
		}
	}

	public class Renderer : Component
	{
		public bool enabled = true;
	}

	public class MeshRenderer : Renderer { }

	public class Texture : Object { }
	public class Texture2D : Texture { }

	public class AnimationState
	{
		public string name;
		public float speed = 1f;
		public float time;
		public float length = 1f;
	}

	// Legacy animation: Play records the clip, which "plays" for its length in scaled time.
	public class Animation : Behaviour
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public string clip = "";
		public string playing;
		float playedAt;

		public AnimationState this[string name]
		{
			get
			{
				if (!states.TryGetValue(name, out AnimationState s)) states[name] = s = new AnimationState { name = name };
				return s;
			}
		}

		public bool isPlaying { get { return playing != null && Time.time - playedAt < this[playing].length; } }
		public bool Play() { return Play(clip); }
		public bool Play(string animation)
		{
			playing = animation;
			playedAt = Time.time;
			// Play reports success even for a clip that was never added, unlike Unity, which
			// returns false when the clip cannot be played.
			return true;
		}
		public void Stop() { playing = null; }
	}

	public class AudioClip : Object { }

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public bool isPlaying { get; private set; }
		public AudioClip lastOneShot;

		public void Play() { isPlaying = true; }
		public void Pause() { isPlaying = false; }
		public void Stop() { isPlaying = false; }
		public void PlayOneShot(AudioClip sound, float volumeScale = 1f) { lastOneShot = sound; }
	}
}
