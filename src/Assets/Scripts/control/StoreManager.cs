/*
 * A static wrapper around the Android billing manager that grants gems. InitStore subscribes the
 * handlers and loads the store; successful setup requests product details, and OnRetrieve credits
 * and consumes any owned purchases before setting isReady. Purchases and price queries do nothing
 * or return "--" until then. A purchased SKU is matched against SKU_List and credited with the
 * Gem_List entry at the same index.
 */
using UnityEngine;

public class StoreManager : MonoBehaviour
{
	public static bool isReady = false;
	static string[] SKU_List = new string[]{"lorrorix_flow_package_01","lorrorix_flow_package_02","lorrorix_flow_package_03"};
	/// <summary>
	/// Parallel to SKU_List by index: package 01 grants 200, 02 grants 520 and 03 grants 1200.
	/// </summary>
	static int[] Gem_List = new int[]{200,520,1200};
	public static void InitStore(){
		isReady = false;
		AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnSetup;
		AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += OnRetrieve;
		AndroidInAppPurchaseManager.ActionProductPurchased += OnPurchase;
		AndroidInAppPurchaseManager.ActionProductConsumed += OnConsume;
		
		SA_Singleton<AndroidInAppPurchaseManager>.instance.loadStore();
	}
	private static void OnSetup(BillingResult result){
		if(result.isSuccess){
			SA_Singleton<AndroidInAppPurchaseManager>.instance.retrieveProducDetails();
		}
	}
	private static void OnPurchase(BillingResult result){
		if(result.isSuccess){
			// Any successful purchase sets the flag and hides the banner, even if its SKU is not
			// in SKU_List.
			PlayerPrefs.SetInt("sudahPurchase",1);
			if(Iklan.banner != null){
				Iklan.banner.Hide();
			}
			for (int i = 0; i < SKU_List.Length; i++) {
				if(result.purchase.SKU == SKU_List[i]){				
					Init.GEM += Gem_List[i];
					if(MenuAnim.GEMTEXT != null){
						MenuAnim.GEMTEXT.text = Init.GEM.ToString ();
					}
					break;
				}
			}
			// The SKU is consumed whether or not it matched, so it can be bought again.
			SA_Singleton<AndroidInAppPurchaseManager>.instance.Consume(result.purchase.SKU);
		}
	}
	private static void OnConsume(BillingResult result){
	}
	private static void OnRetrieve(BillingResult result){
		if(result.isSuccess){
			// Purchases still owned at retrieval, for example ones completed but not consumed
			// before, are credited and consumed here.
			if(SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.purchases.Count > 0){	
				PlayerPrefs.SetInt("sudahPurchase",1);
				if(Iklan.banner != null){
					Iklan.banner.Hide();
				}
				foreach (var item in SA_Singleton<AndroidInAppPurchaseManager>.Instance.inventory.purchases){
					for (int i = 0; i < SKU_List.Length; i++) {
						if(item.SKU == SKU_List[i]){
							Init.GEM += Gem_List[i];
							break;
						}
					}
					SA_Singleton<AndroidInAppPurchaseManager>.Instance.Consume (item.SKU);
				}
			}
			// isReady is set only on success; failed setup or retrieval leaves purchase and
			// getPrice inactive.
			isReady = true;
		}
	}
	public static void purchase(string sku){
		if(isReady){
			SA_Singleton<AndroidInAppPurchaseManager>.instance.Purchase(sku);
		}
	}
	public static string getPrice(string sku){
		if(isReady){
			var prod = SA_Singleton<AndroidInAppPurchaseManager>.instance.inventory.GetProductDetails(sku);
			if(prod == null) return "--";
			return prod.price;
		}
		return "--";
	}
	public static string isPurchase(int id){
		if(isReady){
			// Takes the id-th "pack" node under Init.node and reads its "sku" child; the result is
			// that SKU's price string.
			string sku = Init.node.SelectNodes("pack")[id].SelectSingleNode("sku").InnerText;
			return getPrice(sku);
		}
		return "--";
	}
}
