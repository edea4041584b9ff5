// Stand-in for the iOS StoreKit plug-in binding (not the vendor's code): there is no App Store
// behind it. canMakePayments() is false unless a test sets paymentsAllowedForTests; a purchase is
// only recorded and logged, never paid, so no success ever comes back to the game.
using UnityEngine;

public class StoreKitBinding
{
	// Set only by tests, to act as a device where payments are allowed.
	public static bool paymentsAllowedForTests;

	// The purchases asked for: how many, and the last product and quantity.
	public static int purchaseRequestCount;
	public static string lastProductIdentifier;
	public static int lastQuantity;

	public static bool canMakePayments()
	{
		return paymentsAllowedForTests;
	}

	public static void purchaseProduct(string productIdentifier, int quantity)
	{
		purchaseRequestCount++;
		lastProductIdentifier = productIdentifier;
		lastQuantity = quantity;
		Debug.Log("StoreKit: purchase requested " + productIdentifier + " x" + quantity + " (no store, not paid)");
	}
}
