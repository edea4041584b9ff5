// Stand-in for the iOS StoreKit plug-in's binding and manager (not the vendor's code): there is no App
// Store behind it. canMakePayments() is false unless a test sets paymentsAllowedForTests; a purchase is
// recorded and logged, and a second later the store's answer comes out of StoreKitManager's events, as
// the plug-in's messages do: failed (unpaid), unless a test has set nextAnswerPaidForTests.
using System;
using UnityEngine;

public class StoreKitBinding
{
	// Set only by tests, to act as a device where payments are allowed.
	public static bool paymentsAllowedForTests;
	// Set only by tests: the next answer is paid.
	public static bool nextAnswerPaidForTests;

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
		Debug.Log("StoreKit: purchase requested " + productIdentifier + " x" + quantity + " (no store)");
		GameObject manager = new GameObject("StoreKitManager");
		GameObject.DontDestroyOnLoad(manager);
		manager.AddComponent<StoreKitManager>().Invoke("Answer", 1);
	}
}

// The plug-in's manager: the store's answer to a purchase comes to it and goes out as an event.
public class StoreKitManager : MonoBehaviour
{
	public static event Action<string> purchaseSuccessful;	// the product identifier
	public static event Action<string> purchaseFailed;	// the error

	void Answer()
	{
		bool paid = StoreKitBinding.nextAnswerPaidForTests;
		StoreKitBinding.nextAnswerPaidForTests = false;
		Debug.Log("StoreKit: " + StoreKitBinding.lastProductIdentifier + (paid ? " paid" : " not paid"));
		if (paid && purchaseSuccessful != null)
			purchaseSuccessful(StoreKitBinding.lastProductIdentifier);
		else if (!paid && purchaseFailed != null)
			purchaseFailed("no App Store");
		Destroy(gameObject);
	}
}
