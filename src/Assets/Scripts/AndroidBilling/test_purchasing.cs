/*
 * Steps through store setup by hand. The Init button calls loadStore, OnSetup marks setup and
 * requests product details, and OnRetrieve marks retrieval and consumes every owned purchase.
 * isSetup and isRetrieve decide which single button OnGUI draws at the shared spot. A successful
 * purchase is consumed and writes a "pur" flag to PlayerPrefs, which Start reads into the label
 * drawn below the button.
 */
using UnityEngine;

public class test_purchasing : MonoBehaviour
{
	private int gem;
	private bool isSetup, isRetrieve;
	private string mess;
	private string pur;

	// Use this for initialization
	void Start ()
	{
		gem = 0;
		mess = "nothing";
		SA_Singleton<AndroidInAppPurchaseManager>.instance.addProduct ("lorrorix_flow_package_01");

		AndroidInAppPurchaseManager.ActionProductPurchased += OnTestMessage;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnConsume;

		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnSetup;
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieve;

		isSetup = isRetrieve = false;
		// pur is read only here, so the label shows the flag stored before this Start ran; a later
		// write in OnTestMessage does not change it until Start runs again.
		pur = PlayerPrefs.GetString ("pur", "belom");
	}

	void OnGUI ()
	{
		GUI.Label (new Rect (10, 10, 250, 90), "Message : " + mess);
		if (isSetup) {
			if (isRetrieve) {
				if (GUI.Button (new Rect (10, 100, 150, 40), "Purchase1")) {
					mess += "1";
				}
			} else {
				// This button lets the user request product details again when the automatic
				// request made in OnSetup did not succeed.
				if (GUI.Button (new Rect (10, 100, 150, 40), "Retrive")) {
					SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails ();
				}
			}			
		} else {
			if (GUI.Button (new Rect (10, 100, 150, 40), "Init")) {
				SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore (
					"YOUR_BASE64_PUBLIC_KEY");
			}
		}
		GUI.Label (new Rect (10, 150, 150, 40), pur);
	}

	/// <summary>
	/// Static handler that only shows a native dialog naming the consumed SKU, and only on success.
	/// </summary>
	private static void OnConsume (BillingResult result)
	{
		if (result.isSuccess) {
			AndroidMessage.Create ("sku consume", result.purchase.SKU);
		}
	}

	private void OnTestMessage (BillingResult result)
	{
		if (result.isSuccess) {
			// Consuming the purchase right away lets the same SKU be bought again.
			SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume (result.purchase.SKU);
			PlayerPrefs.SetString ("pur", "sudah");
		} else {
			mess = "fail, cause : " + result.message;
			AndroidMessage.Create ("mess", mess + "-" + result.purchase.SKU);
		}
	}

	private void OnSetup (BillingResult result)
	{
		if (result.isSuccess) {
			isSetup = true;
			mess = "success, " + result.message;
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails ();
		} else {
			isSetup = false;
			mess = "fail, cause : " + result.message;
		}
	}

	private void OnRetrieve (BillingResult result)
	{
		if (result.isSuccess) {
			isRetrieve = true;
			string test = string.Empty;
			// Iterates owned purchases, not product listings, consuming each and joining their
			// SKUs with "-", for example "a-b-" for two items.
			var listProds = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.purchases;
			foreach (var item in listProds) {
				test += item.SKU + "-";
				SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume (item.SKU);
			}
			AndroidMessage.Create ("product", test);
			mess = "success, " + result.message;
		} else {
			isRetrieve = false;
			mess = "fail, cause : " + result.message;
		}
	}
}
