/*
 * Scrolls two clipped sprites downward in an endless loop: the sprite chosen by barrier01Down
 * moves at speedScroll units per second, the other stays height units below it, and Scroll wraps
 * and clips each sprite by its local y.
 */
using UnityEngine;

public class BarrierScroll : MonoBehaviour
{
    public float speedScroll = 75;
    private float height = 217;
    private bool barrier01Down = true;
    public tk2dClippedSprite barrier01;
    public tk2dClippedSprite barrier02;
	// Use this for initialization
	void Start ()
    {

	}
	
	// Update is called once per frame
	void Update ()
    {
        //Move.........
        if (barrier01Down)
        {   
            barrier01.transform.position += Vector3.down * Time.deltaTime * speedScroll;
            barrier02.transform.position = barrier01.transform.position - Vector3.up * height;
        }
        else
        {
            barrier02.transform.position += Vector3.down * Time.deltaTime * speedScroll;
            barrier01.transform.position = barrier02.transform.position - Vector3.up * height;
        }
        Scroll(barrier01);
        Scroll(barrier02);
	}

    private void Scroll(tk2dClippedSprite barrier)
    {
        //if is out
        if (barrier.transform.localPosition.y <= -height)
        {
            barrier.transform.localPosition = new Vector3(0.0f, height, 0.0f);
            barrier.ClipRect = new Rect(0, 1, 1, 0);

            // The wrapped sprite becomes the leader, so the next Update positions the other sprite
            // relative to it.
            barrier01Down = !barrier01Down;
        }
        //showing.........
        if (barrier.transform.localPosition.y > 0.0f)
        {
            // For example, at y = 108.5 the visible height is 1 - 108.5 / 217 = 0.5.
            barrier.ClipRect = new Rect(0, 0, 1, 1 - barrier.transform.localPosition.y / height);
        }
        else
        {
            // For example, at y = -108.5 the rect starts at 0.5, trimming the lower half.
            barrier.ClipRect = new Rect(0, -barrier.transform.localPosition.y / height, 1, 1);
        }
    }
}
