/*
 * End-to-end checks of the in-round store prompt, the gun offer, timed messages, the tutorial and
 * progress across a restart, each driven by text commands. Every test first calls Fresh.Elsewhere,
 * so its body runs in a newly loaded copy of the game with its own saved-values file. Commands.Run
 * takes lines such as "tap Page Method Arg", "key", "drag" or "slide". Wait advances game time,
 * and Look returns the screen as text lines ("state: ...", "dialogs: ...", labels) that the
 * asserts search. Some tests set GameData fields directly to skip setup the UI would otherwise
 * need.
 */
using UnityEngine;
using Xunit;

public class DialogTutorialTests
{
	static bool On(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void TheStorePromptInARoundCancelsBackIntoItOrClearsItForTheCoinStore()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		// With no coins, tapping the bullet button in a round opens the store prompt instead of
		// buying.
		GameData.saveCoinCount(0);
		game.Run("tap Play BulletOnClick");
		Assert.Contains("state: GAMEDLG", game.Look());
		// Cancel must return to the running round, not leave it.
		game.Run("tap Msg ClickMsgBtn Cancel");
		Assert.Contains("state: GAMEPLAY", game.Look());
		game.Run("tap Play BulletOnClick");
		// Ok2 leads to the store: the round ends, so its gangsters line is gone and only the coin
		// page is shown.
		game.Run("tap Msg ClickMsgBtn Ok2");
		string store = game.Look();
		Assert.Contains("state: GAMESTORE", store);
		Assert.DoesNotContain("gangsters:", store);
		Assert.True(On("StoreCoins") && !On("PlayPage") && !On("MsgDialog"));
	}

	[Fact]
	public void TheGunOfferSellsTheNextLockedGunOrPromptsAndClosesWhenAGunIsPaidFor()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		// With the tutorial off, tapping Map1 shows the recommended-gun offer rather than a
		// tutorial step.
		GameData.bDesc = false;
		game.Run("tap MenuSniper MapOnClick Map1");
		string offer = game.Look();
		Assert.Contains("MsgAllText: Recommended weapon: Fire AWP", offer);
		Assert.Contains("state: GAMEDLG", offer);
		// Unlocking with the starting coins is refused with a message dialog, and gun 3 stays
		// locked.
		game.Run("tap MsgAll UnlockBtnOnClick");
		Assert.Contains("dialogs: MsgDialog\n", game.Look());
		game.Run("tap Msg ClickMsgBtn Cancel");
		Assert.False(GameData.gunBActivate[3]);

		// With 40000 coins the same offer buys gun 3, and the 10000 left means it cost 30000. The
		// next offer then names the next locked gun.
		GameData.saveCoinCount(40000);
		game.Run("tap Store BackOnClick");
		game.Run("tap MenuSniper MapOnClick Map1");
		game.Run("tap MsgAll UnlockBtnOnClick");
		Assert.True(GameData.gunBActivate[3]);
		Assert.Contains("StoreCoinsCount: 10000", game.Look());

		game.Run("tap Store BackOnClick");
		game.Run("tap MenuSniper MapOnClick Map1");
		Assert.Contains("Recommended weapon: Gold AWP", game.Look());
		// A paid answer for glodawp unlocks gun 1, closes every dialog and leaves the store
		// showing.
		game.Run("tap GameSniper AddPointsByPay glodawp");
		string paid = game.Look();
		Assert.Contains("dialogs: none", paid);
		Assert.Contains("state: GAMESTORE", paid);
		Assert.True(GameData.gunBActivate[1]);
	}

	[Fact]
	public void AMessageShowsForOneAndAHalfSeconds()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		game.Run("tap MenuSniper AllMapUnlock");
		// The message is still up at 1.4 s and gone by 1.6 s, which brackets a display of 1.5 s.
		game.Wait(1.4f);
		Assert.Contains("MessageText: " + GameData.unlockAllMapsSuccessStr, game.Look());
		game.Wait(0.2f);
		Assert.DoesNotContain("MessageText", game.Look());
	}

	[Fact]
	public void TheTutorialRunsThroughTheButtonsInOrderBlocksEscapeAndBackAndEndsSaved()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		// Escape at the start must not quit while the tutorial runs, as the final check on
		// Host.quitRequested confirms.
		game.Run("key escape");
		string[] steps = { "tap MenuSniper MapOnClick Map1", "tap Store BuyGun1OnClick", "tap Store TabsOnClick TabSetting",
			"tap Store PlayOnClick", "drag 30 0", "tap Play SightOnClick", "slide Zoom 0.5", "tap Play FireOnClick",
			"tap Play ReloadOnClick", "tap Play BulletOnClick" };
		foreach (string step in steps)
		{
			Assert.True(GameData.bDesc);
			game.Run(step);
			// On the setting tab and after Play, escape and both back buttons are tried. The first
			// Look line, the state, must be unchanged afterwards, so all of them are blocked
			// during the tutorial.
			if (step.Contains("TabSetting") || step.Contains("PlayOnClick"))
			{
				game.Wait(1);
				string state = game.Look().Split('\n')[0];
				game.Run("key escape");
				game.Run("tap Store BackOnClick");
				game.Run("tap Play BackOnClick");
				Assert.StartsWith(state, game.Look());
			}
		}
		// After the last step the tutorial flag is off both in memory and in the saved values,
		// where it reads 0 against a default of 1.
		Assert.False(GameData.bDesc);
		Assert.Equal(0, PlayerPrefs.GetInt("bDesc", 1));
		Assert.False(Host.quitRequested);
	}

	[Fact]
	public void ProgressIsThereAfterTheExampleStartsAgain()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		// Second run, after Fresh.Restart: only saved values survive, so every expected value here
		// comes from the first run below. 12500 is the 20000 set there less 7500 spent on the gun
		// and Map2.
		if (Fresh.Restarted)
		{
			string menu = game.Look();
			Assert.Contains("MenuCoinsCount: 12500", menu);
			Assert.Contains("MenuMode: Mode: Custom", menu);
			game.Run("tap MenuSniper MapOnClick Map2");
			Assert.Contains("state: GAMESTORE", game.Look());
			game.Run("tap Store NextOnClick");
			Assert.Contains("BuyAndUseGun1: Equip\n", game.Look());
			game.Run("tap Store TabsOnClick TabSetting");
			string store = game.Look();
			// Sensitivity 0.28 and intelligence 51 are what the settings sliders showed when set
			// to 0.25 and 0.5.
			Assert.Contains("Sensitivity: 0.28", store);
			Assert.Contains("intelligence: 51", store);
			game.Run("tap MenuSniper MapOnClick Map1");
			// The level 2 reached on Map1 was saved.
			Assert.Equal(2, GameData.level_DefaultMode);
			return;
		}
		GameData.bDesc = false;
		GameData.saveCoinCount(20000);
		game.Run("tap MenuSniper MapOnClick Map1");
		game.Run("tap MsgAll CloseOnClick");
		game.Run("tap Store NextOnClick");
		game.Run("tap Store BuyGun1OnClick");
		game.Run("tap Store PlayOnClick");
		game.Wait(1);
		((GangsterManagerS)Object.FindObjectOfType(typeof(GangsterManagerS))).makeGangstersLevel();
		// Ok on the dialog that follows the makeGangstersLevel call must lead on to level 2.
		game.Run("tap Msg ClickMsgBtn Ok");
		Assert.Contains("Level: 2", game.Look());
		game.Run("tap MsgAll CloseOnClick");
		game.Run("tap Play BackOnClick");
		game.Run("tap MenuSniper SetttingOnClick");
		game.Run("tap Store SelectModeOnClick");
		game.Run("slide Sensitivity 0.25");
		game.Run("slide Intelligent 0.5");
		game.Run("tap Store BackOnClick");
		game.Run("tap MenuSniper MapOnClick Map2");
		game.Run("tap ShowMsg OpenButtonOnClick");
		// Runs this test again in a new launch that keeps the saved values, where the Restarted
		// branch checks them.
		Fresh.Restart();
	}
}
