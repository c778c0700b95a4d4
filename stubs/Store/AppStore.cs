// Stand-in for the app store's in-app billing, which can't be had here: every purchase and restore
// answers unpaid. Only a test's own call may set paid (it is internal, visible to the tests alone).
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
