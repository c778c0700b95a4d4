using UnityEngine;
using branoren;

/// <summary>
/// Asks the store for the upgrade and dispatches "upgradeComplete" when it is paid; the purchase
/// menu and the caution row share it as their dispatcher.
/// </summary>
public class StoreKitDecorator : MonoBehaviourDispatcher {

	public const string PRODUCT_UPGRADE = "upgrade";

	public bool purchase() {
		return complete(AppStore.purchase(PRODUCT_UPGRADE));
	}

	public bool restore() {
		return complete(AppStore.restore(PRODUCT_UPGRADE));
	}

	private bool complete(bool paid) {
		if(paid) dispatchEvent(new InAppPurchaseEvent(InAppPurchaseEvent.UPGRADE_COMLETE));
		return paid;
	}
}
