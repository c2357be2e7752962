/*
 * Checks the shop and the rate prompt: an unpaid purchase blocks input until its transaction ends
 * and unlocks nothing, a paid product is logged, kept over a restart and given back by a restore,
 * and the rate prompt's answers are recorded in RateUs.
 */
using UnityEngine;
using Xunit;

public class ShopRateTests
{
	static IAPurchase Shop => World.Get<IAPurchase>();
	static PopupRateUs Rate => World.Get<PopupRateUs>();

	[Fact]
	public void UnpaidPurchaseBlocksTouchesAndBackThenUnlocksNothing()
	{
		World.Start();
		int ended = 0;
		// Counts transaction ends, to show the end comes once and only after the wait.
		Shop.OnTransactionEnd += () => ended++;
		World.Do("press MenuMain.ClickShop");
		// Each list line is an index followed by a product id, so ClickBuy takes an index into
		// ProductArry.
		Assert.StartsWith("0 " + IAPurchase.ProductArry[0] + "\n1 " + IAPurchase.ProductArry[1] + "\n", World.Get<MenuCharacter>().TxtList.text);
		World.Do("press MenuCharacter.ClickBuy 8");
		Assert.True(Shop.ObjInside.activeSelf);
		// While ObjInside is active, both the back key and the exit button are ignored.
		World.Do("key back", "press MenuCharacter.ClickExit");
		Assert.True(World.IsOpen<MenuCharacter>());
		Assert.Equal(0, ended);
		World.Do("wait 1");
		Assert.False(Shop.ObjInside.activeSelf);
		Assert.Equal(1, ended);
		// A restore with a pause and resume around it still leaves nothing purchased.
		World.Do("press MenuCharacter.ClickRestore", "pause", "resume", "wait 1");
		Assert.False(World.Data.IsUnlocked(16));
		Assert.Empty(World.Data.PurchasedHash);
		World.Do("key back");
		Assert.True(World.IsOpen<MenuMain>());
	}

	[Fact]
	public void PaidSeason3CharacterIsLoggedKeptOverRestartAndRestored()
	{
		string elvis = DeclarationsInApp.IAP_3_UNLOCK_ELVIS;
		World.Start();
		// Marking the product as purchased first makes the store report this purchase as paid.
		UM_InAppPurchaseManager.TestMarkPurchased(elvis);
		World.Do("press MenuMain.ClickShop");
		string log = World.Output("press MenuCharacter.ClickBuy " + IAPurchase.ProductArry.IndexOf(elvis), "wait 1");
		Assert.Contains("MATracker: purchase " + elvis, log);
		Assert.Contains("Flurry: IAP " + elvis, log);
		Assert.Contains("purchase recorded: " + elvis, log);
		// Restarting on the save shows the unlock and the purchase record were written to it.
		World.Start(save: World.Save);
		Assert.True(World.Data.IsUnlocked(71));
		Assert.Contains(elvis, World.Data.PurchasedHash);
		// A fresh install: the store still knows the purchase, and a restore gives the character back.
		World.Start();
		UM_InAppPurchaseManager.TestMarkPurchased(elvis);
		World.Do("press MenuMain.ClickShop", "press MenuCharacter.ClickRestore");
		Assert.True(World.Data.IsUnlocked(71));
		Assert.Contains(elvis, World.Data.PurchasedHash);
	}

	static void WinMatch()
	{
		World.Do("press MenuTable.ClickPlay", "wait 1");
		// Taps until play stops or the tournament table is back, whichever comes first.
		while (World.Get<MindBeh>().IsPlaying() && !World.IsOpen<MenuTable>())
			World.TapInTime(10f);
	}

	[Fact]
	public void FirstRatePromptAfterTwoWonMatchesAndItsAnswers()
	{
		World.Start();
		World.Data.TournamentsData.TourArr[1].Status = 0;
		World.Do("press MenuMain.ClickPlay", "press MenuTournament.ClickTournament 1");
		WinMatch();
		Assert.False(Rate.gameObject.activeSelf);
		// The first win brings no prompt; the second does.
		WinMatch();
		Assert.True(Rate.gameObject.activeSelf);
		Assert.Equal("Enjoying the game? Please rate us!", Rate.Txt.text);
		Assert.Equal(1, World.Data.UserRateusShown);
		World.Do("key back");
		// Back closes the prompt and sets RateUs to 10.
		Assert.Equal(10, World.Data.RateUs);
		Assert.False(Rate.gameObject.activeSelf);
		Rate.Show();
		// Yes sets RateUs to 1 and opens the store page at once, while the cloud write waits until
		// more than a second has passed.
		string log = World.Output("press PopupRateUs.ClickYes", "wait 1");
		Assert.Equal(1, World.Data.RateUs);
		Assert.Contains("OpenURL: market://details?id=", log);
		Assert.DoesNotContain("Cloud: write", log);
		Assert.Contains("Cloud: write C_UPSIGHT", World.Output("wait 1.1"));
		World.Do("key back"); // a later back key leaves the answer alone
		Assert.Equal(1, World.Data.RateUs);
		// No: never asked again, and a later back key leaves that alone too.
		Rate.Show();
		World.Do("press PopupRateUs.ClickNo", "key back");
		// No sets RateUs to -1.
		Assert.Equal(-1, World.Data.RateUs);
	}
}
