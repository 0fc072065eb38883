/*
 * Drops an object when clicked. The fall ends when the object reaches YMax, or when a downward ray
 * finds a sim whose Stunned() returns true. Either way a dust cloud is spawned and the object is
 * destroyed, and the cloud is removed DelayParticle seconds later. OnItemClick sets IsFall, and
 * Update drives the whole fall from that flag. positionObject holds the working position carried
 * from frame to frame.
 */
using UnityEngine;

public class Brick : MonoBehaviour {

	public float Speed;
    public float RotationSpeed;
    public bool IsFall = false;

	private Vector3 positionObject;
	private Quaternion rotationObject;

    public GameObject InteractiveIcon;
    public float InitAcceleration = 5.0f;
    public float YMax;

    private bool endFall = false;
    private bool checkHit = true;

    public float ZPosition;
    public GameObject ParticleCloud;
    public float DelayParticle;
    private float timeUpdateParticle = 0;
    private GameObject instPC;
	
	public float offsetSideRaycastLeft = 0.0f;
	public float offsetSideRaycastRigth = 0.0f;


    
    public GameObject ObjectToFall;

    public AudioClip FallBrickSound;

		
	// Use this for initialization
	void Start ()
	{
			// The falling object keeps this snapshot's x for the whole fall, with z replaced by
			// ZPosition, because Update writes positionObject back each frame.
			positionObject = ObjectToFall.transform.position;
			rotationObject = ObjectToFall.transform.rotation;
            positionObject.z = ZPosition;
            transform.position = positionObject;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (IsFall){
            if (endFall == false) {
                if (ObjectToFall.transform.position.y > YMax) {
                    // Speed is scaled by InitAcceleration, which grows by one per second of
                    // falling, so the drop speeds up. For example, Speed 10 with InitAcceleration
                    // 5 moves 50 units per second at the start.
                    positionObject.y = positionObject.y + Vector3.down.y * Speed * InitAcceleration * Time.deltaTime;
					
					ObjectToFall.transform.position = positionObject;
                    InitAcceleration = InitAcceleration + Time.deltaTime;

                    rotationObject.z = rotationObject.z - RotationSpeed * Time.deltaTime;
                    
					ObjectToFall.transform.rotation = rotationObject;

                    // Once a ray finds a sim whose Stunned() is false, checkHit turns false and
                    // the object falls on to YMax with no further checks.
                    if (checkHit) {
						Vector3 posRaycastLeft = ObjectToFall.transform.position;
						posRaycastLeft.x -=  offsetSideRaycastLeft;
										
						RaycastHit hitLeft;
						bool hasLeftHit = Physics.Raycast(posRaycastLeft, Vector3.down, out hitLeft, 25.0f);
						
						Vector3 posRaycastRight = ObjectToFall.transform.position;
						posRaycastRight.x += offsetSideRaycastRigth;
						
						RaycastHit hitRight;
						bool hasRightHit = Physics.Raycast(posRaycastRight, Vector3.down, out hitRight, 25.0f);
						
						// When both rays hit, the left one is used.
						if (hasLeftHit || hasRightHit) {
							
							RaycastHit hit = new RaycastHit();
							
							if (hasLeftHit) {
								hit = hitLeft;
							}
							else if (hasRightHit) {
								hit = hitRight;
							}
							
							// Only a collider on the bodyCollider layer whose parent sits between
							// z -38 and -10 counts as a sim hit.
							if ((hit.transform.gameObject.layer == LayerMask.NameToLayer("bodyCollider")) && ((hit.transform.parent.transform.position.z <= -10) && (hit.transform.parent.transform.position.z >= -38))) {
								
								if ( hit.transform.parent.GetComponent<SimController>().Stunned() ) {
                                	endFall = true;
								
                                	// The cloud spawns 30 units below the object's last position
                                	// and 10 units lower on z.
                                	positionObject = ObjectToFall.transform.position;
                                	positionObject.x = positionObject.x + 0;
                                	positionObject.y = positionObject.y - 30;
                                	positionObject.z = positionObject.z - 10;
								
                                	instPC = Instantiate(ParticleCloud, positionObject, Quaternion.identity) as GameObject;
                                
								Destroy(ObjectToFall);
								} else {
									checkHit = false;
								}
                            }
                        }
                    }



                }
                else {
                    // Clamps to YMax so the object never ends below it, then ends the fall the
                    // same way a sim hit does.
                    positionObject.y = YMax;
                    ObjectToFall.transform.position = positionObject;

                    endFall = true;

                    positionObject = ObjectToFall.transform.position;
                    positionObject.x = positionObject.x + 0;
                    positionObject.y = positionObject.y - 30;
                    positionObject.z = positionObject.z - 10;

                    instPC = Instantiate(ParticleCloud, positionObject, Quaternion.identity) as GameObject;                    
					
					Destroy(ObjectToFall);
                }
            }
            else {
                // This timer only runs after the fall has ended, so DelayParticle counts from the
                // cloud's spawn.
                timeUpdateParticle = timeUpdateParticle + Time.deltaTime;
				
                if (timeUpdateParticle >= DelayParticle) {
					Destroy(instPC);
                }

            }
           
            
        }

    }

	void OnItemClick(){
        // Only the first click counts; later clicks find IsFall already set and do nothing.
        if (!IsFall) {
            IsFall = true;
                
			if (InteractiveIcon != null)
				Destroy(InteractiveIcon);
			
            GameManager.Instance.Sound_Manager.PlaySoundEffect(FallBrickSound);
        }
    }
	
	
	/// <summary>
	/// Draws the same two 25-unit downward rays in the editor, so the side offsets can be tuned by
	/// eye.
	/// </summary>
	void OnDrawGizmos()
	{
		if(ObjectToFall != null)
		{
			Gizmos.color = Color.yellow;
			
			Vector3 posRaycastLeft = ObjectToFall.transform.position;
			posRaycastLeft.x -= offsetSideRaycastLeft;
			Gizmos.DrawLine(posRaycastLeft, posRaycastLeft + Vector3.down * 25);
			
			Vector3 posRaycastRight = ObjectToFall.transform.position;
			posRaycastRight.x += offsetSideRaycastRigth;
			Gizmos.DrawLine(posRaycastRight, posRaycastRight + Vector3.down * 25);
		}
	}
		
}
