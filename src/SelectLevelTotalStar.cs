using UnityEngine;

public class SelectLevelTotalStar : MonoBehaviour 
{
	public tk2dTextMesh text01;
	
	public tk2dTextMesh[] currentStarsText;
	
	public SkeletonAnimation blackCat;
	public SkeletonAnimation magicCat;
	public SkeletonAnimation batCat;
	
	// Use this for initialization
	void Start () 
	{
		// Every text gets the same saved total, set once in Start and never refreshed.
		int total  = PlayerPrefsManager.GetTotalStars();
		
		for( int i = 0 ; i < currentStarsText.Length ; i ++ ) 
		{
			currentStarsText[ i ].text = total.ToString();
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}
}
