/*
 * Ties an object's z to its y so that depth follows height within a floor. configPos optionally
 * clamps y to the floor's band and then derives z with clamp_z; it runs once in Start, every frame
 * in Update, or both, depending on the flags. The public static clamps read the floor limits from
 * the game settings.
 */
using UnityEngine;

public class ConfigZ : MonoBehaviour {

	public bool ConfigZObject = false;
	public bool UpdateZObject = false;
	public int Number_Floor = 0;
	public bool ClampingY = false;

	void Start () {
		// On levels with several heights, cats always start on floor 1.
		if(GetComponent<CatController>() != null && GameManager.Instance.SetupInitLevel.VariousHeights){
			Number_Floor = 1;
		}

		Number_Floor = Mathf.Clamp(Number_Floor,0,10);

		if(ConfigZObject){
			configPos();
		}
	}

	void Update () {
		if(UpdateZObject){
			configPos();
		}
	}

	private void configPos(){
		float limitY = transform.position.y;
		if(ClampingY){
			limitY = clamp_y(this.Number_Floor, limitY);
		}

		float limitZ = transform.position.z;
		limitZ = clamp_z(this.Number_Floor,limitY);

		transform.position = new Vector3(transform.position.x, limitY, limitZ);
	}

	public static float clamp_y(int numberFloor, float posY){
		float resultY = posY;
		float minY = GameManager.Instance.SimSetupSettings.ListFloorLimit[numberFloor,0];
		float maxY = GameManager.Instance.SimSetupSettings.ListFloorLimit[numberFloor,1];
		resultY = Mathf.Clamp(resultY,minY,maxY);
		return resultY;
	}

	/// <summary>
	/// Example: floor 1 with an upper y limit of 10 and posY 4 gives delta 6, so z = FarZSim − 6.
	/// That value is then clamped into a band WidthFloor wide, and the band shifts down by
	/// OffsetZFloor for each floor.
	/// </summary>
	public static float clamp_z(int numberFloor, float posY){
		float limitY = GameManager.Instance.SimSetupSettings.ListFloorLimit[numberFloor,1];
		float delta = limitY - posY;
		float extraZ = GameManager.Instance.SimSetupSettings.OffsetZFloor * numberFloor;
		float limitZ = GameManager.Instance.SimSetupSettings.FarZSim - delta;

		limitZ = Mathf.Clamp(limitZ, GameManager.Instance.SimSetupSettings.FarZ - GameManager.Instance.SimSetupSettings.WidthFloor - extraZ, GameManager.Instance.SimSetupSettings.FarZ - extraZ);
		return limitZ;
	}
}
