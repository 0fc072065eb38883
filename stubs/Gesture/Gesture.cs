// Stand-in for the touch-gesture plug-in: a small working replacement. BasicDetector feeds it the
// touches and mouse presses of each frame; it raises the events the scripts subscribe to: a tap
// (onTouchE, onMouse1DownE), a drag with one touch or a held mouse button (onDraggingE) and a
// pinch with two touches (onPinchE).
using UnityEngine;

public delegate void PositionHandler(Vector2 pos);
public delegate void DraggingHandler(DragInfo dragInfo);
public delegate void PinchHandler(PinchInfo pinchInfo);

// A drag step: where the finger or pointer is, and how far it moved since the last step.
public class DragInfo
{
	public Vector2 pos;
	public Vector2 delta;

	public DragInfo(Vector2 pos, Vector2 delta)
	{
		this.pos = pos;
		this.delta = delta;
	}
}

// A pinch step: how much the distance between the two touches changed since the last step
// (positive when they move apart).
public class PinchInfo
{
	public float magnitude;

	public PinchInfo(float magnitude)
	{
		this.magnitude = magnitude;
	}
}

public static class Gesture
{
	public static event PositionHandler onTouchE;
	public static event PositionHandler onMouse1DownE;
	public static event DraggingHandler onDraggingE;
	public static event PinchHandler onPinchE;

	static bool dragging;
	static Vector2 lastPos;
	static float lastPinchDistance = -1;

	public static void OnTouchDown(Vector2 pos)
	{
		if (onTouchE != null)
			onTouchE(pos);
		StartDrag(pos);
		if (Input.touchCount >= 2)
			lastPinchDistance = PinchDistance();
	}

	public static void OnTouch(Vector2 pos)
	{
		if (Input.touchCount >= 2)
			Pinch();
		else
			Drag(pos);
	}

	// A lifted finger ends the pinch and the drag; a finger left on screen drags on from where it is.
	public static void OnTouchUp(Vector2 pos)
	{
		dragging = false;
		lastPinchDistance = -1;
	}

	public static void OnMouse1Down(Vector2 pos)
	{
		if (onMouse1DownE != null)
			onMouse1DownE(pos);
		StartDrag(pos);
	}

	public static void OnMouse1(Vector2 pos) { Drag(pos); }

	public static void OnMouse1Up(Vector2 pos) { dragging = false; }

	public static void OnMouse2Down(Vector2 pos) { StartDrag(pos); }

	public static void OnMouse2(Vector2 pos) { Drag(pos); }

	public static void OnMouse2Up(Vector2 pos) { dragging = false; }

	static void StartDrag(Vector2 pos)
	{
		dragging = true;
		lastPos = pos;
	}

	// While held: the move since the last step; the first step only notes where it is.
	static void Drag(Vector2 pos)
	{
		if (!dragging)
		{
			StartDrag(pos);
			return;
		}
		Vector2 delta = new Vector2(pos.x - lastPos.x, pos.y - lastPos.y);
		lastPos = pos;
		if ((delta.x != 0 || delta.y != 0) && onDraggingE != null)
			onDraggingE(new DragInfo(pos, delta));
	}

	// Called for each touch of the frame; only the first call sees a change of distance.
	static void Pinch()
	{
		float distance = PinchDistance();
		if (lastPinchDistance >= 0 && distance != lastPinchDistance && onPinchE != null)
			onPinchE(new PinchInfo(distance - lastPinchDistance));
		lastPinchDistance = distance;
	}

	static float PinchDistance()
	{
		Touch[] touches = Input.touches;
		return Vector2.Distance(touches[0].position, touches[1].position);
	}
}
