/*
 * Drops a falling cat at a random x within distance of this object every delayFallingCat seconds,
 * with some cats layered behind, slowed and shrunk.
 */
using UnityEngine;

public class FallingCatsController : MonoBehaviour 
{
	public GameObject fallingCatPrefab;

	public float distance					=	0.0f;
	public float delayFallingCat			=	1.0f;
	/// <summary>
	/// -1 means a spawn is due; otherwise this holds the last spawn time, and it resets to -1 once
	/// delayFallingCat has passed.
	/// </summary>
	float startTimeDelayFallingCat			=	-1;
	
	void Update () 
	{
		if (startTimeDelayFallingCat < 0)
		{
			startTimeDelayFallingCat	=	Time.time;
			float randomX				=	Random.Range(-distance, distance);
			// randOrder is 0, 1 or 2: it lowers the sorting order by that much, cuts speed by 75
			// per step and scales by 1, 0.75 or 0.5. At 250 speed, randOrder 2 gives 100.
			int randOrder				=	Random.Range(0, 3);
			GameObject temCatPre		=	(GameObject) Instantiate(fallingCatPrefab, 
														transform.position 
														+ Vector3.right * randomX 
														+ Vector3.forward, Quaternion.identity);

			temCatPre.GetComponent<tk2dSprite>().SortingOrder	-=	randOrder;
			temCatPre.GetComponent<FallingCatController>().fallingSpeed -= 75 * randOrder;

			if (0 < randOrder)
			{
				temCatPre.transform.localScale *= (1 - 0.25f * randOrder);
			}
		}

		if (startTimeDelayFallingCat + delayFallingCat < Time.time)
		{
			startTimeDelayFallingCat = -1;
		}
	}

	void OnDrawGizmos()
	{
		Gizmos.color	=	Color.yellow;
		Gizmos.DrawLine(transform.position, transform.position + Vector3.right * distance);
		Gizmos.DrawLine(transform.position, transform.position + Vector3.left * distance);

		Gizmos.DrawSphere(transform.position + Vector3.right * distance, 10);
		Gizmos.DrawSphere(transform.position + Vector3.left * distance, 10);
		
	}
}
