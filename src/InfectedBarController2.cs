/*
 * Updates the HUD infection bars, the infected count and the coin counter each frame from
 * GameManager values. Each bar's clip x runs from -1 (empty) to 0 (full at the gold infected
 * count). Update moves each bar toward its target at a fixed rate. Once the main bar shows more
 * than 20 percent, bubbles spawn inside its visible part.
 */
using UnityEngine;

public class InfectedBarController2 : MonoBehaviour 
{

	private float targetInfectAmount = -1;
	private float targetTotalInfectAmount = -1;
	

	public tk2dClippedSprite infectedBar;
	public tk2dClippedSprite infectedBarDeadSims;
	
	public tk2dTextMesh infectedText;
	public tk2dTextMesh coinText;
	
	private float widthBar;
	private float heightBar;
	private float xBar;
	
	public GameObject bubblePrefab;
	private float bubbleSpawnDelay = 0.4f;
	private float startTimerbubbleSpawnDelay = -1.0f;
	
	
	// Use this for initialization
	void Start () 
	{
		// The bar size is read once here and reused by SpawnBubble to place bubbles.
		widthBar = infectedBar.GetBounds().size.x;
		heightBar = infectedBar.GetBounds().size.y;
		xBar = infectedBar.transform.position.x;
		
		float posX = infectedBar.transform.position.x + (widthBar / GameManager.Instance.SetupInitLevel.NumberGoldInfected) * GameManager.Instance.SetupInitLevel.NumberBronzeInfected / 2;
		
		posX = infectedBar.transform.position.x + (widthBar / GameManager.Instance.SetupInitLevel.NumberGoldInfected) * GameManager.Instance.SetupInitLevel.NumberSilverInfected / 2;
		
		// Both bars start empty.
		infectedBar.ClipRect = new Rect(-1, infectedBar.ClipRect.y, infectedBar.ClipRect.width, infectedBar.ClipRect.height);
		infectedBarDeadSims.ClipRect = new Rect(-1, infectedBar.ClipRect.y, infectedBar.ClipRect.width, infectedBar.ClipRect.height);
	}
	
	// Update is called once per frame
	void Update () 
	{
		infectedText.text = "" + GameManager.Instance.NumberInfected;
		
		// For example, 5 infected with a gold count of 20 gives -0.75. The second target uses the
		// total infected count in the same way.
		targetInfectAmount = -1 + ((float)(GameManager.Instance.NumberInfected)/(float)(GameManager.Instance.SetupInitLevel.NumberGoldInfected));
		targetTotalInfectAmount = -1 + ((float)(GameManager.Instance.TotalNumberInfected)/(float)(GameManager.Instance.SetupInitLevel.NumberGoldInfected));
		
		if ( GameManager.Instance.SetupInitLevel.NumberBronzeInfected > 0 && GameManager.Instance.NumberInfected > 0  ) {
			
			// The spawn timer starts only once the bar shows more than 20 percent; after that, one
			// bubble spawns every 0.4 seconds.
			if ( startTimerbubbleSpawnDelay < 0 && infectedBar.ClipRect.x > - 0.8 ) {
				startTimerbubbleSpawnDelay = Time.time;	
			}
				
			if ( startTimerbubbleSpawnDelay > 0 && (startTimerbubbleSpawnDelay + bubbleSpawnDelay) < Time.time ) {
				startTimerbubbleSpawnDelay = Time.time;
				SpawnBubble();
			}	
		}

		// Dividing t by the gap makes each step Time.deltaTime / 2 whatever the gap, so the bar
		// moves at half a unit per second. For example, a gap of 0.4 with deltaTime 0.02 gives t
		// 0.025 and a step of 0.01. When the gap is smaller than a step, t exceeds 1 and Lerp
		// clamps it, landing exactly on the target.
		float xPos = Mathf.Lerp(infectedBar.ClipRect.x, targetInfectAmount, Time.deltaTime * 1.0f / ( Mathf.Abs(infectedBar.ClipRect.x - targetInfectAmount) ) / 2.0f );									
		//barra degli infettati in base all numero di quelli da infettare.
		infectedBar.ClipRect = new Rect(xPos, infectedBar.ClipRect.y, infectedBar.ClipRect.width, infectedBar.ClipRect.height);
		
		//barra delle vite in base al numero di spettatori morti sul totale.
		xPos = Mathf.Lerp(infectedBarDeadSims.ClipRect.x, targetTotalInfectAmount, Time.deltaTime * 1.0f / ( Mathf.Abs(infectedBarDeadSims.ClipRect.x - targetTotalInfectAmount) ) / 2.0f );									
		infectedBarDeadSims.ClipRect = new Rect(xPos, infectedBar.ClipRect.y, infectedBar.ClipRect.width, infectedBar.ClipRect.height);
		
		
		// Pads coins to three digits: 7 shows as 007 and 42 as 042.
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
		// Picks an x inside the visible part of the bar, whose width is widthBar times (1 + clip
		// x), keeping a margin scaled by GUIResolutionController.multiplier.
		float width = -widthBar / 2 + Random.Range(10.0f*GUIResolutionController.multiplier, widthBar*(1+infectedBar.ClipRect.x) - 10.0f*GUIResolutionController.multiplier) + 10;
		// Random.Range with integer bounds returns 1 to 4, so bubbles start a few units above the
		// bar's bottom edge.
		float height = -heightBar / 2 + 5 + Random.Range(1, 5);
		bubble.transform.localPosition = new Vector3(width, height, -0.01f); 
		bubble.GetComponent<Bubble>().maxY 	= heightBar/2 - 5;
	}
	
	
}
