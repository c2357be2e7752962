/*
 * Turns store purchases into unlocked characters and removed ads, and shows a fading overlay while
 * a purchase is in progress. Awake fills the static product id list; StartManually then subscribes
 * the billing callbacks once and, when a connection is present, rebuilds the store product list
 * and initialises the purchase manager. A successful billing connection and every resume from
 * pause run the restore pass, which re-applies unlocks for products the store reports as owned.
 * BuyProduct opens the overlay before the purchase starts; the purchase and restore callbacks
 * close it. OpenClose and Update share the move, timeCnt and toAlpha state that drives the fade.
 */
using System;
using UnityEngine;
using System.Collections.Generic;


/// <summary>
/// Singleton component that holds both the purchase logic and the overlay; the overlay works
/// through the ObjInside, widget and transform of this same object.
/// </summary>
public class IAPurchase : MonoBehaviourSingleton<IAPurchase>
{
		
	/// <summary>
	/// Static id list shared by every instance, filled in Awake. Its order is the index contract
	/// for the whole class: BuyProduct and GetValidProductHeroId index into it, and both unlock
	/// tables pair entry i with character i + 8 (index 0 unlocks 8, index 49 unlocks 57), except
	/// index 11, which unlocks ads instead of character 19.
	/// </summary>
	public static List<string> ProductArry = new List<string>();

	/// <summary>
	/// Starts with an empty delegate, so raising it needs no subscriber. It is raised after every
	/// purchase callback, on success or failure, just before the overlay closes.
	/// </summary>
	public event Action OnTransactionEnd = delegate { };

	
	/// <summary>
	/// Overlay content; it is hidden in Awake, shown by OpenClose(true) and hidden again by
	/// OpenClose(false) as soon as the close starts, not when the fade ends.
	/// </summary>
	public GameObject ObjInside;
	/// <summary>
	/// Widget whose alpha Update fades toward toAlpha.
	/// </summary>
	public UIWidget widget;
	
	/// <summary>
	/// True while a fade is running; Update does nothing while it is false.
	/// </summary>
	bool move = false;
	/// <summary>
	/// Set to false as soon as the overlay opens, but back to true only when a fade-out has fully
	/// finished in Update, so during the fade-out it still reads false.
	/// </summary>
	public bool IsClose = true;
	/// <summary>
	/// Target alpha for the current fade: 1 when opening, 0 when closing.
	/// </summary>
	float toAlpha;
	/// <summary>
	/// Fade progress; it is reset to 0 by OpenClose and grows by five times the frame time, so a
	/// fade lasts about 0.2 seconds.
	/// </summary>
	float timeCnt;
	
	/// <summary>
	/// Guards the event subscriptions in StartManually, so repeated calls do not add the handlers
	/// more than once.
	/// </summary>
	bool initCallBack = false;
	
	
	/// <summary>
	/// UICamera components found once in Awake; cameras created later are not switched by
	/// turnTouches.
	/// </summary>
	UICamera[] cameraTab;
	
	void Awake()
	{
		// Runs on every Awake and appends to the static list, so the list is filled here before
		// any index-based call such as BuyProduct can use it.
		prepareList ();
		// Caches the cameras now, because turnTouches walks only this array.
		cameraTab = FindObjectsOfType<UICamera>() ;
		// The overlay starts hidden; it is shown only by OpenClose(true).
		ObjInside.SetActive(false);
	}

	/// <summary>
	/// Delayed init manually
	/// </summary>
	public void StartManually ()
	{
		// Returns early once the manager reports it is initialised, so later calls neither rebuild
		// the product list nor initialise again.
		if (SA_Singleton<UM_InAppPurchaseManager>.Instance.IsInited) {
			return;
		}
		
		// The subscriptions happen only once, even when the internet check below fails and the
		// method is called again later.
		if (!initCallBack) {
			initCallBack = true;
			UM_InAppPurchaseManager.OnPurchaseFlowFinishedAction += OnPurchaseFlowFinishedAction;
			UM_InAppPurchaseManager.OnBillingConnectFinishedAction += OnBillingConnectFinishedAction;
			UM_InAppPurchaseManager.OnPurchasesRestoreFinishedAction += OnPurchasesRestoreFinishedAction;
		}
		
		// Without a connection nothing is initialised, and a later call to StartManually is needed
		// to try again.
		if (iOSBasicPlugin.IsInternet ()) {
			// The product list is rebuilt before Init, so the manager is initialised with the
			// current ProductArry ids.
			initProducts ();
			SA_Singleton<UM_InAppPurchaseManager>.Instance.Init ();
		}
	}

	/// <summary>
	/// Handles the end of the billing connection; on success it runs the restore pass so owned
	/// products are unlocked at start-up.
	/// </summary>
	void OnBillingConnectFinishedAction (UM_BillingConnectionResult result)
	{
		// Unsubscribes itself on the first result, so this handler runs at most once for the
		// single subscription made in StartManually.
		UM_InAppPurchaseManager.OnBillingConnectFinishedAction -= OnBillingConnectFinishedAction;
		
		if (result.isSuccess) {
			RestorePurchasesAndroid ();
		} else {
			DevLog.LogError ("U_IAP Failed to connect: " + result.message);
		}
	}

	/// <summary>
	/// Handles the end of a purchase. On success it logs the purchase, records the product id in
	/// the save data, unlocks the matching content and, for a non-restored purchase, reports the
	/// sale through Upsight. On any outcome it raises OnTransactionEnd and closes the overlay.
	/// </summary>
	void OnPurchaseFlowFinishedAction (UM_PurchaseResult result)
	{
		// A null result takes the failure branch the same way as an unsuccessful one, so the
		// overlay still closes.
		if (result != null && result.isSuccess) {
			
			// The product is logged and registered before the id checks, so an id that matches no
			// branch below is still logged and registered, but nothing is unlocked for it.
			MonoBehaviourSingleton<MATracker>.Instance.LogEventIAP(result.product);
			PersistenceData.Instance.SaveData.RegisterIAP(result.product.id);

			// Only the iOS purchase info can mark the purchase as restored; when that info is
			// absent, restored stays false.
			bool restored = false;

			if(result.IOS_PurchaseInfo != null && result.IOS_PurchaseInfo.State == InAppPurchaseState.Restored)
			{
				restored = true;
			}
	
			// Each branch maps one product id to a fixed character number that follows the
			// ProductArry order plus 8. For example, the id at index 0 unlocks 8, and the id at
			// index 50 unlocks 58. Every branch passes false and the restored flag to
			// UnlockCharacter.
			if(result.product.id.Equals(DeclarationsInApp.IAP_01_UNLOCK_NINJA))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(8, false, restored);
			}			
			else if(result.product.id.Equals(DeclarationsInApp.IAP_02_UNLOCK_REDNOSE))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(9, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_03_UNLOCK_BASKETSHOT))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(10, false, restored);
			}	
			else if(result.product.id.Equals(DeclarationsInApp.IAP_04_UNLOCK_ZOMBIE))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(11, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_05_UNLOCK_COWBOY))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(12, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_06_UNLOCK_SIRTIE))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(13, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_07_UNLOCK_FOOTBALL))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(14, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_08_UNLOCK_BLINK))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(15, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_09_UNLOCK_CLOWN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(16, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_10_UNLOCK_PIRATE))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(17, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_11_UNLOCK_ROBOT))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(18, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_12_UNLOCK_ALIEN_REM_ADS))
			{					
				// Index 11 of ProductArry is the one entry that calls UnlockAds instead of
				// unlocking a character, so character 19 has no branch here.
				PersistenceData.Instance.SaveData.UnlockAds(restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_13_UNLOCK_FRANKY))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(20, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_14_UNLOCK_DJ))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(21, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_15_UNLOCK_FLYMAN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(22, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_16_UNLOCK_KNIGHT))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(23, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_17_UNLOCK_MEXICAN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(24, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_18_UNLOCK_PLANEMAN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(25, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_19_UNLOCK_PUMPKIN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(26, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_20_UNLOCK_TURIST))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(27, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_21_UNLOCK_ANGELO))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(28, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_22_UNLOCK_ASTRONOUT))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(29, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_23_UNLOCK_BEAR))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(30, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_24_UNLOCK_DEVIL))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(31, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_25_UNLOCK_GOLFER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(32, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_26_UNLOCK_INDIAN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(33, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_27_UNLOCK_REAPER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(34, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_28_UNLOCK_SIR))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(35, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_29_UNLOCK_SOLDIER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(36, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_30_UNLOCK_THING))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(37, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_GUARD))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(38, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_BULLDOG))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(39, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_SOCCER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(40, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_JOKER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(41, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_PIG))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(42, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_PUNK))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(43, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_SHERLOCK))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(44, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_ENGLISHMAN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(45, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_POLICEMAN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(46, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_FARMER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(47, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_BLUEJACKET))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(48, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_QUEEN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(49, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_CAT))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(50, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_CHINESE))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(51, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_CLEOPATRA))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(52, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_FAIR))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(53, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_KARATEMAN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(54, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_NURSE))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(55, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_PRISONER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(56, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_31_UNLOCK_SHE))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(57, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_PAMELA))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(58, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_TDRIVER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(59, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_EAGLE))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(60, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_HIPIS))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(61, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_FARMER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(62, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_SALOONGIRL))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(63, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_PILOT))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(64, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_GIRIL))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(65, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_FBI))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(66, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_FORESTGUARD))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(67, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_DRAGON))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(68, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_STATUE))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(69, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_LINCOLN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(70, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_ELVIS))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(71, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_MARLIN))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(72, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_RAMBO))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(73, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_WONDER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(74, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_HARLEY))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(75, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_TERMINATOR))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(76, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_BASEBALL))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(77, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_TURKEY))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(78, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_VIKING))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(79, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_ELF))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(80, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_MERLIN_WIZ))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(81, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_GINGER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(82, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_DOC))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(83, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_WATER))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(84, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_FIRE))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(85, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_NATURE))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(86, false, restored);
			}
			else if(result.product.id.Equals(DeclarationsInApp.IAP_3_UNLOCK_ELECTRO))
			{					
				PersistenceData.Instance.SaveData.UnlockCharacter(87, false, restored);
			}
			
			// Runs for every successful purchase, including restored ones and ids that matched no
			// branch.
			MonoBehaviourSingleton<FlurryLogic>.Instance.LogIAP(result.product.id);


			// Restored purchases skip the sale report below, so each sale is reported only on its
			// first successful purchase flow.
			if(!restored)
			{
				// Reports a quantity of 1 and passes the product's actual price as both price
				// arguments. It also passes the Google purchase token and signature, so
				// Google_PurchaseInfo must be present on this path.
				Upsight.recordGooglePlayPurchase(1,
				                                 result.product.CurrencyCode, 
				                                 (double)result.product.ActualPriceValue,
				                                 (double)result.product.ActualPriceValue, 
				                                 result.product.id,
				                                 result.ResponceCode,
				                                 result.Google_PurchaseInfo.token,
				                                 result.Google_PurchaseInfo.signature,
				                                 null);
			}

			
		} else {
			// A failed or null result only logs; nothing is registered or unlocked.
			DevLog.LogError ("U_IAP OnPurchaseFlowFinishedAction");
		}

		// Raised on both success and failure, so listeners must check the save data rather than
		// assume the purchase went through.
		if (OnTransactionEnd != null) {
			OnTransactionEnd ();
		}

		// Always closes the overlay that BuyProduct opened, whatever the result.
		OpenClose(false);
	}
	
	/// <summary>
	/// Closes the overlay when a restore finishes, whatever the result; the result itself is not
	/// read.
	/// </summary>
	void OnPurchasesRestoreFinishedAction (UM_BaseResult res)
	{
		OpenClose(false);

	}
	
	/// <summary>
	/// Replaces the product list in UltimateMobileSettings with one entry for each ProductArry id,
	/// in the same order. Clearing first keeps a second call from adding the ids twice.
	/// </summary>
	void initProducts ()
	{
		UltimateMobileSettings.Instance.InAppProducts.Clear ();
		
		// With an empty ProductArry the loop does not run and the settings list is left empty.
		for (int i=0; i<ProductArry.Count; i++) {
			UltimateMobileSettings.Instance.InAppProducts.Add (createProduct (ProductArry[i]));
		}
	}

	/// <summary>
	/// Builds a store product whose generic id and Android id are the same string. initProducts
	/// uses the default, so every product here is non-consumable.
	/// </summary>
	UM_InAppProduct createProduct(string id, bool isConsumable = false) {
		UM_InAppProduct prod = new UM_InAppProduct ();
		prod.id = prod.AndroidId = id; 
		prod.IsConsumable = isConsumable;
		return prod;
	}

	/// <summary>
	/// id is an index into ProductArry, not a character number. For example, BuyProduct(0) buys the
	/// first id, which unlocks character 8. It must be between 0 and ProductArry.Count - 1, or the
	/// List indexer throws ArgumentOutOfRangeException.
	/// </summary>
	public void BuyProduct(int id) {
		// The overlay opens before the purchase starts and stays open until a purchase or restore
		// callback calls OpenClose(false).
		OpenClose(true);
		SA_Singleton<UM_InAppPurchaseManager>.Instance.Purchase(ProductArry[id]);
	}

	/// <summary>
	/// Public entry for a restore. It runs the same local pass that a billing connection and a
	/// resume from pause trigger.
	/// </summary>
	public void RestorePurchases() {
		RestorePurchasesAndroid();
	}

	/// <summary>
	/// Starts a fade toward fully shown (true) or hidden (false). It registers or removes the empty
	/// hardware-button listener and switches every cached camera's event type. Update finishes the
	/// fade.
	/// </summary>
	public void OpenClose(bool open)
	{
		// Resetting the progress lets a new call restart the fade from the widget's current alpha,
		// even in the middle of a running fade.
		timeCnt = 0.0f;
		move = true;

		// Opening shows the content and moves the object to the origin straight away. Closing
		// hides the content straight away, and Update moves the object aside only when the
		// fade-out ends.
		if(open){ 
			// The same DoNothing method group is passed to AddListener here and to RemoveListener
			// below, so the removal matches this registration.
			HardwareButtonService.AddListener(DoNothing);
			IsClose = false;
			toAlpha = 1.0f;
			this.transform.localPosition = Vector3.zero;
			ObjInside.SetActive(true);
		}else{
			HardwareButtonService.RemoveListener(DoNothing);
			toAlpha = 0.0f;
			ObjInside.SetActive(false);
		}
		// The open state maps to UI_2D events and the closed state back to UI_3D, so the two calls
		// must stay paired.
		turnTouches (!open);
	}

	/// <summary>
	/// Intentionally empty handler, registered with HardwareButtonService only while the overlay is
	/// open.
	/// </summary>
	public void DoNothing()
	{
	}


	/// <summary>
	/// Sets every cached camera to UI_3D when on is true and to UI_2D when it is false; cameras not
	/// found in Awake are left unchanged.
	/// </summary>
	void turnTouches(bool on){
		for (int i=0; i<cameraTab.Length; i++) {
			cameraTab[i].eventType = (on) ? UICamera.EventType.UI_3D : UICamera.EventType.UI_2D;
		}
	}
	

	/// <summary>
	/// Steps the fade that OpenClose started, once per frame, until timeCnt reaches 1.
	/// </summary>
	void Update()
	{
		if(!move){
			return;
		}
		// At 60 frames per second each frame adds about 0.083, so the fade ends after about 12
		// frames (0.2 seconds).
		timeCnt += Time.deltaTime * 5.0f;
		// The lerp starts from the current alpha, not the starting one, so the fade eases out.
		// Opening from 0: the first frame gives about 0.083, the second about 0.083 + 0.917 ×
		// 0.167 ≈ 0.236.
		widget.alpha = Mathf.Lerp(widget.alpha, toAlpha, timeCnt);

		// Once progress reaches 1, the alpha is snapped to the exact target and the fade stops,
		// which removes any leftover difference from the easing.
		if (timeCnt >= 1.0f) {
			move = false;
			widget.alpha = toAlpha;
			// Only a finished fade-out marks the overlay as closed, so IsClose stays false during
			// the whole fade-out.
			if(toAlpha == 0.0f){
				IsClose = true;
				// Moves the finished, fully transparent overlay 100 units to the left;
				// OpenClose(true) moves it back to the origin.
				this.transform.localPosition = new Vector3(-100.0f, 0.0f, 0.0f);
			}
		}
	}
	
	
	/// <summary>
	/// Appends every product id in a fixed order. That order sets the indices used by BuyProduct
	/// and GetValidProductHeroId and the index + 8 character mapping in both unlock tables, so new
	/// ids must only be appended at the end.
	/// </summary>
	void prepareList ()
	{
		// Index 0, the first character product, unlocks character 8.
		ProductArry.Add (DeclarationsInApp.IAP_01_UNLOCK_NINJA);
		ProductArry.Add (DeclarationsInApp.IAP_02_UNLOCK_REDNOSE);
		ProductArry.Add (DeclarationsInApp.IAP_03_UNLOCK_BASKETSHOT);
		ProductArry.Add (DeclarationsInApp.IAP_04_UNLOCK_ZOMBIE);
		ProductArry.Add (DeclarationsInApp.IAP_05_UNLOCK_COWBOY);
		ProductArry.Add (DeclarationsInApp.IAP_06_UNLOCK_SIRTIE);
		ProductArry.Add (DeclarationsInApp.IAP_07_UNLOCK_FOOTBALL);
		ProductArry.Add (DeclarationsInApp.IAP_08_UNLOCK_BLINK);
		ProductArry.Add (DeclarationsInApp.IAP_09_UNLOCK_CLOWN);
		ProductArry.Add (DeclarationsInApp.IAP_10_UNLOCK_PIRATE);
		ProductArry.Add (DeclarationsInApp.IAP_11_UNLOCK_ROBOT);
		// Index 11 is the ad-removal product; its position still counts in the index order.
		ProductArry.Add (DeclarationsInApp.IAP_12_UNLOCK_ALIEN_REM_ADS);
		ProductArry.Add (DeclarationsInApp.IAP_13_UNLOCK_FRANKY);
		ProductArry.Add (DeclarationsInApp.IAP_14_UNLOCK_DJ);
		ProductArry.Add (DeclarationsInApp.IAP_15_UNLOCK_FLYMAN);
		ProductArry.Add (DeclarationsInApp.IAP_16_UNLOCK_KNIGHT);
		ProductArry.Add (DeclarationsInApp.IAP_17_UNLOCK_MEXICAN);
		ProductArry.Add (DeclarationsInApp.IAP_18_UNLOCK_PLANEMAN);
		ProductArry.Add (DeclarationsInApp.IAP_19_UNLOCK_PUMPKIN);
		ProductArry.Add (DeclarationsInApp.IAP_20_UNLOCK_TURIST);
		ProductArry.Add (DeclarationsInApp.IAP_21_UNLOCK_ANGELO);
		ProductArry.Add (DeclarationsInApp.IAP_22_UNLOCK_ASTRONOUT);
		ProductArry.Add (DeclarationsInApp.IAP_23_UNLOCK_BEAR);
		ProductArry.Add (DeclarationsInApp.IAP_24_UNLOCK_DEVIL);
		ProductArry.Add (DeclarationsInApp.IAP_25_UNLOCK_GOLFER);
		ProductArry.Add (DeclarationsInApp.IAP_26_UNLOCK_INDIAN);
		ProductArry.Add (DeclarationsInApp.IAP_27_UNLOCK_REAPER);
		ProductArry.Add (DeclarationsInApp.IAP_28_UNLOCK_SIR);
		ProductArry.Add (DeclarationsInApp.IAP_29_UNLOCK_SOLDIER);
		ProductArry.Add (DeclarationsInApp.IAP_30_UNLOCK_THING);
		// Index 30 starts a run of ids with the same prefix; they map to characters 38 to 57 in
		// the order listed.
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_GUARD);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_BULLDOG);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_SOCCER);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_JOKER);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_PIG);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_PUNK);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_SHERLOCK);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_ENGLISHMAN);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_POLICEMAN);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_FARMER);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_BLUEJACKET);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_QUEEN);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_CAT);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_CHINESE);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_CLEOPATRA);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_FAIR);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_KARATEMAN);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_NURSE);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_PRISONER);
		ProductArry.Add (DeclarationsInApp.IAP_31_UNLOCK_SHE);
		// Index 50 is the first of the last run and maps to character 58; the restore pass finds
		// the start of this run by its position in the list.
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_PAMELA);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_TDRIVER);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_EAGLE);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_HIPIS);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_FARMER);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_SALOONGIRL);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_PILOT);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_GIRIL);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_FBI);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_FORESTGUARD);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_DRAGON);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_STATUE);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_LINCOLN);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_ELVIS);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_MARLIN);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_RAMBO);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_WONDER);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_HARLEY);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_TERMINATOR);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_BASEBALL);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_TURKEY);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_VIKING);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_ELF);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_MERLIN_WIZ);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_GINGER);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_DOC);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_WATER);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_FIRE);
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_NATURE);
		// Index 79 is the last entry and maps to character 87.
		ProductArry.Add (DeclarationsInApp.IAP_3_UNLOCK_ELECTRO);
		
		
	}

	/// <summary>
	/// Searches the purchase manager's product list, not ProductArry, for an exact id match, and
	/// returns the first match. It returns null when the manager has no product with that id, for
	/// example before initProducts has filled the list.
	/// </summary>
	public UM_InAppProduct GetValidProduct(string id)
	{
		for (int i=0; i<SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts.Count; i++) {
			if(SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts[i].id.Equals(id))
			{
				return SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts[i];
			}	
			
		}

		return null;
	}

	/// <summary>
	/// Looks up the manager's product for the id at heroId in ProductArry. heroId is that list
	/// index, so the character it unlocks is heroId + 8. It returns null when the manager's list
	/// has no such product.
	/// </summary>
	public UM_InAppProduct GetValidProductHeroId(int heroId)
	{
		// A heroId outside 0 to ProductArry.Count - 1 makes the List indexer throw
		// ArgumentOutOfRangeException before the search starts.
		string id = ProductArry[heroId];

		for (int i=0; i<SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts.Count; i++) {
			if(SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts[i].id.Equals(id))
			{
				return SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts[i];
			}	
			
		}
		
		return null;
	}
		
		
	/// <summary>
	/// For each manager product that the store reports as purchased, it records the id in the save
	/// data once and re-applies the unlock with the restored flag set. It maps ids the same way as
	/// the purchase flow: fixed branches up to index 49, then index + 8 from the index of the first
	/// last-run id onward. It also starts FlurryLogic first.
	/// </summary>
	public void RestorePurchasesAndroid()
	{
		
		// FlurryLogic is started before the loop, because this method also runs from the billing
		// connection callback and from resume.
		MonoBehaviourSingleton<FlurryLogic>.Instance.Init();

		for (int i=0; i<SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts.Count; i++) {
			// Only the manager's own product list is walked, so ids that initProducts did not
			// register are never restored.
			bool isBuyed = SA_Singleton<UM_InAppPurchaseManager>.Instance.IsProductPurchased (SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts[i]);
			
			if(isBuyed)
			{
				string productId = SA_Singleton<UM_InAppPurchaseManager>.Instance.InAppProducts[i].id;

				// Unlike the purchase flow, it registers an id only when PurchasedHash does not
				// already contain it. This keeps repeated restore passes, such as one on every
				// resume, from adding duplicates.
				if(PersistenceData.Instance.SaveData.PurchasedHash.FindIndex(p=>p.Equals(productId)) < 0)
				{
					PersistenceData.Instance.SaveData.RegisterIAP(productId);

				}
			
				// The unlocks run on every pass for every owned product, even when it was already
				// registered. Each call passes true as the restored flag. For an id in the last
				// run, IndexOf finds its first position, so an id at index 50 unlocks 58. An id
				// missing from ProductArry gives -1, which fails that last check, so nothing is
				// unlocked.
				if(productId.Equals(DeclarationsInApp.IAP_01_UNLOCK_NINJA))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(8, false, true);
				}			
				else if(productId.Equals(DeclarationsInApp.IAP_02_UNLOCK_REDNOSE))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(9, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_03_UNLOCK_BASKETSHOT))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(10, false, true);
				}	
				else if(productId.Equals(DeclarationsInApp.IAP_04_UNLOCK_ZOMBIE))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(11, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_05_UNLOCK_COWBOY))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(12, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_06_UNLOCK_SIRTIE))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(13, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_07_UNLOCK_FOOTBALL))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(14, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_08_UNLOCK_BLINK))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(15, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_09_UNLOCK_CLOWN))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(16, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_10_UNLOCK_PIRATE))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(17, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_11_UNLOCK_ROBOT))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(18, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_12_UNLOCK_ALIEN_REM_ADS))
				{					
					// The ad-removal product goes through UnlockAds with the restored flag set, as
					// in the purchase flow.
					PersistenceData.Instance.SaveData.UnlockAds(true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_13_UNLOCK_FRANKY))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(20, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_14_UNLOCK_DJ))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(21, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_15_UNLOCK_FLYMAN))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(22, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_16_UNLOCK_KNIGHT))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(23, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_17_UNLOCK_MEXICAN))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(24, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_18_UNLOCK_PLANEMAN))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(25, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_19_UNLOCK_PUMPKIN))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(26, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_20_UNLOCK_TURIST))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(27, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_21_UNLOCK_ANGELO))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(28, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_22_UNLOCK_ASTRONOUT))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(29, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_23_UNLOCK_BEAR))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(30, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_24_UNLOCK_DEVIL))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(31, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_25_UNLOCK_GOLFER))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(32, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_26_UNLOCK_INDIAN))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(33, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_27_UNLOCK_REAPER))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(34, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_28_UNLOCK_SIR))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(35, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_29_UNLOCK_SOLDIER))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(36, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_30_UNLOCK_THING))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(37, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_GUARD))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(38, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_BULLDOG))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(39, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_SOCCER))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(40, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_JOKER))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(41, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_PIG))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(42, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_PUNK))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(43, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_SHERLOCK))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(44, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_ENGLISHMAN))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(45, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_POLICEMAN))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(46, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_FARMER))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(47, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_BLUEJACKET))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(48, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_QUEEN))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(49, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_CAT))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(50, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_CHINESE))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(51, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_CLEOPATRA))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(52, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_FAIR))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(53, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_KARATEMAN))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(54, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_NURSE))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(55, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_PRISONER))
				{					
					PersistenceData.Instance.SaveData.UnlockCharacter(56, false, true);
				}
				else if(productId.Equals(DeclarationsInApp.IAP_31_UNLOCK_SHE))
				{					
					// Index 49 is the last fixed branch; the ids from index 50 onward are mapped
					// by their position in ProductArry.
					PersistenceData.Instance.SaveData.UnlockCharacter(57, false, true);
				}
				else if(ProductArry.IndexOf(productId) >= ProductArry.IndexOf(DeclarationsInApp.IAP_3_UNLOCK_PAMELA))
				{
					// Season 3 (58-87), mapped in ProductArry order as OnPurchaseFlowFinishedAction maps them.
					PersistenceData.Instance.SaveData.UnlockCharacter(ProductArry.IndexOf(productId) + 8, false, true);
				}
				
				

			}
			
			
		}

	}

	/// <summary>
	/// Unity calls this with false when the application resumes, and that triggers a fresh restore
	/// pass.
	/// </summary>
	void OnApplicationPause (bool pause)
	{
		// A pause (true) does nothing; only a resume (false) runs the restore pass.
		if(pause == false){
			RestorePurchases();
		}
	}
}
