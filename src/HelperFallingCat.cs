/*
 * Drives a column of FallingCatNode objects that previews where a dragged cat will fall. It lays
 * out the nodes, follows the dragged cat's x position each frame, and raycasts down to set the
 * fall speed, the fade limit, and whether the preview shows a hit on an uninfected sim. Nodes read
 * speed, limitPosY, limitVisibleY and hitSim from this component every frame, and they call
 * GoLastPosition to move themselves back to the top.
 */
using UnityEngine;

public class HelperFallingCat : MonoBehaviour {

	public GameObject[] nodes;
	public Vector3 initialPos;

	public float offsetY = 60;
	public float speed = 1f;
	private float initialSpeed;
	[System.NonSerialized]
	public float limitPosY = 0f;
	public float limitVisibleY = 30f;
	public bool hitSim = false;

	private Transform transform;
	public Transform lastNode;

	void Start () {
		initialSpeed = speed;
		transform = GetComponent<Transform>();
		initialPos = transform.position;
		// nodes must not be empty. Node i is placed i * offsetY above the helper (0, 60, 120 with
		// the default offset), so the last array entry starts as the highest node.
		lastNode = nodes[nodes.Length - 1].transform;
		for (int i = 0; i < nodes.Length; i++) {
			nodes[i].transform.localPosition = Vector3.up * i * offsetY;
			FallingCatNode node = nodes[i].GetComponent<FallingCatNode>();
			node.helperFallingCat = this;
			node.speed = speed;
			node.limitPosY = limitPosY;
			node.limitVisibleY = limitVisibleY;

			// Even-indexed nodes start at minSize and odd ones at full size, so neighbouring nodes
			// pulse out of phase.
			if(i % 2 == 0){
				node.currentSize = node.minSize;
				node.Initialize();
			}else{
				node.Initialize();
			}
		}
	}

	void Update () {
		// The drag position is mapped from the GUI camera through screen space into the main
		// camera's world; only x is kept, y stays fixed and z is forced to -20.
		Vector3 targetPos = GUICamera.instanceCamera.camera.WorldToScreenPoint(DroppableBaseCat.currentPosition);
		Vector3 worldObjectPosition = Camera.main.ScreenToWorldPoint(targetPos);
		transform.position = new Vector3(worldObjectPosition.x, transform.position.y, -20);

		// The drag height is the default fade limit; DetectCollision may replace it later in the
		// same frame.
		limitVisibleY = worldObjectPosition.y;
		
		if(DroppableBaseCat.typeCatOnMachine != DroppableBaseCat.TypeCat.LOVE && DroppableBaseCat.typeCatOnMachine != DroppableBaseCat.TypeCat.BOMB){
			DetectCollision();
		}
	}

	private void DetectCollision(){
		// Reset every call, so a hit lasts only while the ray still finds a sim.
		hitSim = false;
		speed = initialSpeed;
		RaycastHit hit;
		 // With VariousHeights, the first thing the ray hits from 5000 above must be an open Crack
		 // that is not an exit, otherwise the limit becomes 360. If a sim's body collider is also
		 // hit and that sim is neither infecting nor infected, the limit moves to 125 above the
		 // sim and the speed rises by 1.75 times, so 1 becomes 1.75.
		 if(GameManager.Instance.SetupInitLevel.VariousHeights)
		 {		 	if(Physics.Raycast(transform.position + Vector3.up * 5000, Vector3.down, out hit, 10000) && hit.transform.tag == "Crack" && hit.transform.GetComponent<Crack>().IsOpen && hit.transform.GetComponent<Crack>().TypeCrack != Crack.TCrack.EXIT_CRACK)
		    {
		    	if(Physics.Raycast(transform.position + Vector3.up * 5000, Vector3.down, out hit, 10000, 1 << LayerMask.NameToLayer("bodyCollider"))){ 
		    	 if(!hit.transform.parent.GetComponent<SimController>().Stats.IsInfecting && !hit.transform.parent.GetComponent<SimController>().Stats.Infected){
					limitVisibleY = hit.transform.position.y + 125;
					hitSim = true;
				    speed = initialSpeed * 1.75f; 
				 }else{
				   limitVisibleY = limitPosY; 
				 }
		    	}else{
		    		limitVisibleY = limitPosY; 
		    	}
			 }else{
			 	limitVisibleY = 360;
			  }
		   }else{
		   	  // Without VariousHeights only the body-collider ray matters, and a miss leaves the
		   	  // drag height from Update as the limit.
		   	  if(Physics.Raycast(transform.position + Vector3.up * 5000, Vector3.down, out hit, 10000, 1 << LayerMask.NameToLayer("bodyCollider"))){ 
			  if(!hit.transform.parent.GetComponent<SimController>().Stats.IsInfecting && !hit.transform.parent.GetComponent<SimController>().Stats.Infected){
				limitVisibleY = hit.transform.position.y + 125;
				hitSim = true;
			    speed = initialSpeed * 1.75f; 
			  }else{
			    hitSim = false;
			    speed = initialSpeed; 
		    	}
			}else{
			    hitSim = false;
			    speed = initialSpeed; 
			}
		  }
	}

	public void GoLastPosition(Transform node){
		// Places the node offsetY above the current top and makes it the new top, so the nodes
		// take turns at the head of the column.
		node.position = lastNode.position + Vector3.up * offsetY;
		lastNode = node;
	}

	void OnDrawGizmos(){
		Gizmos.DrawLine(GetComponent<Transform>().position + Vector3.up * 5000, GetComponent<Transform>().position + Vector3.down * 1000);
	}
}
