/*
 * State of a sim being turned into a zombie: it stands idle with the infect animation and shows a
 * scream circle for as long as the state lasts; the circle is hidden on exit.
 */
using UnityEngine;

public class ZombieInfectState:SimStates {
	
	
	public ZombieInfectState(GameObject entity, int id):base(entity,id){}
	
	public override void Enter(){
		simController.Stats.Idle = true;
		setAnimation(SimController.State.INFECT_ZOMBIE);
		simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
		
		simController.Settings.HelperCircleWarn.EnableCircle(HelperCircleWarning.TypeCircle.SCREAM_CIRCLE);
		
	}
	
	public override void UpdateState(){
		
		base.UpdateState();
		
	}
	
	public override void Exit(){
		simController.Settings.HelperCircleWarn.DisableCircle();
	}
	
}
