// Stand-in for the Google Play billing plug-in: the store answers unpaid, nothing is owned.
using UnityEngine;

public static class GoogleIAB
{
	public static void consumeProduct(string sku) { Debug.Log("[GoogleIAB] consumeProduct " + sku + ": not owned"); }
}
