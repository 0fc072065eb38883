/*
 * Shows the child arrow only while a droppable cat is set and more than 100 units away, turning
 * this object's up axis to point from the cat toward this object.
 */
using UnityEngine;

public class DragCatIconArrow : MonoBehaviour 
{
	[System.NonSerialized]
	public Transform currentDroppableCat;

	public float angle;

	public GameObject child;

	// Use this for initialization
	void Start () 
	{
		child = transform.GetChild(0).gameObject;
		child.SetActive(false);
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (currentDroppableCat != null && Vector3.Distance(currentDroppableCat.position, transform.position) > 100)
		{
			child.SetActive(true);
			transform.up = transform.position - currentDroppableCat.position;
		}
		else
		{
			child.SetActive(false);
		}
	}
}
