/*
 * Shows the HUD infection bar with bronze and silver markers placed along it. The bar fills from
 * the infected count, bubbles spawn while it is past 20 percent, and a zero-padded coin count is
 * displayed. The target only changes while the level has a bronze count and at least one sim is
 * infected; otherwise the bar stays where it is.
 */
using UnityEngine;

public class InfectedBarController2_deprecated : MonoBehaviour 
{

	private float targetInfectAmount = -1;


	public tk2dClippedSprite infectedBar;
	
	public tk2dTextMesh infectedText;
	public tk2dTextMesh coinText;
	
	public Transform bronzeDiamond;
	public Transform silverDiamond;
	public Transform goldDiamond;
	
	private float widthBar;
	private float heightBar;
	private float xBar;
	
	public GameObject bubblePrefab;
	private float bubbleSpawnDelay = 0.4f;
	private float startTimerbubbleSpawnDelay = -1.0f;
	
	
	// Use this for initialization
	void Start () 
	{
		widthBar = infectedBar.GetBounds().size.x;
		heightBar = infectedBar.GetBounds().size.y;
		xBar = infectedBar.transform.position.x;
		
		// Each marker sits at half its threshold's share of the bar width, measured from the bar's
		// x. For example, width 200 with gold 20 and bronze 10 puts the marker 50 units to the
		// right.
		float posX = infectedBar.transform.position.x + (widthBar / GameManager.Instance.SetupInitLevel.NumberGoldInfected) * GameManager.Instance.SetupInitLevel.NumberBronzeInfected / 2;
		bronzeDiamond.position = new Vector3(posX, bronzeDiamond.position.y, bronzeDiamond.position.z);
		
		posX = infectedBar.transform.position.x + (widthBar / GameManager.Instance.SetupInitLevel.NumberGoldInfected) * GameManager.Instance.SetupInitLevel.NumberSilverInfected / 2;
		silverDiamond.position = new Vector3(posX, silverDiamond.position.y, silverDiamond.position.z);
		
		infectedBar.ClipRect = new Rect(-1, infectedBar.ClipRect.y, infectedBar.ClipRect.width, infectedBar.ClipRect.height);
	}
	
	// Update is called once per frame
	void Update () 
	{
		infectedText.text = "" + GameManager.Instance.NumberInfected;
		
		if ( GameManager.Instance.SetupInitLevel.NumberBronzeInfected > 0 && GameManager.Instance.NumberInfected > 0  ) {
			
			// Together with the next line this gives -0.5 plus infected / (2 × gold). So 10 of 20
			// gives -0.25, and reaching the gold count gives 0, a full bar.
			targetInfectAmount = -1 + ((float)(GameManager.Instance.NumberInfected)/(float)(GameManager.Instance.SetupInitLevel.NumberGoldInfected)) / 2;
			targetInfectAmount = targetInfectAmount + 0.5f;

							
			
			if ( startTimerbubbleSpawnDelay < 0 && infectedBar.ClipRect.x > - 0.8 ) {
				startTimerbubbleSpawnDelay = Time.time;	
			}
				
			if ( startTimerbubbleSpawnDelay > 0 && (startTimerbubbleSpawnDelay + bubbleSpawnDelay) < Time.time ) {
				startTimerbubbleSpawnDelay = Time.time;
				SpawnBubble();
			}	
		}

		// Dividing t by the gap keeps each step at Time.deltaTime / 2, until t reaches 1 and Lerp
		// lands on the target.
		float xPos = Mathf.Lerp(infectedBar.ClipRect.x, targetInfectAmount, Time.deltaTime * 1.0f / ( Mathf.Abs(infectedBar.ClipRect.x - targetInfectAmount) ) / 2.0f );											
		infectedBar.ClipRect = new Rect(xPos, infectedBar.ClipRect.y, infectedBar.ClipRect.width, infectedBar.ClipRect.height);
		
		
		// Pads coins to three digits, so 5 becomes 005.
		if ( GameManager.Instance.GameStats.LevelCoins < 10 )
			coinText.text = "00" + GameManager.Instance.GameStats.LevelCoins;
		else if ( GameManager.Instance.GameStats.LevelCoins < 100 )
			coinText.text = "0" + GameManager.Instance.GameStats.LevelCoins;
		else
			coinText.text = "" + GameManager.Instance.GameStats.LevelCoins;
		
		}
	
	private void SpawnBubble()
	{
		GameObject bubble = (GameObject) Instantiate(bubblePrefab, transform.position, Quaternion.identity);
		bubble.transform.parent = infectedBar.transform;
		// Picks a random x within the bar's visible width, widthBar × (1 + clip x), inset by a
		// margin scaled to the screen resolution.
		float width = -widthBar / 2 + Random.Range(10.0f*GUIResolutionController.multiplier, widthBar*(1+infectedBar.ClipRect.x) - 10.0f*GUIResolutionController.multiplier);
		float height = -heightBar / 2 + 5 + Random.Range(1, 5);
		bubble.transform.localPosition = new Vector3(width, height, -0.01f); 
		bubble.GetComponent<Bubble>().maxY 	= heightBar/2 - 5;
	}
	
	
}
