// Stand-in for the MobileAppTracking plug-in: an analytics service that prints each call.
using UnityEngine;

namespace com.mobileapptracking
{
	public class MATItem
	{
		public string name;
		public float unitPrice;
		public int quantity;
		public double revenue;
	}
}

public static class MATBinding
{
	/// <summary>
	/// This stub only logs the items and ignores the other arguments.
	/// </summary>
	public static void MeasureActionWithEventItems(string action, com.mobileapptracking.MATItem[] items, int count, double revenue, string currency, string refId, int transactionState, string receipt, string receiptSignature)
	{
		foreach (com.mobileapptracking.MATItem i in items) Debug.Log("[MAT] " + action + " " + i.name + " " + i.unitPrice + " x" + i.quantity);
	}
}
