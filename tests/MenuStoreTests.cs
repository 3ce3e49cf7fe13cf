/*
 * End-to-end checks of the main menu and the store pages, driven by text commands and screen
 * dumps. Each test starts from a fresh launch, where Fresh.Start waits out the splash, so counts
 * begin at their defaults: 3 medkits, level mode and, by the coin arithmetic below, 2000 coins.
 * Buying is checked by the coins left, and a refusal by the message, dialog or page that comes up.
 */
using UnityEngine;
using Xunit;

public class MenuStoreTests
{
	/// <summary>
	/// An object counts as shown when GameObject.Find returns it.
	/// </summary>
	static bool On(string name) { return GameObject.Find(name) != null; }

	[Fact]
	public void TheMenuShowsItsCountsSwapsSoundOpensEachStorePageAndQuitsOnEscape()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		string menu = game.Look();
		Assert.Contains("MenuMedicalCount: 3", menu);
		Assert.Contains("MenuMode: Mode: Level", menu);
		// Each tap of the sound button swaps its open and closed icons.
		game.Run("tap MenuSniper SoundOnClick");
		Assert.True(On("SoundClose") && !On("SoundOpen"));
		game.Run("tap MenuSniper SoundOnClick");
		Assert.True(On("SoundOpen") && !On("SoundClose"));
		// With the tutorial off, each menu button opens its store page directly.
		GameData.bDesc = false;
		foreach (string b in new[] { "SwitchWeaponOnClick StoreWeapons", "SetttingOnClick StoreSetting", "AddMedicalOnClick StoreMedical", "AddCoinsOnClick StoreCoins" })
		{
			game.Run("tap MenuSniper " + b.Split(' ')[0]);
			Assert.True(On(b.Split(' ')[1]) && !On("MenuPage"));
			// Closing MsgAll and then pressing Back must return to the menu page with the store
			// hidden.
			game.Run("tap MsgAll CloseOnClick");
			game.Run("tap Store BackOnClick");
			Assert.True(On("MenuPage") && !On("StorePage"));
		}
		// Escape at the menu, with the tutorial off, requests quit.
		game.Run("key escape");
		Assert.True(Host.quitRequested);
	}

	[Fact]
	public void ALockedMapAsksItsPriceAndUnlocksOnlyWithEnoughCoins()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		game.Run("tap MenuSniper MapOnClick Map2");
		string dialog = game.Look();
		Assert.Contains("dialogs: UnlockDialog", dialog);
		// Map2 costs 5000, more than the starting coins, so Open only shows a message and the map
		// stays locked.
		Assert.Contains("5000 coins", dialog);
		game.Run("tap ShowMsg OpenButtonOnClick");
		Assert.Contains("MessageText: Not enough coins!", game.Look());
		Assert.False(GameData.mapBActivate[1]);
		game.Run("tap ShowMsg CloseButtonOnClick");
		Assert.Contains("state: GAMEMENU", game.Look());

		// With 9000 coins, Map3 is bought for 8000, leaving 1000, and the dialog closes. Tapping
		// the map again selects map 3 and opens the weapons page.
		GameData.saveCoinCount(9000);
		game.Run("tap MenuSniper MapOnClick Map3");
		Assert.Contains("8000 coins", game.Look());
		game.Run("tap ShowMsg OpenButtonOnClick");
		string menu = game.Look();
		Assert.Contains("dialogs: none", menu);
		Assert.Contains("MenuCoinsCount: 1000", menu);
		Assert.True(GameData.mapBActivate[2]);
		game.Run("tap MenuSniper MapOnClick Map3");
		Assert.Equal(3, GameData.curMap);
		Assert.True(On("StoreWeapons"));

		// AllMapUnlock also unlocks the remaining locked map.
		game.Run("tap MenuSniper AllMapUnlock");
		Assert.True(GameData.mapBActivate[1]);
		game.Run("tap MenuSniper MapOnClick Map1");
		Assert.Equal(2, GameData.curMap);
	}

	[Fact]
	public void WeaponPagesWrapAndAGunIsBoughtEquippedOrRefusedWithTheStorePrompt()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		game.Run("tap MenuSniper SwitchWeaponOnClick");
		var store = (Store)Object.FindObjectOfType(typeof(Store));
		// Pre from the first page wraps to page 3, and Next from there wraps back to the page with
		// the bullet object.
		game.Run("tap Store PreOnClick");
		Assert.Equal(3, store.weaponsPageIndex);
		game.Run("tap Store NextOnClick");
		Assert.True(store.bullet.activeSelf);
		game.Run("tap Store NextOnClick");
		Assert.Contains("BuyAndUseGun1: $2500 Buy", game.Look());
		// A $2500 gun with too few coins pops the store prompt with only Cancel and Ok2. Cancel
		// goes back to the store with gun 2 still locked.
		game.Run("tap Store BuyGun1OnClick");
		string refused = game.Look();
		Assert.Contains("MsgText: " + GameData.noCoinsToShop, refused);
		Assert.Contains("state: GAMEDLG", refused);
		Assert.True(On("Cancel") && On("Ok2") && !On("Ok"));
		game.Run("tap Msg ClickMsgBtn Cancel");
		Assert.Contains("state: GAMESTORE", game.Look());
		Assert.False(GameData.gunBActivate[2]);

		GameData.saveCoinCount(3000);
		// 3000 − 2500 leaves 500, and the button then reads Equip. A second tap equips gun 2.
		game.Run("tap Store BuyGun1OnClick");
		string bought = game.Look();
		Assert.Contains("StoreCoinsCount: 500", bought);
		Assert.Contains("BuyAndUseGun1: Equip", bought);
		game.Run("tap Store BuyGun1OnClick");
		Assert.Contains("BuyAndUseGun1: Equipped", game.Look());
		Assert.Equal(2, GameData.curSelectedGun);
	}

	[Fact]
	public void CountsAreRefusedWhenEmptyNotANumberOrNotAboveZeroAndBoughtOtherwise()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		game.Run("tap MenuSniper SwitchWeaponOnClick");
		game.Run("tap Store BuyBullet1OnClick");
		game.Run("type BuyBulletCount");
		// An empty count is refused with enterNumbers.
		game.Run("tap Store BuyOnClick");
		Assert.Contains("MessageText: " + GameData.enterNumbers, game.Look());
		game.Run("type BuyBulletCount 4");
		// After typing 4 and pressing Reduce, the buy brings gun 0's clip count to 8 and takes 150
		// coins, from 2000 to 1850.
		game.Run("tap Store ReduceOnClick");
		game.Run("tap Store BuyOnClick");
		Assert.Equal(8, GameData.gunsBulletsClip[0]);
		Assert.Equal(1850, GameData.coinCount);

		game.Run("tap Store CloseOnClick");
		game.Run("tap Store TabsOnClick TabMedical");
		// Text and 0 are refused with different messages: enterNumbers and greaterZero.
		game.Run("type MedicalBuyCount abc");
		game.Run("tap Store BuyMOnClick");
		Assert.Contains("MessageText: " + GameData.enterNumbers, game.Look());
		game.Run("type MedicalBuyCount 0");
		game.Run("tap Store BuyMOnClick");
		Assert.Contains("MessageText: " + GameData.greaterZero, game.Look());
		game.Run("type MedicalBuyCount 2");
		game.Run("tap Store AddMOnClick");
		// 2 plus Add buys 3 medkits, raising the count from 3 to 6 and spending 600 coins (1850 to
		// 1250), 200 each.
		game.Run("tap Store BuyMOnClick");
		string bought = game.Look();
		Assert.Contains("StoreMedicalCount: 6", bought);
		Assert.Contains("StoreCoinsCount: 1250", bought);
		// 50 medkits cost more than the coins left, so nothing is bought, and the message dialog's
		// Ok2 leads to the coin page.
		game.Run("type MedicalBuyCount 50");
		game.Run("tap Store BuyMOnClick");
		Assert.Equal(6, GameData.medicalCount);
		Assert.Contains("dialogs: MsgDialog", game.Look());
		game.Run("tap Msg ClickMsgBtn Ok2");
		Assert.True(On("StoreCoins") && !On("StoreMedical") && !On("MsgDialog"));
	}

	[Fact]
	public void SettingsToggleTheModeBoundTheCountMoveTheSlidersAndAreSavedOnEscape()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		GameData.bDesc = false;
		game.Run("tap MenuSniper SetttingOnClick");
		// The custom-count row shows only in custom mode, where the count starts at 20.
		Assert.False(On("CustomCountRow"));
		game.Run("tap Store SelectModeOnClick");
		Assert.Contains("GangsterCount: 20", game.Look());
		GameData.gCount_CustomMode = 99;
		// From 99, two taps stop at 100; from 6, two reduce taps stop at 5.
		game.Run("tap Store AddGOnClick");
		game.Run("tap Store AddGOnClick");
		Assert.Equal(100, GameData.gCount_CustomMode);
		GameData.gCount_CustomMode = 6;
		game.Run("tap Store ReduceGOnClick");
		game.Run("tap Store ReduceGOnClick");
		Assert.Contains("GangsterCount: 5", game.Look());
		// Slider values 0.25 and 0.5 show as 0.28 and 51, and one UpGradeD tap shows 50.00% damage
		// reduced.
		game.Run("slide Sensitivity 0.25");
		game.Run("slide Intelligent 0.5");
		game.Run("tap Store UpGradeDOnClick");
		string page = game.Look();
		Assert.Contains("SensitivityLabel: Sensitivity: 0.28", page);
		Assert.Contains("IntelligentLabel: Enemy intelligence: 51", page);
		Assert.Contains("StoreDamage: Damage reduced: 50.00%", page);
		// Escape on the setting page saves the settings and returns to the menu, now in custom
		// mode, without quitting.
		game.Run("key escape");
		game.Wait(0.1f);
		Assert.Contains("MenuMode: Mode: Custom", game.Look());
		Assert.Equal(51, PlayerPrefs.GetInt("terroristsIntelligent"));
		Assert.Equal(0.28f, PlayerPrefs.GetFloat("sensitivityValue"));
		Assert.Equal(1, PlayerPrefs.GetInt("curMode"));
		Assert.False(Host.quitRequested);
	}

	[Fact]
	public void FreeCoinsAreAddedOnlyByAPaidAnswer()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		game.Run("tap MenuSniper AddCoinsOnClick");
		// Tapping the free-coins button adds nothing by itself.
		game.Run("tap Store FreeGetCoinOnClick FreeeCoins2");
		game.Wait(1);
		Assert.Equal(2000, GameData.coinCount);
		// A pay success for the BuyCoins2 product adds 18000, taking 2000 to 20000, and shows a
		// message saying so.
		CytarenSdk.PaySuccess(CytarenSdk.GetProductId("BuyCoins2"));
		game.Wait(0.1f);
		string screen = game.Look();
		Assert.Contains("StoreCoinsCount: 20000", screen);
		Assert.Contains("MessageText: You got 18000 coins!", screen);
	}
}
