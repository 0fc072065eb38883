/*
 * Zombie state that chases the sim stored in Stats.SimChase. On entry it sets the hunt animation
 * and chase speed, and computes a stop offset of 1.5 times the target's CharacterController
 * radius. It then aims either at a barrier or at a point beside the target on the zombie's side.
 * Each update re-aims and moves until the zombie is within about 51 units of that point. It then
 * snaps next to the target, moves itself to Z_ATTACK and the target to INFECT_ZOMBIE. If the
 * target is null it falls back to Z_HUNT, and a first love-cat effect on entry also sends it to
 * Z_HUNT.
 */
using UnityEngine;

public class Z_ChaseState:SimStates{
	
	
	float radiusSimChase = 0f;
	
	
	public Z_ChaseState(GameObject entity,int id):base(entity,id){}
	
	public override void Enter(){
		
		setAnimation(SimController.State.Z_HUNT);
		simController.Stats.Idle = false; 
		
		if(simController.Stats.SimChase != null){
			
			CharacterController simChaseChar = simController.Stats.SimChase.transform.GetComponent<CharacterController>();			
			// For example, a target radius of 20 gives 20 + 10 = 30, so the zombie stops 30 units
			// from the target's centre in x.
			radiusSimChase = simChaseChar.radius + simChaseChar.radius/2f;
		
		if(simController.SetupBarrierSim.IsSimCrossBar){
			setDirectionCurrentTargetBar();
			setChangeTargetToBar();
		}else{
			setTarget();
		}
			
		}
		
		// checkChangeDirection runs last, after targeting, and can switch straight to Z_HUNT in
		// the same Enter call.
		simController.Stats.SpeedMovement = simController.Settings.Z_Chase_Speed;
		checkChangeDirection();
	}
	
	private void setTarget(){
		
				
		if(simController.Stats.SimChase != null){
			//DireccionTarget setup:
			if(charController.transform.position.x <= simController.Stats.SimChase.transform.position.x){
			targetPoint = new Vector3(simController.Stats.SimChase.transform.position.x - radiusSimChase,
			simController.Stats.SimChase.transform.position.y,simController.Stats.SimChase.transform.position.z);
			}else if(charController.transform.position.x > simController.Stats.SimChase.transform.position.x){
			targetPoint = new Vector3(simController.Stats.SimChase.transform.position.x + radiusSimChase,
			simController.Stats.SimChase.transform.position.y,simController.Stats.SimChase.transform.position.z);
			}
			//DireccionTarget setup:
			directionSim = new Vector3(targetPoint.x-charController.transform.position.x,
							 targetPoint.y - (charController.transform.position.y - charController.radius),0f);
		}
		
			
	}
	
	public override void UpdateState(){
		base.UpdateState();				
		if(simController.SetupBarrierSim.IsSimCrossBar){
			setChangeTargetToBar();
			moveSim();
		}else{
			
		setTarget();
		if(simController.Stats.SimChase != null){
			
			//setup distance:
			int pos = 1;
			if(simController.Stats.Direction == SimController.DirectionType.RIGHT){
				pos = -1;
			}
			Vector3 posCurrentZ = new Vector3(charController.transform.position.x + pos * charController.radius,
										charController.transform.position.y,charController.transform.position.z);
								
			float d = Vector2.Distance(posCurrentZ,targetPoint);
			// fineAdjust catches d between 49 and 51; together with the d > 50 test, the zombie
			// snaps once d is at most 51.
			float distancia = Mathf.Abs(d-50f);
			
			bool fineAdjust = false;
			if(distancia <= 1f){ fineAdjust = true;}
			
			
			// While still far away, face the target along x and keep walking toward it.
			if(d > 50f && !fineAdjust){
			
			if(charController.transform.position.x < simController.Stats.SimChase.transform.position.x){
				simController.Stats.Direction = SimController.DirectionType.RIGHT;
			}else if(charController.transform.position.x > simController.Stats.SimChase.transform.position.x){
				simController.Stats.Direction = SimController.DirectionType.LEFT;
			}			
			setDirection();
			moveSim();
				
			}else{
				//z adjust according to player Z
			float addLateral = 0f;
			// The snapped position is offset 0.5 in z: -0.5 when the zombie is lower in y than the
			// target, +0.5 otherwise.
			if(charController.transform.position.y < simController.Stats.SimChase.transform.position.y){
				addLateral = -0.5f;
			}else{
				addLateral = 0.5f;
			}
			if(charController.transform.position.x < simController.Stats.SimChase.transform.position.x){
			charController.transform.position = new Vector3(simController.Stats.SimChase.transform.position.x - radiusSimChase,
			simController.Stats.SimChase.transform.position.y,simController.Stats.SimChase.transform.position.z + addLateral);
			simController.Stats.Direction = SimController.DirectionType.RIGHT;
			}else if(charController.transform.position.x > simController.Stats.SimChase.transform.position.x){
			charController.transform.position = new Vector3(simController.Stats.SimChase.transform.position.x + radiusSimChase, 
			simController.Stats.SimChase.transform.position.y,simController.Stats.SimChase.transform.position.z + addLateral);
			simController.Stats.Direction = SimController.DirectionType.LEFT;
			}	
			setDirection();
			// Both changes happen in the same frame: this zombie attacks while the chased sim
			// enters INFECT_ZOMBIE.
			simController.ChangeState(SimController.State.Z_ATTACK);
			simController.Stats.SimChase.ChangeState(SimController.State.INFECT_ZOMBIE);
			}
				
			}else{
				// With no target left, clear the chase and fall back to Z_HUNT.
				simController.Stats.SimChase = null;
				simController.ChangeState(SimController.State.Z_HUNT);
			}
		}
	}
	
	
	private void checkChangeDirection(){
		// Runs only while SetupLoveCat is still false and sets it, so a love cat diverts this
		// zombie once: it turns toward the cat and drops the chase.
		if(simController.SetupLoveCatSim.IsLoveCat && 
			!simController.SetupLoveCatSim.SetupLoveCat &&
			simController.SetupLoveCatSim.IsAffectedLoveCat){
			
			if(simController.transform.position.x < simController.SetupLoveCatSim.PositionLoveCat.x){
				simController.Stats.Direction = SimController.DirectionType.RIGHT;
			}else{
				simController.Stats.Direction = SimController.DirectionType.LEFT;
			}		
			setDirection();	
			
			simController.SetupLoveCatSim.SetupLoveCat = true;
			simController.Stats.SimChase = null;//IMPORTANTE: sin chase StateCahe HUNT)
			simController.ChangeState(SimController.State.Z_HUNT);
		}
		
	}
	
	
	
	
	public override void Exit(){		
		
	}
	
	
}
