// Stand-in for the maker's billing (Day7InappManager): answers unpaid; only a test's own call switches it to paid.
using System;
using UnityEngine;

public class Day7InappManager : MonoBehaviour
{
	public class Product
	{
		public string product_id;
		public double product_cost;
	}

	public static event Action<Product> PurchaseSucceedEvent;
	public static event Action<string> RestoreSucceedEvent;

	// Test-only: off by default and after Engine.Reset; no start, setting or stand-in sets it.
	public static bool paidForTests;

	static Day7InappManager()
	{
		Engine.OnReset += () => { PurchaseSucceedEvent = null; RestoreSucceedEvent = null; paidForTests = false; };
	}

	// Test-only: the store restores an earlier purchase of _productId.
	public static void RestoreForTests(string _productId)
	{
		if (RestoreSucceedEvent != null) RestoreSucceedEvent(_productId);
	}

	public void InappPurchase(string productId)
	{
		if (!paidForTests)
		{
			Debug.Log("Day7InappManager: " + productId + " not paid");
			return;
		}
		if (PurchaseSucceedEvent != null) PurchaseSucceedEvent(new Product { product_id = productId });
	}
}
