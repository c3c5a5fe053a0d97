// Stand-in for the Android Native plug-in's services (Google Play sign-in and leaderboards, in-app billing,
// AdMob banners, messages, sharing, analytics). There is no Play service here: sign-in succeeds on connect,
// leaderboards keep the best score per board, the store answers unpaid on a later frame (set-up and product
// retrieval succeed with no purchases, a purchase fails), and ads, messages and shares print one line each.
using System;
using System.Collections.Generic;
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour, new()
{
	static T created;
	public static T instance {
		get {
			if (!created) {
				var go = new GameObject (typeof (T).Name);
				DontDestroyOnLoad (go);
				created = go.AddComponent<T> ();
			}
			return created;
		}
	}
	public static T Instance { get { return instance; } }
}

public enum GPConnectionState { STATE_UNCONFIGURED, STATE_DISCONNECTED, STATE_CONNECTING, STATE_CONNECTED }

public class GooglePlayConnection : SA_Singleton<GooglePlayConnection>
{
	public static GPConnectionState state { get; private set; } = GPConnectionState.STATE_DISCONNECTED;
	public static GPConnectionState State { get { return state; } }

	public void connect ()
	{
		state = GPConnectionState.STATE_CONNECTED;
		Debug.Log ("GooglePlayConnection: connected");
	}
}

public class GooglePlayManager : SA_Singleton<GooglePlayManager>
{
	/// <summary>The best score submitted to each leaderboard.</summary>
	public readonly Dictionary<string, long> best = new Dictionary<string, long> ();

	public void SubmitScore (string leaderboardId, long score)
	{
		if (!best.TryGetValue (leaderboardId, out long b) || score > b) best[leaderboardId] = score;
		Debug.Log ("GooglePlayManager: score " + score + " submitted to " + leaderboardId);
	}

	public void ShowLeaderBoardsUI ()
	{
		foreach (var b in best) Debug.Log ("GooglePlayManager: leaderboard " + b.Key + " best " + b.Value);
		if (best.Count == 0) Debug.Log ("GooglePlayManager: leaderboards, no score yet");
	}
}

public class GooglePurchaseTemplate
{
	public string SKU;
}

public class GoogleProductTemplate
{
	public string SKU, title, price;
}

public class AndroidInventory
{
	public readonly List<GoogleProductTemplate> products = new List<GoogleProductTemplate> ();
	public readonly List<GooglePurchaseTemplate> purchases = new List<GooglePurchaseTemplate> ();
	public GoogleProductTemplate GetProductDetails (string sku) { return products.Find (p => p.SKU == sku); }
}

public class BillingResult
{
	public bool isSuccess;
	public string message;
	public GooglePurchaseTemplate purchase;
	public BillingResult (bool isSuccess, string message, GooglePurchaseTemplate purchase = null)
	{
		this.isSuccess = isSuccess;
		this.message = message;
		this.purchase = purchase;
	}
}

public class AndroidInAppPurchaseManager : SA_Singleton<AndroidInAppPurchaseManager>
{
	public static Action<BillingResult> ActionBillingSetupFinished = delegate { };
	public static Action<BillingResult> ActionRetrieveProducsFinished = delegate { };
	public static Action<BillingResult> ActionProductPurchased = delegate { };
	public static Action<BillingResult> ActionProductConsumed = delegate { };

	public readonly AndroidInventory inventory = new AndroidInventory ();
	readonly List<string> skus = new List<string> ();
	readonly HashSet<string> paid = new HashSet<string> ();
	readonly List<Action> answers = new List<Action> ();

	/// <summary>Only a test calls this: the next purchase of the SKU is paid.</summary>
	public void MarkPaid (string sku) { paid.Add (sku); }

	void Update ()
	{
		Action[] now = answers.ToArray ();
		answers.Clear ();
		foreach (Action a in now) a ();
	}

	void Answer (Func<Action<BillingResult>> evt, BillingResult r) { answers.Add (() => evt () (r)); }

	public void addProduct (string sku) { if (!skus.Contains (sku)) skus.Add (sku); }
	public void loadStore () { Answer (() => ActionBillingSetupFinished, new BillingResult (true, "Setup successful.")); }
	public void loadStore (string base64EncodedPublicKey) { loadStore (); }

	public void retrieveProducDetails ()
	{
		inventory.products.Clear ();
		// Each product's title is its SKU and its price is "--", where Google Play returns the
		// title and formatted price listed for the product.
		foreach (string sku in skus) inventory.products.Add (new GoogleProductTemplate { SKU = sku, title = sku, price = "--" });
		Answer (() => ActionRetrieveProducsFinished, new BillingResult (true, "Inventory refresh finished."));
	}

	public void purchase (string sku)
	{
		var p = new GooglePurchaseTemplate { SKU = sku };
		if (paid.Remove (sku)) {
			inventory.purchases.Add (p);
			Answer (() => ActionProductPurchased, new BillingResult (true, "Purchase successful.", p));
		} else Answer (() => ActionProductPurchased, new BillingResult (false, "Payment not made.", p));
	}
	public void Purchase (string sku) { purchase (sku); }

	public void Consume (string sku)
	{
		GooglePurchaseTemplate p = inventory.purchases.Find (x => x.SKU == sku);
		if (p == null) return;
		inventory.purchases.Remove (p);
		Answer (() => ActionProductConsumed, new BillingResult (true, "Consumed.", p));
	}
}

public static class AndroidMessage
{
	public static void Create (string title, string message) { Debug.Log ("AndroidMessage: " + title + ": " + message); }
}

public static class AndroidSocialGate
{
	public static void StartShareIntent (string caption, string message, string packageNamePattern)
	{
		Debug.Log ("AndroidSocialGate: share (" + packageNamePattern + ") " + caption + ": " + message);
	}
}

public enum GADBannerSize { BANNER, SMART_BANNER }

public class GoogleMobileAdBanner
{
	bool showOnLoad;
	public bool IsVisible { get; private set; }
	public bool ShowOnLoad {
		get { return showOnLoad; }
		set {
			// Setting this true makes the banner visible at once, while a real AdMob banner
			// appears only after an ad has loaded.
			showOnLoad = IsVisible = value;
			if (value) Debug.Log ("AdMob: banner shown");
		}
	}
	public void Hide ()
	{
		IsVisible = false;
		Debug.Log ("AdMob: banner hidden");
	}
}

public class AndroidAdMobController : SA_Singleton<AndroidAdMobController>
{
	public void Init (string adUnitId) { Debug.Log ("AdMob: init " + adUnitId); }
	/// <summary>
	/// The anchor and size are ignored, where a real banner is placed at that anchor with that
	/// size.
	/// </summary>
	public GoogleMobileAdBanner CreateAdBanner (TextAnchor anchor, GADBannerSize size) { return new GoogleMobileAdBanner (); }
}

public class AndroidGoogleAnalytics : SA_Singleton<AndroidGoogleAnalytics>
{
	public void StartTracking () { Debug.Log ("Analytics: tracking started"); }
}

public class AnalyticsSender : MonoBehaviour { }
