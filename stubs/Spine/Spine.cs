// Stand-in for the Spine runtime: its engine component SkeletonAnimation (global namespace, as the
// scripts use it) and its namespace Spine, which two scripts import. No skeleton is loaded or drawn:
// the component keeps the animation the scripts asked for and its speed.
using UnityEngine;

namespace Spine
{
	// Stand-in for the runtime's animation state; nothing in the scripts calls it, they only import
	// the namespace.
	public class AnimationState { }
}

public class SkeletonAnimation : MonoBehaviour
{
	public string animationName;
	public float timeScale = 1f;

	// Builds the skeleton from its data; there is none to build here.
	public void Initialize() { }
}
