/*
 * Runs a minimal Android billing test screen. Start connects to Google Play, subscribes to the
 * billing events, registers one product ID and loads the store with the key field. When setup
 * finishes, product details are requested. When they arrive, the purchase button appears and ket
 * lists matching products from the inventory. ket is also the label of a large button that loads
 * scene 1, so each callback reports its status by overwriting it.
 */
using UnityEngine;

public class TesPurchasing:MonoBehaviour
{
	private string ket;
	private bool isInited;
	private string base64key = "YOUR_BASE64_PUBLIC_KEY";
	private string prodID = "test_unlock_pack_001";
	private void Start ()
	{
		ket = "belum";
		SA_Singleton<GooglePlayConnection>.instance.connect ();
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
		AndroidInAppPurchaseManager.ActionProductPurchased += OnProductPurchased;
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct (prodID);
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore (base64key);
	}

	private void OnGUI ()
	{
		// The purchase button and the connection-state readout show only after
		// OnRetrieveProductsFinised has succeeded and set isInited.
		if (isInited) {
			GUI.Button (new Rect (20, 700, 500, 50), GooglePlayConnection.state.ToString ());
			if (GUI.Button (new Rect (20, 20, 100, 40), "purchase")) {
				SA_Singleton<AndroidInAppPurchaseManager>.instance.purchase ("test_unlock_pack_001");
			}
		}
		if (GUI.Button (new Rect (20, 100, 500, 500), ket)) {
			Application.LoadLevel (1);
		}
	}

	private void OnProductPurchased (BillingResult result)
	{
		if (result.isSuccess) {
			if (result.purchase.SKU == "test_unlock_pack_001") {
				ket = "sudah berhasil beli pack 001";
			} else {
				ket = "sudah berhasil beli " + result.purchase.SKU;
			}
		} else {
			ket = result.message;
		}
	}

	private void OnBillingConnected (BillingResult result)
	{
		// The handler unsubscribes itself, so the setup result is handled once per subscription.
		AndroidInAppPurchaseManager.ActionBillingSetupFinished -= OnBillingConnected;
		if (result.isSuccess) {
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails ();
			AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieveProductsFinised;
		} else {
			ket = "gagal connect";
		}
	}

	private void OnRetrieveProductsFinised (BillingResult result)
	{
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished -= OnRetrieveProductsFinised;
		if (result.isSuccess) {
			isInited = true;
			// ket is cleared before one line is appended per product whose SKU matches, so with no
			// match the big button shows empty text.
			ket = string.Empty;
			foreach (var item in SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.products) {
				if (item.SKU == "test_unlock_pack_001") {
					ket += "sudah pernah beli " + item.title + "\n";
				}
			}
		} else {
			ket = "gagal retrieve";
		}
	}
}
