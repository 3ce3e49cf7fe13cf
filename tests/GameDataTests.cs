/*
 * Unit checks of GameData's purchases, defence factor, saving and tutorial steps, run without the
 * UI. The constructor records every "showMsg" and "PopMsg" broadcast into two lists, and the tests
 * read these to see which messages a call sent. Because Fresh.Elsewhere reruns each test in a new
 * copy, the lists and every GameData static start at their defaults in that run.
 */
using System.Collections.Generic;
using Xunit;

public class GameDataTests
{
	readonly List<string> shown = new List<string>();
	readonly List<string> popped = new List<string>();

	public GameDataTests()
	{
		Messenger<string>.AddListener("showMsg", shown.Add);
		// PopMsg entries are kept as "message|number", so one string compares both arguments.
		Messenger<string, int>.AddListener("PopMsg", (m, i) => popped.Add(m + "|" + i));
	}

	[Fact]
	public void ClickBuyTakesTheCoinsWhenThereAreEnough()
	{
		if (Fresh.Elsewhere()) return;
		GameData.saveCoinCount(1000);
		// Five items at 200 cost exactly the 1000 held, so the buy goes through, returns the count
		// and leaves 0.
		Assert.Equal(5, GameData.ClickBuy(5, 200));
		Assert.Equal(0, GameData.coinCount);
		Assert.Equal(GameData.buySuccess.Replace("$", "1000"), shown[0]);
		Assert.Empty(popped);
	}

	[Fact]
	public void ClickBuyRefusesWithTooFewCoinsAndPromptsTheStore()
	{
		if (Fresh.Elsewhere()) return;
		GameData.saveCoinCount(999);
		// 999 is one coin short, so nothing is taken, 0 comes back and the store prompt is popped
		// as well.
		Assert.Equal(0, GameData.ClickBuy(5, 200));
		Assert.Equal(999, GameData.coinCount);
		Assert.Equal(new[] { GameData.noCoins }, shown);
		Assert.Equal(new[] { GameData.noCoinsToShop + "|4" }, popped);
	}

	[Fact]
	public void DefenceFactorStartsAtOneAndFallsTowardsZero()
	{
		if (Fresh.Elsewhere()) return;
		Assert.Equal(1f, GameData.defensePowerxs);
		GameData.saveDefensePower(1000);
		float one = GameData.defensePowerxs;
		GameData.saveDefensePower(100000);
		Assert.InRange(one, 0.01f, 0.99f);
		Assert.InRange(GameData.defensePowerxs, 0f, one * 0.1f);
	}

	[Fact]
	public void SavedValuesAreReadBackAfterARestart()
	{
		if (Fresh.Elsewhere()) return;
		if (Fresh.Restarted)
		{
			Assert.Equal(4321, GameData.coinCount);
			Assert.True(GameData.mapBActivate[2]);
			Assert.True(GameData.gunBActivate[4]);
			// Level 7 went to map 3 because curMap was 3 when it was saved, and map 1 keeps its
			// default of 1.
			Assert.Equal(7, GameData.level_DefaultMode_MAP3);
			Assert.Equal(1, GameData.level_DefaultMode_MAP1);
			Assert.Equal(3, GameData.gunBullets[0]);
			Assert.Equal(GameMode.Custom, GameData.curMode);
			Assert.Equal(0.8f, GameData.sensitivityValue);
			return;
		}
		Assert.Equal(new[] { true, false, false }, GameData.mapBActivate);
		Assert.True(GameData.gunBActivate[0] && GameData.gunBActivate[6] && GameData.gunBActivate[7]);
		GameData.saveCoinCount(4321);
		GameData.saveMapBActivate(2, true);
		GameData.saveGunBActivate(4, true);
		GameData.curMap = 3;
		GameData.saveLevelDefaultMode(7);
		GameData.gunBullets[0] = 3;
		GameData.saveGunBullets();
		GameData.saveGameMode(GameMode.Custom);
		GameData.saveSensitivityValue(0.8f);
		Fresh.Restart();
	}

	[Fact]
	public void TheTutorialAdvancesOnlyOnItsCurrentStepAndEndsSaved()
	{
		if (Fresh.Elsewhere()) return;
		if (Fresh.Restarted)
		{
			Assert.False(GameData.bDesc);
			return;
		}
		string[] steps = { "Map1", "BuyGunBtn", "SliderSensitivity", "SliderIntelligent", "Play", "Slide",
			"SwitchShoot", "changeslight", "FireButton", "Reload", "Bullet" };
		Assert.True(GameData.bDesc);
		// Play is not the first step, so it shows nothing.
		GameData.DoDesc("Play");
		Assert.Empty(shown);
		for (int i = 0; i < steps.Length; i++)
		{
			GameData.DoDesc(steps[i]);
			// Each step is sent twice but shows one message, so a repeat of a finished step is
			// ignored.
			GameData.DoDesc(steps[i]);
			Assert.Equal(i + 1, shown.Count);
		}
		Assert.False(GameData.bDesc);
		GameData.DoDesc("Map1");
		Assert.Equal(steps.Length, shown.Count);
		Fresh.Restart();
	}
}
