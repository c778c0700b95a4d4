/*
 * An element that kills the player on trigger contact unless the player's active bonus is
 * MagicDrink or Rocket.
 */
using UnityEngine;

using branoren;

[AddComponentMenu("Scripts/Tower/SpringController")]
public class SpringController:SkyscraperElement
{

	
	
	public void OnTriggerEnter(Collider collider)
	{
		if(collider.CompareTag("Player"))
		{
			PlayerController player = collider.GetComponent<PlayerController>();
			
			if(player.activeBonus != BonusController.Type.MagicDrink && player.activeBonus != BonusController.Type.Rocket)
			{
				player.die(true);
			}
		}
	}
	
}
