/*
 * Zombie idle state: it stands still with the idle animation and shows the warning circle. The
 * first time a love cat affects it, it turns to face the cat's position, without changing state.
 */
using UnityEngine;

public class Z_IdleState:SimStates {
	
	
	
	
	public Z_IdleState(GameObject entity, int id):base(entity,id){
	
	}
	
	
	public override void Enter(){
		
		simController.Stats.Direction = simController.Stats.Direction;
		// setDirection reapplies the current facing on entry.
		setDirection();
		setAnimation(SimController.State.Z_IDLE);
		simController.Stats.Idle = true;
		simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
		
		checkChangeDirection();
		simController.Settings.HelperCircleWarn.EnableCircle(HelperCircleWarning.TypeCircle.WARN_CIRCLE);
	
	}
	
	public override void UpdateState(){
		
		base.UpdateState();
	
	}
	
	private void checkChangeDirection(){
		// Runs only while SetupLoveCat is false and then sets it, so the turn toward the cat
		// happens once.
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
		}
	}
	
	public override void Exit(){
	}
	
	
}
