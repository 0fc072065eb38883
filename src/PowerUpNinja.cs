using UnityEngine;

/// <summary>
/// Ninja power-up. powerUpNinjaActived is set by PowerupButton once the power-up is bought; while
/// it is set the level timer stops (GameManager) and cats can't be dragged (DroppableBaseCat).
/// </summary>
public class PowerUpNinja : PowerUp
{
	public static bool powerUpNinjaActived = false;
}
