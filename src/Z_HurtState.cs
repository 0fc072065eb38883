/*
 * Zombie hit reaction: entry takes one life, clamped at zero, and halts the zombie with the hurt
 * animation. After 0.3 seconds of update time it returns to Z_HUNT if lives remain, or goes to
 * Z_DEATH otherwise.
 */
using UnityEngine;

public class Z_HurtState: SimStates {
	
	
	float timeUpdateHurt = 0f;
	float waitHurt = 0.3f;
	
	
	public Z_HurtState(GameObject entity, int id):base(entity,id){	}
	
	
	public override void Enter(){
		
		timeUpdateHurt = 0f;
		// When entered with zero lives, nothing is changed here and the state just waits before
		// switching to Z_DEATH.
		if(simController.Stats.Lives > 0){
			simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
			simController.Stats.Idle = true;	
			setAnimation(SimController.State.Z_HURT);
			simController.Stats.Lives --;
			
			if(simController.Stats.Lives <= 0){
				simController.Stats.Lives = 0;
			}
		}
	}
	
	public override void UpdateState(){
		
		base.UpdateState();
		
		if(simController.Stats.Lives > 0){
			
			timeUpdateHurt += Time.deltaTime;
			if(timeUpdateHurt >= waitHurt){
				
				simController.ChangeState(SimController.State.Z_HUNT);
				
			}
			
		}else{
			
			timeUpdateHurt += Time.deltaTime;
			if(timeUpdateHurt >= waitHurt){
				
				simController.ChangeState(SimController.State.Z_DEATH);
				
			}
			
		}
		
		
	}
	
	public override void Exit(){
		
		
	}
	
	
}
