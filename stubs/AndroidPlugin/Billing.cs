// Plain stand-in for the Android plugin's Google billing service: the store always answers unpaid.
using System.Collections.Generic;
using UnityEngine;

public static class GooglePaymentManager
{
	public static bool isInited;
	/// <summary>Set by a test's own call: the store cannot be reached.</summary>
	public static bool failInit;

	public static void init() { isInited = !failInit; }

	public static void purchase(string SKU)
	{
		Debug.Log("Billing: purchase of " + SKU + " asked for; the store answers unpaid, nothing is bought");
	}
}

public class AndroidInventory
{
	HashSet<string> purchased = new HashSet<string>();
	public bool IsProductPurchased(string SKU) { return purchased.Contains(SKU); }
	/// <summary>For a test's own call only: marks the product bought.</summary>
	public void MarkPurchased(string SKU) { purchased.Add(SKU); }
}

public class AndroidInAppPurchaseManager
{
	public AndroidInventory inventory = new AndroidInventory();
}

public static class AndroidMessage
{
	public static void Create(string title, string message) { Debug.Log("Dialog: " + title + ": " + message); }
}
