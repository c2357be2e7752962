/*
 * Checks that startup reaches the main menu with Terms set, and that settings, shop and play each
 * return there on back.
 */
using Xunit;

public class StartTests
{
	[Fact]
	public void SplashReachesTheMainMenuAndItsScreensReturnOnBack()
	{
		World.Start();
		Assert.True(World.IsOpen<MenuMain>());
		Assert.True(World.Data.Terms);
		foreach (string screen in new[] { "ClickSettings", "ClickShop", "ClickPlay" })
		{
			World.Do("press MenuMain." + screen);
			Assert.False(World.IsOpen<MenuMain>());
			World.Do("key back", "wait 0.5");
			Assert.True(World.IsOpen<MenuMain>());
		}
	}
}
