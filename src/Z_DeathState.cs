/*
 * Zombie death state: on entry it zeroes lives, stops movement, plays the death animation, calls
 * SetDeath and lowers GameManager's infected count by one.
 */
using UnityEngine;

public class Z_DeathState: SimStates {
	
	
	
	
	public Z_DeathState(GameObject entity, int id):base(entity,id){	}
	
	
	public override void Enter(){
		
		simController.Stats.Lives = 0;
		simController.Stats.SpeedMovement = simController.Settings.Idle_Speed;
		simController.Stats.Idle = true;	
		setAnimation(SimController.State.Z_DEATH);
		simController.SetDeath();
		
		GameManager.Instance.NumberInfected -= 1;
		
		
	}
	
	public override void UpdateState(){
		
		base.UpdateState();
		
	}
	
	public override void Exit(){
		
		
	}
	
	
}
