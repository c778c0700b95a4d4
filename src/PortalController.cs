/*
 * When a Player-tagged collider enters this element's trigger, the player dies after a delay
 * unless its active bonus is MagicDrink or Rocket.
 */
using UnityEngine;

[AddComponentMenu("Scripts/Tower/PortalController")]

public class PortalController : SkyscraperElement
{
	public void OnTriggerEnter(Collider collider)
	{
		if (collider.CompareTag("Player"))
		{
			PlayerController player = collider.GetComponent<PlayerController>();
			
			if (player.activeBonus == BonusController.Type.MagicDrink || player.activeBonus == BonusController.Type.Rocket)
			{
				// ломаем гексбланк, не умирая
			}
			else
			{
				// нет бонуса, умираем
				player.die(true);
			}
		}
	}
}
