// Stand-in for the Ultimate Mobile billing plug-in (UM_*): connects on a later frame; a purchase answers 30 frames later and fails (unpaid) unless a test marked the product.
using System;
using System.Collections.Generic;
using UnityEngine;

public enum InAppPurchaseState { Restored }

public class UM_InAppProduct {
	public string id, AndroidId;
	public bool IsConsumable;
	public string CurrencyCode = "USD";
	public float ActualPriceValue = 0.99f;
}

public class UM_IOSPurchaseInfo { public InAppPurchaseState State; }
public class UM_GooglePurchaseInfo { public string token, signature; }

public class UM_BaseResult { public bool isSuccess; }
public class UM_BillingConnectionResult : UM_BaseResult { public string message = ""; }
public class UM_PurchaseResult : UM_BaseResult {
	public UM_InAppProduct product;
	public UM_IOSPurchaseInfo IOS_PurchaseInfo;
	public UM_GooglePurchaseInfo Google_PurchaseInfo;
	public int ResponceCode;
}

public class UltimateMobileSettings {
	static UltimateMobileSettings instance;
	static UltimateMobileSettings() { Engine.Resetting += () => instance = null; }
	public static UltimateMobileSettings Instance { get { if (instance == null) instance = new UltimateMobileSettings(); return instance; } }
	public List<UM_InAppProduct> InAppProducts = new List<UM_InAppProduct>();
}

public class UM_InAppPurchaseManager : SA_Singleton<UM_InAppPurchaseManager> {
	public static Action<UM_PurchaseResult> OnPurchaseFlowFinishedAction;
	public static Action<UM_BillingConnectionResult> OnBillingConnectFinishedAction;
	public static Action<UM_BaseResult> OnPurchasesRestoreFinishedAction;
	static HashSet<string> marked = new HashSet<string>();
	static UM_InAppPurchaseManager() { StandIn.ClearOnReset(typeof(UM_InAppPurchaseManager), () => marked.Clear()); }

	// Test hook: the only way a product becomes purchased.
	public static void TestMarkPurchased(string productId) { marked.Add(productId); }

	public bool IsInited;
	public List<UM_InAppProduct> InAppProducts { get { return UltimateMobileSettings.Instance.InAppProducts; } }
	/// <summary>
	/// Ownership comes only from TestMarkPurchased, never from a finished Purchase, whereas the
	/// real plug-in reports a successfully bought product as owned.
	/// </summary>
	public bool IsProductPurchased(UM_InAppProduct p) { return p != null && marked.Contains(p.id); }

	/// <summary>
	/// The connection always succeeds here, while the real plug-in reports isSuccess false when the
	/// store cannot be reached.
	/// </summary>
	public void Init() {
		Engine.Later(1, () => {
			IsInited = true;
			Console.WriteLine("billing connected: " + marked.Count + " of " + InAppProducts.Count + " products purchased");
			if (OnBillingConnectFinishedAction != null) OnBillingConnectFinishedAction(new UM_BillingConnectionResult { isSuccess = true });
		});
	}

	public void Purchase(string productId) {
		bool paid = marked.Contains(productId);
		UM_InAppProduct p = InAppProducts.Find(x => x.id == productId) ?? new UM_InAppProduct { id = productId, AndroidId = productId };
		Console.WriteLine("purchase " + productId + ": " + (paid ? "paid" : "unpaid"));
		UM_PurchaseResult r = new UM_PurchaseResult { isSuccess = paid, product = p, ResponceCode = paid ? 0 : 1 };
		if (paid) r.Google_PurchaseInfo = new UM_GooglePurchaseInfo { token = "token-" + productId, signature = "signature-" + productId };
		// The store's dialog stays up for half a second of unscaled frames before it answers.
		Engine.Later(30, () => { if (OnPurchaseFlowFinishedAction != null) OnPurchaseFlowFinishedAction(r); });
	}
}
