using UnityEngine;

public class MultiTapTracker{//intended to track things that are "tap-like" but may use multiple fingers, i.e., "two finger taps"
    public int index;
    public Vector2 lastPos;
    public int count = 0;
    /// <summary>
    /// -1 means no tap has been recorded yet.
    /// </summary>
    public float lastTapTime = -1;
    public int fingerCount = 1;
    
    public MultiTapTracker(int ind){
        index = ind;
    }
}
