/*
 * Event carrying one of the upgrade outcome type strings below; the type is passed straight to
 * CustomEvent.
 */
using branoren;

public class InAppPurchaseEvent : CustomEvent
{
	public const string UPGRADE_COMLETE = "upgradeComplete";
	public const string UPGRADE_CANCEL = "upgradeCancel";
	public const string UPGRADE_ERROR = "upgradeError";
	
	public InAppPurchaseEvent(string type): base(type)
	{
	}
}
