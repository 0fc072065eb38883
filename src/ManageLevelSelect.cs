/*
 * Pages the level select through three groups, showing one group and its title at a time. The back
 * button is hidden on the first page and the next button on the last.
 */
using UnityEngine;

public class ManageLevelSelect : MonoBehaviour 
{
	
	public GameObject PreApocalypseLevels;
	public GameObject ApocalypseLevels;
	public GameObject PostApocalypseLevels;
	public GameObject ButtonNextLevels;
	public GameObject ButtonBackLevels;
	
	public tk2dTextMesh Title;
	
	/// <summary>
	/// The field is static, but Start resets it to 0, so the screen opens on the first group.
	/// </summary>
	private static int currentGroupLevels;
	// Use this for initialization
	void Start () {
		
		currentGroupLevels = 0;
		setupLevels();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void ChangeLevels(int increase)
	{
		// Any positive value moves forward one group, and zero or a negative value moves back one,
		// clamped to the range 0 to 2.
		if ( increase > 0 ) {
			if ( currentGroupLevels + 1 < 3 )
			{
				currentGroupLevels++;
				
			}
			else
				currentGroupLevels = 2;
		}else {
			if ( currentGroupLevels - 1 >= 0 )
			{
				currentGroupLevels--;
				
			}
			else
				currentGroupLevels = 0;
		}
		
		setupLevels();
	}
	
	private void setupLevels()
	{
		string TitleString = "";
		
		ButtonNextLevels.SetActive(true);
		ButtonBackLevels.SetActive(true);
		
		switch(currentGroupLevels)
		{
			case 0:
			PreApocalypseLevels.SetActive(true);
			ApocalypseLevels.SetActive(false);
			PostApocalypseLevels.SetActive(false);
			TitleString = "Level Select Pre-Apocalypse";
			
			ButtonBackLevels.SetActive(false);
			
			break;	
			
			case 1:
			PreApocalypseLevels.SetActive(false);
			ApocalypseLevels.SetActive(true);
			PostApocalypseLevels.SetActive(false);
			TitleString = "Level Select Apocalypse";
			
			break;	
			
			case 2:
			PreApocalypseLevels.SetActive(false);
			ApocalypseLevels.SetActive(false);
			PostApocalypseLevels.SetActive(true);
			TitleString = "Level Select Post Apocalypse";
			
			ButtonNextLevels.SetActive(false);
			
			break;	
		}
		
		Title.text = TitleString;
		
		// Commit pushes the new text into the tk2d text mesh so the title actually changes.
		Title.Commit();
	}
	

}
