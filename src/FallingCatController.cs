using UnityEngine;
using System.Collections;

/// <summary>
/// Decorative cat that falls at a constant speed and removes itself after timeLife seconds.
/// </summary>
public class FallingCatController : MonoBehaviour 
{
	public float fallingSpeed	=	250.0f;
	public float timeLife		=	3.0f; 
	// Use this for initialization
	void Start () 
	{
		StartCoroutine(TimerLife());
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.position		+=	Vector3.down * Time.deltaTime * fallingSpeed;
	}

	IEnumerator TimerLife()
	{
		yield return new WaitForSeconds(timeLife);
		
		Destroy(gameObject);
	}
}
