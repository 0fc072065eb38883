/// <summary>
/// State ids of the bomb cat (BombCatController) and of the duplicated cats
/// (DuplicatedCatController), which run their own Update.
/// </summary>
public enum FSM_State
{
	FALL, IDLE, LAND, BOMB, FIRSTJUMP, ROLL, ZOMBIECAT, JUMP, PATROL, SITIDLE
}
