using UnityEngine;

/// <summary>
/// Sits on each sim. AttachCat is called when a cat infects the sim; from then on the cat rides on
/// the sim's head until the sim removes it (SimController.RemoveCat) or the cat is destroyed.
/// </summary>
public class CatAttacher : MonoBehaviour
{
	public GameObject cat;

	public void AttachCat(GameObject cat)
	{
		this.cat = cat;
	}

	void LateUpdate()
	{
		if (cat != null)
		{
			cat.transform.position = transform.position + Vector3.up * GetComponent<CharacterController>().height;
		}
	}
}
