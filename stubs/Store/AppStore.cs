// Stand-in for the app store's in-app billing, which can't be had here: every purchase and restore
// answers unpaid unless a test sets paid (internal to Game, whose InternalsVisibleTo names Tests; src never sets it).
public static class AppStore
{
	internal static bool paid = false;
	
	public static bool purchase(string productId)
	{
		Console.trace("AppStore.purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
		return paid;
	}
	
	public static bool restore(string productId)
	{
		Console.trace("AppStore.restore " + productId + ": " + (paid ? "paid" : "unpaid"));
		return paid;
	}
}
