/*
 * Shows a tutorial arrow at the cat machine's drag point, then fades it out. Start caches the
 * child border sprite and its child arrow sprite, then hides the object. ActiveArrow restores full
 * alpha, starts the arrow animation after 0.33 s and, after lifeTime seconds, sets faceOut so
 * Update lowers both alphas until the object hides.
 */
using System.Collections;
using UnityEngine;


public class TutorialPickCatArrow : MonoBehaviour
{
    private tk2dSprite borderArrowSprite;

    private tk2dSprite arrowSprite;

    public float speedFaceOut = 2f;

    public float lifeTime = 4f;

    private bool faceOut = false;

    // Use this for initialization
    void Start ()
    {
        borderArrowSprite = transform.GetChild(0).GetComponent<tk2dSprite>();
        arrowSprite = borderArrowSprite.transform.GetChild(0).GetComponent<tk2dSprite>();
        gameObject.SetActive(false);
	}
	
	// Update is called once per frame
	void Update ()
	{
        if (!GameManager.Instance.SetupInitLevel.tutorialMode)
        {
            // Deactivating also stops the running timers, and Update does not run again until the
            // object is reactivated.
            gameObject.SetActive(false);
        }

        if (faceOut)
        {
            // Alpha drops by speedFaceOut per second, so at the default of 2 the fade takes 0.5 s.
            borderArrowSprite.color = new Color(borderArrowSprite.color.r, borderArrowSprite.color.g,
               borderArrowSprite.color.b, borderArrowSprite.color.a - Time.deltaTime * speedFaceOut);

            arrowSprite.color = new Color(arrowSprite.color.r, arrowSprite.color.g, arrowSprite.color.b,
                arrowSprite.color.a - Time.deltaTime * speedFaceOut);

            if (borderArrowSprite.color.a <= 0)
            {
              gameObject.SetActive(false);
            }
        }
	}

    /// <summary>
    /// Relies on the sprite references set in Start.
    /// </summary>
    public void ActiveArrow()
    {
        // The fade is cleared and alpha reset to 1 below, so an arrow that already faded can be
        // shown again for lifeTime.
        transform.position = CatMachineControllerCampaign.Instance.dragPoint.position;
        faceOut = false;

        borderArrowSprite.color = new Color(borderArrowSprite.color.r, borderArrowSprite.color.g, 
            borderArrowSprite.color.b, 1f);

        arrowSprite.color = new Color(arrowSprite.color.r, arrowSprite.color.g, arrowSprite.color.b, 1f);

        borderArrowSprite.GetComponent<MeshRenderer>().enabled = true;
        arrowSprite.GetComponent<MeshRenderer>().enabled = true;

        StartCoroutine(TimerFirstAnimation());
        StartCoroutine(LifeTimer());
    }

    private IEnumerator LifeTimer()
    {
        yield return new WaitForSeconds(lifeTime);

        faceOut = true;
    }

    private IEnumerator TimerFirstAnimation()
    {
        yield return new WaitForSeconds(0.33F);

        borderArrowSprite.animation.Play("tutPickCatArrow");
    }

}
