/*
 * A clickable object that drops straight down, with growing speed, until it lands on a stunnable
 * Sim or reaches YMax. It then spawns a particle cloud, hides its mesh, and after DelayParticle
 * destroys both the cloud and itself. Each falling frame it casts two 25-unit rays downward,
 * offset left and right. A hit on the "bodyCollider" layer whose parent lies at z between -38 and
 * -10 calls Stunned on that parent. A true result ends the fall there, and a false one stops all
 * further ray checks, so the object falls on to YMax.
 */
using UnityEngine;
using Spine;

public class FallObject : MonoBehaviour {
	//VARIABLES
	public bool IsFall=false;
	public float InitAcceleration = 5;
 	public float Speed;
	private Vector3 positionObject;
	public GameObject InteractiveIcon;
	private bool endFall = false;
	public float YMax;
	public float ZPosition = 0;
	private bool checkHit=true;
	public GameObject ParticleCloud;
	public float DelayParticle;
	private float timeUpdateParticle = 0;
	private GameObject instPC;
	public float offsetSideRaycastLeft=0;
	public float offsetSideRaycastRigth=0;
    public AudioClip FallSound;
	// Use this for initialization
	void Start () {
		// The object moves by writing positionObject, which keeps the z set here, rather than by
		// reading transform.position.
		positionObject = transform.position; 
		positionObject.z = ZPosition;
		transform.position = positionObject;
	}
	
	// Update is called once per frame
	void Update () {
		if(IsFall ==true){
			if(endFall ==false){
				if (transform.position.y > YMax ) {
						// The step is Speed * InitAcceleration * deltaTime, and InitAcceleration
						// grows by deltaTime each frame. Example: with Speed 10 and a starting
						// value of 5, it falls at 50 units/s at first and about 60 units/s a
						// second later.
						positionObject.y += Vector3.down.y * Speed * InitAcceleration * Time.deltaTime;
						transform.position =positionObject;
						InitAcceleration += Time.deltaTime;

					if(checkHit == true){
						RaycastHit hit;
					
						Vector3 auxPosRay = transform.position;
						auxPosRay.x -= offsetSideRaycastLeft;
						bool hitLeft = Physics.Raycast(auxPosRay,Vector3.down,out hit,25);
	
						RaycastHit hit2;
						Vector3 auxPosRay2 =transform.position;
						auxPosRay2.x += offsetSideRaycastRigth;
						bool hitRight = Physics.Raycast (auxPosRay2,Vector3.down,out hit2,25 );
						
						if (hitLeft == true || hitRight == true){
							RaycastHit finalHit = new RaycastHit();
							// If both rays hit, the left hit is used.
							if(hitLeft){
								finalHit = hit;
							}else if(hitRight){
								finalHit = hit2;
							}
						
							if(finalHit.transform.gameObject.layer == LayerMask.NameToLayer("bodyCollider")){
								if(finalHit.transform.parent.transform.position.z <= -10 && finalHit.transform.parent.transform.position.z >= -38){
									if(finalHit.transform.parent.GetComponent<SimController>().Stunned()){
										endFall = true;
										Vector3 auxPos = transform.position;
											auxPos.x = auxPos.x+0;
											auxPos.y = auxPos.y-30;
											auxPos.z = auxPos.z-10;
											instPC = Instantiate(ParticleCloud,auxPos,Quaternion.identity) as GameObject;
											MeshRenderer meshRenderer = transform.GetComponent<MeshRenderer>();
										meshRenderer.enabled = false;
									}else{
										// Once a Sim is hit but not stunned, ray checks stop for
										// the rest of the fall.
										checkHit = false;	
									}
								}
							}
						}
					}	
				} else {
					positionObject.y = YMax;
						transform.position =positionObject;
						Vector3 auxPos = transform.position;
						auxPos.x = auxPos.x + 0;
						auxPos.y = auxPos.y - 30;
						auxPos.z = auxPos.z - 10;
						instPC = Instantiate (ParticleCloud,auxPos,Quaternion.identity) as GameObject;
					    MeshRenderer meshRenderer = transform.GetComponent<MeshRenderer>();
						meshRenderer.enabled = false;

					endFall = true;
				}
			}else{
				// The cloud and this object are destroyed together once DelayParticle seconds have
				// passed after landing.
				timeUpdateParticle +=Time.deltaTime;
				if(timeUpdateParticle >= DelayParticle){
					Destroy(instPC);
					Destroy(gameObject);		
				}
			}
		}
	}

	private void OnItemClick(){
		// Only the first click counts. It removes the icon and plays FallSound.
		if(IsFall==false){
			IsFall=true;
			if(InteractiveIcon!=null){
				Destroy(InteractiveIcon);	
			}
			
            GameManager.Instance.Sound_Manager.PlaySoundEffect(FallSound);
		}
	}
	
	//Seeing debug rays because of the flat collider
	void OnDrawGizmos()
    {
        Gizmos.color = Color.yellow;
		Vector3 auxPosRay = transform.position;
		auxPosRay.x -= offsetSideRaycastLeft;
		Gizmos.DrawLine(auxPosRay,auxPosRay + Vector3.down*25);
		Vector3 auxPosRay2 =transform.position;
		auxPosRay2.x += offsetSideRaycastRigth;
		Gizmos.DrawLine (auxPosRay2,auxPosRay2 + Vector3.down*25);
    }
}
