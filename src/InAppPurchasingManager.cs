using UnityEngine;

public class InAppPurchasingManager : MonoBehaviour {

	// The product that CodesLogic last asked the store to consume.
	public string lastSku;
}
