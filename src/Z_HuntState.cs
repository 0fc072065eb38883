/*
 * Zombie wandering state that walks horizontally at hunt speed toward the far left or far right
 * point from SimSetupSettings, depending on facing. On entry it may turn once toward a love cat,
 * handles any pending wall and barrier, and shows the warning circle. Each update it turns away
 * from a newly set wall, refreshes the barrier target while crossing one, and moves.
 */
using UnityEngine;
public class Z_HuntState: SimStates {
	
	
	public Z_HuntState(GameObject entity, int id):base(entity,id){
	
	}
	
	
	public override void Enter(){
		
		
		setAnimation(SimController.State.Z_HUNT);
		simController.Stats.Idle = false; 
		setTarget();
		
		changeDireByLoveCat();
		changeDirectionByWall();
		
		
		if(simController.SetupBarrierSim.IsSimCrossBar){
			setDirectionCurrentTargetBar();
			setChangeTargetToBar();
		}
		
	
	
	simController.Settings.HelperCircleWarn.EnableCircle(HelperCircleWarning.TypeCircle.WARN_CIRCLE);
	
	
	}
	
	private void setTarget(){
			
		float x = 0f;
		// If Direction is neither RIGHT nor LEFT, targetPoint keeps its previous value; the target
		// always uses the current y and z 0, so movement stays horizontal.
		if(simController.Stats.Direction == SimController.DirectionType.RIGHT){
			x = GameManager.Instance.SimSetupSettings.RightFar.x;
			targetPoint = new Vector3(x,charController.transform.position.y,0);
		}else if(simController.Stats.Direction == SimController.DirectionType.LEFT){
			x = GameManager.Instance.SimSetupSettings.LeftFar.x;
			targetPoint = new Vector3(x,charController.transform.position.y,0);
		}
		
					
		directionSim = new Vector3(targetPoint.x-charController.transform.position.x,0f,0);
		simController.Stats.SpeedMovement = simController.Settings.Z_Hunt_Speed;
				
	}
	
	
	public override void UpdateState(){
		base.UpdateState();
		
		changeDirectionByWall();
		
		// Both branches move the zombie; the barrier branch refreshes the target first.
		if(simController.SetupBarrierSim.IsSimCrossBar){
			setChangeTargetToBar();
			moveSim();
		}else{
			moveSim();
		}
		
		
	}
	
	private void changeDireByLoveCat(){
		if(simController.SetupLoveCatSim.IsLoveCat && 
			!simController.SetupLoveCatSim.SetupLoveCat &&
			simController.SetupLoveCatSim.IsAffectedLoveCat){
			
			// The turn happens only when the love cat's arrow instance exists; otherwise
			// SetupLoveCat stays false and the check repeats on the next entry.
			if(simController.SetupLoveCatSim.InstArrowLoveCat !=null){
			if(simController.transform.position.x < simController.SetupLoveCatSim.PositionLoveCat.x){
				simController.Stats.Direction = SimController.DirectionType.RIGHT;
			}else{
				simController.Stats.Direction = SimController.DirectionType.LEFT;
			}
			
			setDirection();
			
			simController.SetupLoveCatSim.SetupLoveCat = true;
			
			setTarget();				
			}
		}
		
	}
	
	private void changeDirectionByWall(){
		if(simController.SetupWallSim.IsSetupWall){
		
		// Turn away from the wall: left of it face left, right of it face right, then retarget.
		// Clearing IsSetupWall makes each wall setup take effect only once.
		if(simController.transform.position.x < simController.SetupWallSim.PosWall.x){
			if(simController.Stats.Direction == SimController.DirectionType.RIGHT){
				simController.Stats.Direction = SimController.DirectionType.LEFT;
			}
			
		}else{
			if(simController.Stats.Direction == SimController.DirectionType.LEFT){
				simController.Stats.Direction = SimController.DirectionType.RIGHT;
			}
		}
		
		setDirection();
		setTarget();
		
		simController.SetupWallSim.IsSetupWall = false;
		}
	}
	
	
	
	
	
	
	public override void Exit(){
	}
	
	
}
