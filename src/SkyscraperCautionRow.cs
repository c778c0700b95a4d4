/*
 * Opens the in-app purchase menu when the player enters this row's trigger and reacts to the
 * result. Completion clears the score limiter, saves settings, hides the menu and the cautionLine
 * child. Cancel and error hide the menu, put the player back on the player camera layer and strip
 * its active bonus. Each outcome unsubscribes all three handlers first, so one store event ends
 * the exchange.
 */
using UnityEngine;
using branoren;

[AddComponentMenu("Scripts/Tower/SkyscraperCautionRow")]

public class SkyscraperCautionRow : SkyscraperRow
{
	private PlayerController player;

	private void eventUpgradeCancel(CustomEvent customEvent)
	{
		Console.trace("eventUpgradeCancel");
		// Cancel is handled exactly like an error.
		eventUpgradeError(customEvent);
	}
	
	private void eventUpgradeError(CustomEvent customEvent)
	{
		Console.trace("eventUpgradeError");

		// After this, further store events no longer reach this row.
		removeEventListeners();
		
		InAppPurchaseMenu iapMenu = InAppPurchaseMenu.instance;
		iapMenu.hide();

		player.gameObject.layer = CameraController.layerPlayer;
		
		// убираем с игрока вечный бонус
		player.removeBonus(player.activeBonus);
	}
	
	private void eventUpgradeComplete(CustomEvent customEvent)
	{
		Console.trace("eventUpgradeComplete");
		removeEventListeners();
		
		// убираем лимиты и сохраняем
		SettingManager.scoreDemoLimiter = -1.0F; SettingManager.flush();
		
		InAppPurchaseMenu iapMenu = InAppPurchaseMenu.instance;
		iapMenu.hide();
		
		// скрываем линию бомбочки
		GameObject cautionLine = transform.Find("cautionLine").gameObject;
		cautionLine.SetActive(false);
	}
	
	public void OnTriggerEnter(Collider collider)
	{
		// блокируем менюшку от повторного её ивента
		if (InAppPurchaseMenu.instance.enabled)
			return;
		
		if (collider.CompareTag("Player"))
		{
			// The player is stored for the error path, which needs it to reset layer and bonus.
			player = collider.GetComponent<PlayerController>(); 
			
			// блокируем стоим вставший на этаж игрока
			transform.GetComponent<Collider>().enabled = false;
			
			InAppPurchaseMenu iapMenu = InAppPurchaseMenu.instance;
			
			iapMenu.storeKitEventListener.addEventListener("upgradeCancel", eventUpgradeCancel);
			iapMenu.storeKitEventListener.addEventListener("upgradeComplete", eventUpgradeComplete);
			iapMenu.storeKitEventListener.addEventListener("upgradeError", eventUpgradeError);
			
			iapMenu.show(transform);
		}
	}
	
	private void removeEventListeners()
	{
		InAppPurchaseMenu iapMenu = InAppPurchaseMenu.instance;
		
		iapMenu.storeKitEventListener.removeEventListener("upgradeCancel", eventUpgradeCancel);
		iapMenu.storeKitEventListener.removeEventListener("upgradeComplete", eventUpgradeComplete);
		iapMenu.storeKitEventListener.removeEventListener("upgradeError", eventUpgradeError);
	}
}
