// Stand-in for 2D Toolkit (tk2d): sprites, text meshes, the tk2d camera, UI items and UI layouts.
// Everything keeps its state (sprite id and name, colour, dimensions, clip rect, text, zoom...)
// and draws nothing. Only the members the game's scripts use are here.
using System.Collections.Generic;
using UnityEngine;

namespace tk2dRuntime
{
	// Stand-in for tk2d's interface of objects that must rebuild when a sprite collection changes.
	public interface ISpriteCollectionForceBuild
	{
		bool UsesSpriteCollection(tk2dSpriteCollectionData data);
		void ForceBuild();
	}
}

// Stand-in for tk2dSystem: the asset platform ("1x", "2x"...) that collections load.
public static class tk2dSystem
{
	public static string CurrentPlatform = "";
}

// Stand-in for a tk2d sprite collection asset. A collection with platform data keeps the
// platform it has loaded; ResetPlatformData drops it and loads tk2dSystem.CurrentPlatform.
public class tk2dSpriteCollectionData : MonoBehaviour
{
	public bool hasPlatformData;
	public string loadedPlatform;

	public void ResetPlatformData()
	{
		loadedPlatform = hasPlatformData ? tk2dSystem.CurrentPlatform : null;
	}
}

// Stand-in for a tk2d font asset; platform data behaves as in tk2dSpriteCollectionData.
public class tk2dFontData : MonoBehaviour
{
	public bool hasPlatformData;
	public string loadedPlatform;

	public void ResetPlatformData()
	{
		loadedPlatform = hasPlatformData ? tk2dSystem.CurrentPlatform : null;
	}
}

// Stand-in for tk2dBaseSprite, the base of every tk2d sprite: keeps state, draws nothing.
// Sprite ids are given out per sprite name, in the order names are first asked for, and stay the
// same for the whole run; id 0 is the sprite the scene set up, whose name is not known.
public class tk2dBaseSprite : MonoBehaviour
{
	static readonly List<string> spriteNames = new List<string> { null };

	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public bool FlipX;
	public int SortingOrder;
	public int spriteId;

	// Size of the sprite's image at scale 1, in world units (a sprite definition would give it;
	// the host sets it). Sliced sprites use their dimensions instead.
	public Vector2 spriteSize;

	public string spriteName { get { return spriteId > 0 && spriteId < spriteNames.Count ? spriteNames[spriteId] : null; } }

	public int GetSpriteIdByName(string name)
	{
		int id = spriteNames.IndexOf(name);
		if (id < 0)
		{
			spriteNames.Add(name);
			id = spriteNames.Count - 1;
		}
		return id;
	}

	public void SetSprite(int newSpriteId)
	{
		spriteId = newSpriteId;
	}

	public void SetSprite(string name)
	{
		spriteId = GetSpriteIdByName(name);
	}

	protected virtual Vector2 Size { get { return spriteSize; } }

	// Local bounds, centred on the sprite.
	public Bounds GetBounds()
	{
		Vector2 size = Size;
		return new Bounds(Vector3.zero, new Vector3(size.x * Mathf.Abs(scale.x), size.y * Mathf.Abs(scale.y), 0));
	}
}

// Stand-in for tk2dSprite.
public class tk2dSprite : tk2dBaseSprite { }

// Stand-in for tk2dSlicedSprite: a nine-sliced sprite drawn at the given dimensions.
public class tk2dSlicedSprite : tk2dBaseSprite
{
	public Vector2 dimensions;

	protected override Vector2 Size { get { return dimensions; } }
}

// Stand-in for tk2dClippedSprite: ClipRect is the shown part of the sprite, in 0..1 of its size.
public class tk2dClippedSprite : tk2dBaseSprite
{
	public Rect ClipRect = new Rect(0, 0, 1, 1);
}

// Stand-in for tk2dTextMesh: keeps text, colour, scale and font; Commit has no mesh to build.
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;
	public Vector3 scale = Vector3.one;
	public tk2dFontData font;

	public void Commit() { }
}

// Stand-in for tk2dSpriteAnimator: Play records the clip name, nothing is animated.
public class tk2dSpriteAnimator : MonoBehaviour
{
	public string playingClip;

	public void Play(string name)
	{
		playingClip = name;
	}
}

// Stand-in for tk2dCamera in pixel-perfect orthographic mode. The native resolution is fitted
// into the screen (scale = the smaller of screen/native on each axis, so a camera whose native
// resolution is the screen's has one world unit per pixel); ZoomFactor magnifies on top of that.
// The camera on the same object gets the matching orthographicSize.
public class tk2dCamera : MonoBehaviour
{
	public int nativeResolutionWidth = 960;
	public int nativeResolutionHeight = 640;

	float zoomFactor = 1f;

	public float ZoomFactor
	{
		get { return zoomFactor; }
		set { zoomFactor = value; UpdateCamera(); }
	}

	// The resolution the camera renders at: the screen's.
	public Vector2 TargetResolution { get { return new Vector2(Screen.width, Screen.height); } }

	// The visible area in world units, relative to the camera's position.
	public Rect ScreenExtents
	{
		get
		{
			float pixelsPerUnit = Mathf.Min((float)Screen.width / nativeResolutionWidth,
			                                (float)Screen.height / nativeResolutionHeight) * zoomFactor;
			float width = Screen.width / pixelsPerUnit, height = Screen.height / pixelsPerUnit;
			return new Rect(-width / 2, -height / 2, width, height);
		}
	}

	void Awake() { UpdateCamera(); }

	// The screen or the native resolution may have changed during the frame.
	void LateUpdate() { UpdateCamera(); }

	void UpdateCamera()
	{
		Camera cam = GetComponent<Camera>();
		if (cam != null)
			cam.orthographicSize = ScreenExtents.height / 2;
	}
}

// Stand-in for tk2dCameraAnchor: the scripts only look it up.
public class tk2dCameraAnchor : MonoBehaviour { }

// Stand-in for tk2dUIDragItem: isBtnActive is true while the item is held (the host sets it).
public class tk2dUIDragItem : MonoBehaviour
{
	public bool isBtnActive;
}

// Stand-in for tk2dUIAudioManager: the UI sound switch. Instance finds the scene's manager or
// makes one.
public class tk2dUIAudioManager : MonoBehaviour
{
	static tk2dUIAudioManager instance;

	public bool muteAudio;

	public static tk2dUIAudioManager Instance
	{
		get
		{
			if (instance == null)
				instance = FindObjectOfType<tk2dUIAudioManager>();
			if (instance == null)
				instance = new GameObject("tk2dUIAudioManager").AddComponent<tk2dUIAudioManager>();
			return instance;
		}
	}
}

// Stand-in for tk2dUILayout: a box (bMin, bMax) in the object's local space.
public class tk2dUILayout : MonoBehaviour
{
	public Vector3 bMin = Vector3.zero;
	public Vector3 bMax = Vector3.zero;

	// Takes the corners in world space and keeps them in local space.
	public void SetBounds(Vector3 pMin, Vector3 pMax)
	{
		Matrix4x4 worldToLocal = transform.worldToLocalMatrix;
		bMin = worldToLocal.MultiplyPoint(pMin);
		bMax = worldToLocal.MultiplyPoint(pMax);
		OnBoundsChanged();
	}

	protected virtual void OnBoundsChanged() { }
}

// Stand-in for tk2dUILayoutItem: one child of a layout container and how it is sized.
[System.Serializable]
public class tk2dUILayoutItem
{
	public bool fixedSize = false;
	public float fillPercentage = 0;
	public float sizeProportion = 1;
	public GameObject gameObj;
	public tk2dUILayout layout;
}

// Stand-in for tk2dUILayoutContainer: a layout that lays out its items again whenever its bounds
// change. innerSize is what the laid-out items take up.
public class tk2dUILayoutContainer : tk2dUILayout
{
	public Vector2 innerSize = Vector2.zero;
	public List<tk2dUILayoutItem> layoutItems = new List<tk2dUILayoutItem>();

	protected override void OnBoundsChanged()
	{
		DoChildLayout();
	}

	protected virtual void DoChildLayout() { }
}
