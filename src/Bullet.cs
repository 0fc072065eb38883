/*
 * A projectile fired by one sim at a cat or at another sim. A SetBullet overload aims it, records
 * the shooter, decides from the shooter's officer type whether it may kill cats, and then starts
 * movement. Update moves it through a CharacterController every frame and destroys it when its
 * lifetime runs out or its shooter is gone. The body trigger scripts call SetImpactBullet or
 * SetImpactCatBullet, which kill the cat or undo an infection, reset the shooter and remove the
 * bullet.
 */
using UnityEngine;

public class Bullet : MonoBehaviour {
	//Public
	public float Speed = 200f;
	/// <summary>
	/// Lifetime in seconds, compared with the deltaTime summed in updateTimeDestroy.
	/// </summary>
	public float TimeToDestroyBullet = 500f;
	/// <summary>
	/// Read only by OnDrawGizmos, as the length of the editor line.
	/// </summary>
	public float Distance;
	//Private
	float updateTimeDestroy;
	/// <summary>
	/// Stays false until a SetBullet overload succeeds, so Update never moves a bullet whose
	/// direction is unset.
	/// </summary>
	bool initMovement = false;
	private Vector3 target;
	private Vector3 direction;
	/// <summary>
	/// The cat body trigger reads this through AllowDefeatCat before calling SetImpactCatBullet.
	/// Officer types other than the two checked leave it false.
	/// </summary>
	private bool allowDefeatCat = false;
	private SimController targetSim;
	private Transform catTarget;
	/// <summary>
	/// The shooter. Update destroys the bullet once it becomes null, and both impact methods do
	/// nothing without it.
	/// </summary>
	private SimController currentSim;
	private CharacterController charController;

	public bool AllowDefeatCat {
		get {
			return allowDefeatCat;
		}
	}

	void Start () {
		// Update moves the bullet with this component, so the bullet object needs a
		// CharacterController.
		charController = transform.GetComponent<CharacterController>();
	}

	/// <summary>
	/// Aims at the cat's "pointBullet" child, starting from the bullet's own position. A null cat
	/// or a null shooter destroys the bullet instead of launching it.
	/// </summary>
	public void SetBullet(Transform targetCat, SimController cSim){
		catTarget = targetCat;
		currentSim = cSim;

		if(catTarget != null && currentSim != null){
			if(currentSim.Stats.TypeOfficer == SimController.TOfficer.OFFICER_COMMON){
				allowDefeatCat = false;
			} else if(currentSim.Stats.TypeOfficer == SimController.TOfficer.OFFICER_SPECIAL_ENFORCEMENT){
				allowDefeatCat = true;
			}

			Transform pointShootCat = catTarget.FindChild("pointBullet");
			Vector2 vCatPosition = new Vector2 (pointShootCat.position.x, pointShootCat.position.y);

			Vector2 vCurrentPos = new Vector2 (transform.position.x, transform.position.y);
			setDirRotationBullet(vCurrentPos, vCatPosition);

			initMovement = true;
		} else{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Aims from the shooter's position at another sim. If that sim is in INFECT_CAT, the aim moves
	/// to the "pointBullet" child of the cat it carries; when the cat or that child is missing, it
	/// falls back to the sim's own position.
	/// </summary>
	public void SetBullet(SimController target, SimController cSim){
		targetSim = target;
		currentSim = cSim;

		if(targetSim != null && currentSim != null){
			if(currentSim.Stats.TypeOfficer == SimController.TOfficer.OFFICER_COMMON){
				allowDefeatCat = false;
			} else if(currentSim.Stats.TypeOfficer == SimController.TOfficer.OFFICER_SPECIAL_ENFORCEMENT){
				allowDefeatCat = true;
			}

			Vector2 vSimPosition = new Vector2 (targetSim.transform.position.x, targetSim.transform.position.y);

			if(targetSim.Stats.CurrentState == SimController.State.INFECT_CAT){
				CatController catController = targetSim.GetComponentInChildren<CatController>();
				if(catController !=null){
					Transform pointShootCat = catController.transform.FindChild("pointBullet");
					if(pointShootCat != null){
						vSimPosition = new Vector2 (pointShootCat.position.x, pointShootCat.position.y);
					}
				}
			}

			Vector2 vCurrentPos = new Vector2 (currentSim.transform.position.x, currentSim.transform.position.y);
			setDirRotationBullet(vCurrentPos, vSimPosition);

			initMovement = true;
		} else{
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Example: from (0,0) to (3,3), Atan2 gives π/4, which is 45 degrees. The sprite is turned 45
	/// degrees about Z, and direction becomes about (0.707, 0.707, 0).
	/// </summary>
	private void setDirRotationBullet(Vector2 vCurrent, Vector2 vTarget){

		float dy = vTarget.y - vCurrent.y;
		float dx = vTarget.x - vCurrent.x;

		float theta = Mathf.Atan2(dy, dx);

		float thetaD = theta * 180f / Mathf.PI;

		transform.rotation = Quaternion.AngleAxis(thetaD, Vector3.forward);

		// Normalizing makes the speed the same however far away the target is.
		direction = new Vector3 (vTarget.x - vCurrent.x, vTarget.y - vCurrent.y, 0);
		direction.Normalize();

		tk2dSprite sprite = transform.GetComponent<tk2dSprite>();
		sprite.FlipX = true;
	}

	private void updateZ(){
		float limitY = GameManager.Instance.SimSetupSettings.ListFloorLimit[0,1];
		float delta = limitY - transform.position.y;
		float limitZ = GameManager.Instance.SimSetupSettings.FarZSim - delta;

		limitZ = Mathf.Clamp(limitZ, GameManager.Instance.SimSetupSettings.FarZ - GameManager.Instance.SimSetupSettings.WidthFloor, GameManager.Instance.SimSetupSettings.FarZ);

		transform.position = new Vector3(transform.position.x, transform.position.y, limitZ);
	}

	/// <summary>
	/// Example: Speed 200 over a 0.02 s frame moves the bullet 4 units along direction.
	/// </summary>
	void Update () {
		if(initMovement){
			charController.Move(direction * Speed * Time.deltaTime);

			updateTimeDestroy += Time.deltaTime;
			if(updateTimeDestroy >= TimeToDestroyBullet){
				Destroy(gameObject);
			}
		}

		// This runs even before SetBullet, so a bullet spawned without a shooter is removed on its
		// first frame.
		if(currentSim == null){
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Removes the cat from the floor list, records a cat death, and destroys the cat through its
	/// CatController. It then clears the shooter's cat chase and sends the shooter to C_ALERT
	/// unless the shooter is itself infected. Without a shooter, nothing happens and the bullet
	/// survives.
	/// </summary>
	public void SetImpactCatBullet(Transform cat){
		if(currentSim != null){
			GameManager.Instance.SettingCats.RemoveCatFloor(cat);
			GameManager.Instance.SettingCats.SetDeathCats();

			CatController c = cat.GetComponent<CatController>();
			if(c != null){
				c.DestroyCat();
			}

			currentSim.Stats.CatChasePoly = null;
			if(currentSim.Stats.CurrentState != SimController.State.INFECT_ZOMBIE && currentSim.Stats.CurrentState != SimController.State.INFECT_CAT){
				currentSim.ChangeState(SimController.State.C_ALERT);
			}
			Destroy(gameObject);
		}
	}

	/// <summary>
	/// Both branches ignore a hit on the shooter itself. A sim being infected by a cat loses the
	/// cat and its infection bar and returns to a state chosen by its skin. An infected sim is
	/// forced into Z_HURT, and if it was attacking, its victim is released first. Any other hit
	/// leaves the bullet flying.
	/// </summary>
	public void SetImpactBullet(SimController simImpact){
		if(currentSim != null){
			if(simImpact.Stats.IDSim != currentSim.Stats.IDSim && simImpact.Stats.IsInfecting && simImpact.Stats.CurrentState == SimController.State.INFECT_CAT){

				simImpact.RemoveCat();
				simImpact.Stats.IsInfecting = false;
				simImpact.DestroyInfectedBar();
				currentSim.Stats.SimZombie = null;

				// The four civilian skins go to warn, POLY_SKIN goes to alert and NONE_SKIN goes
				// to idle. Any other skin keeps its current state.
				switch(simImpact.Stats.TSkin){
				case SimController.Skin.BUSINESS_SKIN:
				case SimController.Skin.GEEK_SKIN:
				case SimController.Skin.MUSIC_SKIN:
				case SimController.Skin.MOBILE_SKIN:
					simImpact.ChangeState(SimController.State.C_WARN);
					break;
				case SimController.Skin.POLY_SKIN:
					simImpact.ChangeState(SimController.State.C_ALERT);
					break;
				case SimController.Skin.NONE_SKIN:
					simImpact.ChangeState(SimController.State.C_IDLE);
					break;
				default:
					break;
				}

				Destroy(gameObject);
			}
			else if (simImpact.Stats.IDSim != currentSim.Stats.IDSim && simImpact.Stats.Infected ){
				if(simImpact.Stats.CurrentState == SimController.State.Z_ATTACK){
					//Cambiamos la animacion del sim atacado
					simImpact.Stats.SimChase.DestroyInfectedBar();
					simImpact.Stats.SimChase.Stats.IsInfecting = false;

					switch(simImpact.Stats.SimChase.Stats.TSkin){
					case SimController.Skin.BUSINESS_SKIN:
					case SimController.Skin.GEEK_SKIN:
					case SimController.Skin.MUSIC_SKIN:
					case SimController.Skin.MOBILE_SKIN:
						simImpact.Stats.SimChase.InitIconSim();
						simImpact.Stats.SimChase.ChangeState(SimController.State.C_WARN);
						break;
					case SimController.Skin.POLY_SKIN:
						//Al eanfor callejero le tiene que volver a aparecer el icono
						bool allowIcon = true;
						if(simImpact.Stats.SimChase.Stats.TypeOfficer == SimController.TOfficer.OFFICER_SPECIAL_ENFORCEMENT){
							if(simImpact.Stats.SimChase.Stats.IDSim == currentSim.Stats.IDSim){
								allowIcon = false;
							}
						}
						if(allowIcon){
							simImpact.Stats.SimChase.InitIconSim();
						}
						simImpact.Stats.SimChase.ChangeState(SimController.State.C_ALERT);
						break;
					case SimController.Skin.NONE_SKIN:
						simImpact.Stats.SimChase.InitIconSim();
						simImpact.Stats.SimChase.ChangeState(SimController.State.C_IDLE);
						break;
					default:
						break;
					}
				}
				// Z_HURT is forced on the zombie even when it was not attacking.
				simImpact.FSMSim.ForceChangeState((int)SimController.State.Z_HURT);
				//Quitamos el Sim al current
				currentSim.Stats.SimZombie = null;
				if(currentSim.Stats.CurrentState != SimController.State.INFECT_ZOMBIE && currentSim.Stats.CurrentState != SimController.State.INFECT_CAT){
					currentSim.ChangeState(SimController.State.C_ALERT);
				}
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Draws a magenta line of length Distance along the bullet's local forward axis in the scene
	/// view.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = Color.magenta;
		Vector3 direction = transform.TransformDirection(Vector3.forward);
		Gizmos.DrawLine(transform.position, transform.position + direction * Distance);
	}
}
