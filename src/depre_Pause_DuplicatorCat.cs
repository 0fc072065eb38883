/*
 * Picks one of three sitting animations at random and reapplies it by name every frame. A
 * coroutine started on enable waits a random delay, picks the next animation index, then starts
 * itself again, while Update maps that index to an animation name.
 */
using UnityEngine;
using System.Collections;

public class depre_Pause_DuplicatorCat : MonoBehaviour 
{
    float randomTime;
    float startTimer;
    float minTimeChangeRareIdle = 3;
    float maxTimeChangeRareIdle = 8;
    int currentAnimation = 0;
    SkeletonAnimation skeletonAnimation;

    void OnEnable()
    {
        skeletonAnimation = GetComponent<SkeletonAnimation>();
        skeletonAnimation.Initialize();
        // The float Range with max + 1 gives a delay between 3 and 9 seconds.
        randomTime = Random.Range(minTimeChangeRareIdle, maxTimeChangeRareIdle + 1);
        StartCoroutine(NextRareIdle());
    }
    void Update()
    {
        if (startTimer + randomTime < Time.time)
        {
            startTimer = Time.time;
            randomTime = Random.Range(minTimeChangeRareIdle, maxTimeChangeRareIdle + 1);
        }
        // Index 0 is the plain sitting idle.
        switch (currentAnimation)
        {
            case 0:
                skeletonAnimation.animationName = "sitIdle";
                break;
            case 1:
                skeletonAnimation.animationName = "sitIdle_lickBalls";
                break;
            case 2:
                skeletonAnimation.animationName = "sitIdle_lickLeg";
                break;
        }
    }
    IEnumerator NextRareIdle()
    {
        yield return new WaitForSeconds(Random.Range(minTimeChangeRareIdle, maxTimeChangeRareIdle + 1));
        // The integer Range excludes its upper bound, so the result is 0, 1 or 2.
        currentAnimation = Random.Range(0, 3);
        // Starting a fresh copy repeats the cycle with a new random delay each time.
        StartCoroutine(NextRareIdle());
    }
}
