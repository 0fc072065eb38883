// Stand-in for the Spine runtime (namespace Spine) and its engine component SkeletonAnimation
// (global namespace, as the scripts use it without a using directive). No skeleton is loaded or
// drawn: the component keeps its settings and its AnimationState records what was set to play.
using System.Collections.Generic;
using UnityEngine;

namespace Spine
{
	// Stand-in for Spine's TrackEntry: the animation playing on one track.
	public class TrackEntry
	{
		public string animationName;
		public bool loop;
	}

	// Stand-in for Spine's AnimationState: records the animation set on each track.
	public class AnimationState
	{
		readonly Dictionary<int, TrackEntry> tracks = new Dictionary<int, TrackEntry>();

		public TrackEntry SetAnimation(int trackIndex, string animationName, bool loop)
		{
			var entry = new TrackEntry { animationName = animationName, loop = loop };
			tracks[trackIndex] = entry;
			return entry;
		}

		public void ClearTrack(int trackIndex)
		{
			tracks.Remove(trackIndex);
		}

		public TrackEntry GetCurrent(int trackIndex)
		{
			TrackEntry entry;
			return tracks.TryGetValue(trackIndex, out entry) ? entry : null;
		}
	}
}

// Stand-in for Spine's SkeletonAnimation component. Setting animationName is how a script asks
// for an animation: the next Update starts it on track 0 with the current loop setting.
public class SkeletonAnimation : MonoBehaviour
{
	public string animationName;
	public bool loop;
	public float timeScale = 1f;
	public Spine.AnimationState state;

	string startedAnimation;

	public void Initialize()
	{
		state = new Spine.AnimationState();
		startedAnimation = null;
	}

	void Awake()
	{
		Initialize();
	}

	void Update()
	{
		if (state == null)
			Initialize();
		if (animationName == startedAnimation)
			return;
		if (string.IsNullOrEmpty(animationName))
			state.ClearTrack(0);
		else
			state.SetAnimation(0, animationName, loop);
		startedAnimation = animationName;
	}
}
