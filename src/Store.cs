/*
 * Drives the in-game store screen. The static storeState picks which panel switchStore shows
 * (coins, weapons, medical, settings, or the bullet dialog over weapons), and preGameState records
 * where the store was opened from. Other code opens or refreshes it through Messenger events
 * registered in Start. Purchases read and save the shared GameData values, then refresh labels
 * through updateStoreData or showWeaponsPage. Weapons are paged two slots at a time over four
 * pages. Coin packs are bought through the payment SDK, and coins are credited in its PaySuccess
 * callback. Play and Back hide every panel and switch to the play or menu page.
 */
using UnityEngine;

public class Store : MonoBehaviour
{
	public GameObject menuObj;

	public GameObject storeObj;

	public GameObject playObj;

	public GameObject storeSetting;

	public GameObject storeMedical;

	public GameObject storeWeapons;

	public GameObject storeCoins;

	public GameObject storeBuyBullets;

	public GameObject[] tabObjs;

	public GameObject tabBgObj;

	public UILabel medicalCount;

	public UILabel coinsCount;

	public GameObject[] weaponObjs;

	public UILabel bulletCount1;

	public UILabel bulletCount2;

	public GameObject[] buyBulletGun1;

	public GameObject[] buyBulletGun2;

	public UILabel buyAndUseGun1;

	public UILabel buyAndUseGun2;

	public GameObject bullet;

	public GameObject bomb;

	public GameObject unlockTexture1;

	public GameObject unlockTexture2;

	public UILabel gunBulletPrice;

	public UILabel needCoins;

	public UIInput buyBulletCount;

	public GameObject bullet2;

	public GameObject bomb2;

	public Transform SelectMode;

	public UISlider sensitivity;

	public UILabel sensitivityLabel;

	public UISlider gIntelligent;

	public UILabel gIntelligentLabel;

	public UILabel gCount;

	public UIInput mCount;

	public UILabel mNeedCoins;

	public UILabel defense;

	public GameObject[] maps;

	public GameObject[] customObjs;

	public GameObject unlockAllGuns;

	public GameObject unlockAllGunsLabel;

	/// <summary>
	/// Slot bought by buyWP when the "buyWP" event is broadcast.
	/// </summary>
	public int selectWp = 1;

	/// <summary>
	/// Set on every switchStore call; PageBack restores GameData.gameState to it.
	/// </summary>
	public static GameState preGameState;

	/// <summary>
	/// Static, so the last panel shown is reopened the next time the store opens.
	/// </summary>
	public static StoreState storeState;

	public UILabel damage;

	/// <summary>
	/// Kept in 0..3 by PreOnClick and NextOnClick. Page p shows gun slots 2p and 2p+1.
	/// </summary>
	public int weaponsPageIndex;

	/// <summary>
	/// Gun slot the bullet dialog prices and fills; set by BuyBullet1OnClick or BuyBullet2OnClick.
	/// </summary>
	private int buyBulletsIndex;

	public void TabsOnClick(GameObject obj)
	{
		// Tabs are ignored while the bullet dialog is open; CloseOnClick is the way out of it.
		if (storeState != StoreState.StoreBuyBullets)
		{
			if (obj.name.Equals("TabCoins"))
			{
				storeState = StoreState.StoreCoins;
			}
			if (obj.name.Equals("TabWeapon"))
			{
				storeState = StoreState.StoreWeapons;
			}
			if (obj.name.Equals("TabMedical"))
			{
				storeState = StoreState.StoreMedical;
			}
			if (obj.name.Equals("TabSetting"))
			{
				storeState = StoreState.StoreSetting;
			}
			// Passing preGameState back in keeps the original origin while the panel is rebuilt.
			switchStore(preGameState);
			Messenger.Broadcast("buttonClick");
		}
	}

	public void PlayOnClick()
	{
		if (GameData.bDesc)
		{
			GameData.DoDesc("Play");
		}
		GameData.saveSensitivityValue(GameData.sensitivityValue);
		// curMap counts from 1 and maps from 0, so curMap 2 loads maps[1].
		CreateMap(GameData.curMap - 1);
		GameData.gameState = GameState.GAMEPLAY;
		storeSetting.SetActive(false);
		storeMedical.SetActive(false);
		storeWeapons.SetActive(false);
		storeCoins.SetActive(false);
		storeBuyBullets.SetActive(false);
		switchPage(storeObj, playObj);
		Messenger.Broadcast("buttonClick");
		Messenger.Broadcast("startGame");
	}

	public void UpGradeDOnClick()
	{
		// Adds a fixed 1000 defense and saves it; the message replaces "$" with 1000.
		GameData.saveDefensePower(GameData.defensePower + 1000);
		Messenger.Broadcast<string>("showMsg", GameData.addDefense.Replace("$", string.Empty + 1000));
		Messenger.Broadcast("updateStoreData");
		Messenger.Broadcast("buttonClick");
	}

	public void BuyMOnClick()
	{
		try
		{
			// A non-numeric, empty or out-of-range entry makes Parse throw and lands in the catch,
			// which shows enterNumbers.
			int count = int.Parse(mCount.label.text);
			if (count <= 0)
			{
				Messenger.Broadcast<string>("showMsg", GameData.greaterZero);
				return;
			}
			// Total price, for example 3 items at a medicalPrice of 200 gives 600.
			int cost = count * GameData.medicalPrice;
			if (cost > GameData.coinCount)
			{
				Messenger.Broadcast<string>("showMsg", GameData.noCoins);
				Messenger.Broadcast<string, int>("PopMsg", GameData.noCoinsToShop, 4);
			}
			else
			{
				GameData.saveCoinCount(GameData.coinCount - cost);
				GameData.saveMedical(GameData.medicalCount + count);
				Messenger.Broadcast<string>("showMsg", GameData.buySuccess.Replace("$", string.Empty + cost));
				updateStoreData();
			}
			// The label shows the computed cost whether or not the purchase went through.
			mNeedCoins.text = string.Empty + cost;
		}
		catch (System.Exception)
		{
			Messenger.Broadcast<string>("showMsg", GameData.enterNumbers);
		}
		// Not reached on the early return for counts of zero or below.
		Messenger.Broadcast("buttonClick");
	}

	public void ReduceMOnClick()
	{
		// Broadcast first, so the click sound plays even when the method returns early.
		Messenger.Broadcast("buttonClick");
		try
		{
			int count = int.Parse(mCount.label.text);
			if (count <= 0)
			{
				Messenger.Broadcast<string>("showMsg", GameData.greaterZero);
				return;
			}
			// A count of 1 steps down to 0; the next press is refused with greaterZero.
			mCount.label.text = string.Empty + (count - 1);
			mNeedCoins.text = string.Empty + (count - 1) * GameData.medicalPrice;
		}
		catch (System.Exception)
		{
			Messenger.Broadcast<string>("showMsg", GameData.enterNumbers);
		}
	}

	public void AddMOnClick()
	{
		try
		{
			int count = int.Parse(mCount.label.text);
			// No upper limit is applied when increasing.
			mCount.label.text = string.Empty + (count + 1);
			mNeedCoins.text = string.Empty + (count + 1) * GameData.medicalPrice;
		}
		catch (System.Exception)
		{
			Messenger.Broadcast<string>("showMsg", GameData.enterNumbers);
		}
		Messenger.Broadcast("buttonClick");
	}

	public void AddGOnClick()
	{
		Messenger.Broadcast("buttonClick");
		// The count stays within gangsterMinCount..gangsterMaxCount. The pre-increment updates the
		// GameData field before it is saved.
		if (GameData.gCount_CustomMode < GameData.gangsterMaxCount)
		{
			GameData.saveGCount(++GameData.gCount_CustomMode);
			gCount.text = string.Empty + GameData.gCount_CustomMode;
		}
	}

	public void ReduceGOnClick()
	{
		Messenger.Broadcast("buttonClick");
		if (GameData.gCount_CustomMode > GameData.gangsterMinCount)
		{
			GameData.saveGCount(--GameData.gCount_CustomMode);
			gCount.text = string.Empty + GameData.gCount_CustomMode;
		}
	}

	public void SelectModeOnClick()
	{
		if (GameData.curMode == GameMode.Custom)
		{
			GameData.saveGameMode(GameMode.Level);
			// The mode knob sits at x -36 for Level and +36 for Custom; showSetting uses the same
			// positions.
			SelectMode.localPosition = new Vector3(-36f, SelectMode.localPosition.y, 0f);
		}
		else
		{
			GameData.saveGameMode(GameMode.Custom);
			SelectMode.localPosition = new Vector3(36f, SelectMode.localPosition.y, 0f);
		}
		if (GameData.curMode == GameMode.Custom)
		{
			foreach (GameObject obj in customObjs)
			{
				obj.SetActive(true);
			}
		}
		else
		{
			foreach (GameObject obj in customObjs)
			{
				obj.SetActive(false);
			}
		}
		Messenger.Broadcast("buttonClick");
	}

	public void ReduceOnClick()
	{
		try
		{
			int count = int.Parse(buyBulletCount.label.text);
			if (count <= 0)
			{
				Messenger.Broadcast<string>("showMsg", GameData.greaterZero);
				return;
			}
			buyBulletCount.label.text = string.Empty + (count - 1);
			showBuyBullets();
		}
		catch (System.Exception)
		{
			Messenger.Broadcast<string>("showMsg", GameData.enterNumbers);
		}
		Messenger.Broadcast("buttonClick");
	}

	public void BuyOnClick()
	{
		try
		{
			int count = int.Parse(buyBulletCount.label.text);
			if (count <= 0)
			{
				Messenger.Broadcast<string>("showMsg", GameData.greaterZero);
				return;
			}
			// Uses the unit price of the slot chosen when the dialog was opened.
			int cost = count * GameData.gunsBulletsPrice[buyBulletsIndex];
			if (cost > GameData.coinCount)
			{
				Messenger.Broadcast<string>("showMsg", GameData.noCoins);
				Messenger.Broadcast<string, int>("PopMsg", GameData.noCoinsToShop, 4);
			}
			else
			{
				GameData.saveCoinCount(GameData.coinCount - cost);
				// Adds the bought count on top of the slot's current clip count.
				GameData.saveGunBulletsClip(buyBulletsIndex, GameData.gunsBulletsClip[buyBulletsIndex] + count);
				Messenger.Broadcast<string>("showMsg", GameData.buySuccess.Replace("$", string.Empty + cost));
				updateStoreData();
			}
			// Refreshes the price labels whether or not the purchase succeeded.
			showBuyBullets();
		}
		catch (System.Exception)
		{
			Messenger.Broadcast<string>("showMsg", GameData.enterNumbers);
		}
		Messenger.Broadcast("buttonClick");
	}

	public void AddOnClick()
	{
		try
		{
			buyBulletCount.label.text = string.Empty + (int.Parse(buyBulletCount.label.text) + 1);
			showBuyBullets();
		}
		catch (System.Exception)
		{
			Messenger.Broadcast<string>("showMsg", GameData.enterNumbers);
		}
		Messenger.Broadcast("buttonClick");
	}

	public void CloseOnClick()
	{
		// Closing the bullet dialog returns to the weapons tab it was opened from.
		storeState = StoreState.StoreWeapons;
		switchStore(preGameState);
		Messenger.Broadcast("buttonClick");
	}

	public void BuyBullet1OnClick()
	{
		storeState = StoreState.StoreBuyBullets;
		// The left gun of the page, for example page 2 gives slot 4; BuyBullet2OnClick uses the
		// right gun, slot 5.
		buyBulletsIndex = 2 * weaponsPageIndex;
		switchStore(preGameState);
		Messenger.Broadcast("buttonClick");
	}

	public void BuyBullet2OnClick()
	{
		storeState = StoreState.StoreBuyBullets;
		buyBulletsIndex = 2 * weaponsPageIndex + 1;
		switchStore(preGameState);
		Messenger.Broadcast("buttonClick");
	}

	public void BuyGun1OnClick()
	{
		if (GameData.bDesc)
		{
			GameData.DoDesc("BuyGunBtn");
		}
		// An owned gun is equipped; otherwise the button tries to buy it.
		if (GameData.gunBActivate[weaponsPageIndex * 2])
		{
			selectGun(weaponsPageIndex * 2);
		}
		else
		{
			buyGun(weaponsPageIndex * 2);
		}
		Messenger.Broadcast("buttonClick");
	}

	public void BuyGun2OnClick()
	{
		if (GameData.gunBActivate[weaponsPageIndex * 2 + 1])
		{
			selectGun(weaponsPageIndex * 2 + 1);
		}
		else
		{
			buyGun(weaponsPageIndex * 2 + 1);
		}
		Messenger.Broadcast("buttonClick");
	}

	public void PreOnClick()
	{
		weaponsPageIndex--;
		if (weaponsPageIndex < 0)
		{
			// Wraps from page 0 back to the last page, 3.
			weaponsPageIndex = 3;
		}
		showWeaponsPage();
		Messenger.Broadcast("buttonClick");
	}

	public void NextOnClick()
	{
		weaponsPageIndex++;
		if (weaponsPageIndex > 3)
		{
			weaponsPageIndex = 0;
		}
		showWeaponsPage();
		Messenger.Broadcast("buttonClick");
	}

	public void UnlockAllGunsOnClick()
	{
	}

	public void BackOnClick()
	{
		// Back is ignored while GameData.bDesc is set. Otherwise the slider values are saved
		// before leaving.
		if (!GameData.bDesc)
		{
			GameData.saveTerroristsIntelligent(GameData.terroristsIntelligent);
			GameData.saveSensitivityValue(GameData.sensitivityValue);
			PageBack();
		}
	}

	public void OnEnable()
	{
		// Removing before adding keeps this handler subscribed at most once per instance.
		CytarenSdk.PaySuccess -= OnPaySuccess;
		CytarenSdk.PaySuccess += OnPaySuccess;
	}

	public void OnDisable()
	{
		CytarenSdk.PaySuccess -= OnPaySuccess;
	}

	public void OnPaySuccess(string id)
	{
		// The product identifier with "BuyCoins" removed gives the pack number 1–5. Any other
		// number matches no case and changes nothing.
		int num = int.Parse(CytarenSdk.GetProductIdentifier(id).Replace("BuyCoins", string.Empty));
		switch (num)
		{
		// Pack sizes: 1 gives 10000 coins, 2 gives 18000, 3 gives 30000, 4 gives 70000 and 5 gives
		// 150000. Each saves the coins, refreshes the store and shows the amount.
		case 1:
		{
			GameData.saveCoinCount(GameData.coinCount + 10000);
			Messenger.Broadcast("updateStoreData");
			string arg3 = GameData.getCoinDesc.Replace("$", string.Empty + 10000);
			Messenger.Broadcast<string>("showMsg", arg3);
			break;
		}
		case 2:
		{
			GameData.saveCoinCount(GameData.coinCount + 18000);
			Messenger.Broadcast("updateStoreData");
			string arg2 = GameData.getCoinDesc.Replace("$", string.Empty + 18000);
			Messenger.Broadcast<string>("showMsg", arg2);
			break;
		}
		case 3:
		{
			GameData.saveCoinCount(GameData.coinCount + 30000);
			Messenger.Broadcast("updateStoreData");
			string arg4 = GameData.getCoinDesc.Replace("$", string.Empty + 30000);
			Messenger.Broadcast<string>("showMsg", arg4);
			break;
		}
		case 4:
		{
			GameData.saveCoinCount(GameData.coinCount + 70000);
			Messenger.Broadcast("updateStoreData");
			string arg = GameData.getCoinDesc.Replace("$", string.Empty + 70000);
			Messenger.Broadcast<string>("showMsg", arg);
			break;
		}
		case 5:
		{
			GameData.saveCoinCount(GameData.coinCount + 150000);
			Messenger.Broadcast("updateStoreData");
			string arg5 = GameData.getCoinDesc.Replace("$", string.Empty + 150000);
			Messenger.Broadcast<string>("showMsg", arg5);
			break;
		}
		}
	}

	public void FreeGetCoinOnClick(GameObject obj)
	{
		// A button named, for example, "FreeeCoins3" requests the product for "BuyCoins3". Coins
		// are added in OnPaySuccess, not here.
		int num = int.Parse(obj.name.Replace("FreeeCoins", string.Empty));
		CytarenSdk.Instance.PayFor(CytarenSdk.GetProductId("BuyCoins" + num));
		Messenger.Broadcast("buttonClick");
	}

	public void buyGun(int gunIndex)
	{
		// When the price exceeds the coins, the player is told and pointed to the coin shop.
		// Otherwise the coins are deducted, the gun is marked owned, and the store is rebuilt to
		// refresh the page.
		if (GameData.gunsPrice[gunIndex] > GameData.coinCount)
		{
			Messenger.Broadcast<string>("showMsg", GameData.noCoins);
			Messenger.Broadcast<string, int>("PopMsg", GameData.noCoinsToShop, 4);
			return;
		}
		GameData.saveCoinCount(GameData.coinCount - GameData.gunsPrice[gunIndex]);
		GameData.saveGunBActivate(gunIndex, true);
		Messenger.Broadcast<string>("showMsg", GameData.buySuccess.Replace("$", string.Empty + GameData.gunsPrice[gunIndex]));
		switchStore(preGameState);
	}

	public void buyWP()
	{
		buyGun(selectWp);
	}

	private void CreateMap(int index)
	{
		// Removes every object tagged MAP before instantiating the chosen one, so only one map
		// remains.
		foreach (GameObject map in GameObject.FindGameObjectsWithTag("MAP"))
		{
			Object.DestroyObject(map);
		}
		Object.Instantiate(maps[index]);
	}

	public void OnSensitivity()
	{
		// Slider 0..1 maps to 0.03..1.03 in 0.01 steps, for example 0.5 gives 0.03 + 50 × 0.01 =
		// 0.53. The next line truncates the result to two decimals.
		GameData.sensitivityValue = 0.03f + (int)(sensitivity.sliderValue * 100f) * 0.01f;
		GameData.sensitivityValue = (int)(GameData.sensitivityValue * 100f) / 100f;
		sensitivityLabel.text = GameData.adjustSensitivity + GameData.sensitivityValue;
		if (GameData.bDesc)
		{
			GameData.DoDesc("SliderSensitivity");
		}
	}

	public void OnTerroristsIntelligent()
	{
		// Slider 0..1 maps to 1..101, for example 0.25 gives 26.
		GameData.terroristsIntelligent = (int)(gIntelligent.sliderValue * 100f) + 1;
		gIntelligentLabel.text = GameData.terroristIntelligent + GameData.terroristsIntelligent;
		if (GameData.bDesc)
		{
			GameData.DoDesc("SliderIntelligent");
		}
	}

	private void PageBack()
	{
		// Returning to gameplay after a game over rebroadcasts startGame; any other origin goes
		// back to the menu page.
		GameData.gameState = preGameState;
		storeSetting.SetActive(false);
		storeMedical.SetActive(false);
		storeWeapons.SetActive(false);
		storeCoins.SetActive(false);
		storeBuyBullets.SetActive(false);
		if (GameData.gameState == GameState.GAMEPLAY)
		{
			switchPage(storeObj, playObj);
			if (Player.bGameOver)
			{
				Messenger.Broadcast("startGame");
			}
		}
		else
		{
			switchPage(storeObj, menuObj);
		}
		Messenger.Broadcast("buttonClick");
	}

	private void selectGun(int gunIndex)
	{
		// The weapon is switched live only when the store was opened from gameplay that is still
		// running. The selection is saved in every case.
		if (preGameState == GameState.GAMEPLAY && !Player.bGameOver)
		{
			Messenger.Broadcast<int>("switchWeapon", gunIndex);
		}
		GameData.saveCurSelectedGun(gunIndex);
		// The pistol and bomb slots are not stored as curSelectedAwp, which is the value the
		// Equipped label is compared against.
		if (gunIndex != (int)GUNS.DESERTEAGLE && gunIndex != (int)GUNS.BOMB)
		{
			GameData.saveCurSelectedAwp(gunIndex);
		}
		showWeaponsPage();
	}

	private void showBuyBullets()
	{
		// The bomb slot shows priceStr; other slots show bulletPriceStr. needCoins is the count
		// times the unit price.
		gunBulletPrice.text = GameData.guns[buyBulletsIndex] + " " + ((buyBulletsIndex != (int)GUNS.BOMB) ? GameData.bulletPriceStr : GameData.priceStr) + GameData.gunsBulletsPrice[buyBulletsIndex];
		needCoins.text = string.Empty + int.Parse(buyBulletCount.label.text) * GameData.gunsBulletsPrice[buyBulletsIndex];
	}

	private void showObjs(GameObject[] objs, bool active)
	{
		foreach (GameObject obj in objs)
		{
			obj.SetActive(active);
		}
	}

	private void showSetting()
	{
		if (GameData.curMode == GameMode.Custom)
		{
			SelectMode.localPosition = new Vector3(36f, SelectMode.localPosition.y, 0f);
		}
		else
		{
			SelectMode.localPosition = new Vector3(-36f, SelectMode.localPosition.y, 0f);
		}
		gCount.text = string.Empty + GameData.gCount_CustomMode;
		// Inverse of OnTerroristsIntelligent: 26 gives 0.25.
		gIntelligent.sliderValue = (GameData.terroristsIntelligent - 1) * 0.01f;
		// Inverse of OnSensitivity: 0.53 gives 0.50.
		sensitivity.sliderValue = (int)((GameData.sensitivityValue - 0.03f) * 100f) * 0.01f;
		if (GameData.curMode == GameMode.Custom)
		{
			foreach (GameObject obj in customObjs)
			{
				obj.SetActive(true);
			}
		}
		else
		{
			foreach (GameObject obj in customObjs)
			{
				obj.SetActive(false);
			}
		}
	}

	private void showWeaponsPage()
	{
		// Hides every gun object, then shows only the current page's two slots.
		foreach (GameObject obj in weaponObjs)
		{
			obj.SetActive(false);
		}
		weaponObjs[weaponsPageIndex * 2].SetActive(true);
		bulletCount1.text = string.Empty + GameData.gunsBulletsClip[weaponsPageIndex * 2];
		if (GameData.gunBActivate[weaponsPageIndex * 2])
		{
			showObjs(buyBulletGun1, true);
			// "Equipped" when this owned slot matches curSelectedAwp; otherwise the label offers
			// to equip it.
			if (GameData.curSelectedAwp == weaponsPageIndex * 2)
			{
				buyAndUseGun1.text = GameData.equipedStr;
			}
			else
			{
				buyAndUseGun1.text = GameData.equipeStr;
			}
			unlockTexture1.SetActive(false);
		}
		else
		{
			showObjs(buyBulletGun1, false);
			buyAndUseGun1.text = "$" + GameData.gunsPrice[weaponsPageIndex * 2] + GameData.buyStr;
			unlockTexture1.SetActive(true);
		}
		weaponObjs[weaponsPageIndex * 2 + 1].SetActive(true);
		bulletCount2.text = string.Empty + GameData.gunsBulletsClip[weaponsPageIndex * 2 + 1];
		if (GameData.gunBActivate[weaponsPageIndex * 2 + 1])
		{
			showObjs(buyBulletGun2, true);
			if (GameData.curSelectedAwp == weaponsPageIndex * 2 + 1)
			{
				buyAndUseGun2.text = GameData.equipedStr;
			}
			else
			{
				buyAndUseGun2.text = GameData.equipeStr;
			}
			unlockTexture2.SetActive(false);
		}
		else
		{
			showObjs(buyBulletGun2, false);
			// Locked slots 1 and 3 show unlockStr instead of a price.
			if (weaponsPageIndex * 2 + 1 == 1)
			{
				buyAndUseGun2.text = GameData.unlockStr;
			}
			else if (weaponsPageIndex * 2 + 1 == 3)
			{
				buyAndUseGun2.text = GameData.unlockStr;
			}
			else
			{
				buyAndUseGun2.text = "$" + GameData.gunsPrice[weaponsPageIndex * 2 + 1] + GameData.buyStr;
			}
			unlockTexture2.SetActive(true);
		}
		// Page 3 (slots 6 and 7) shows the bomb icon and forces both labels to equipedStr,
		// overriding what was set above.
		if (weaponsPageIndex == 3)
		{
			bullet.SetActive(false);
			bomb.SetActive(true);
			buyAndUseGun1.text = GameData.equipedStr;
			buyAndUseGun2.text = GameData.equipedStr;
		}
		else
		{
			bullet.SetActive(true);
			bomb.SetActive(false);
		}
		// The unlock-all button and its label are always hidden.
		unlockAllGunsLabel.SetActive(false);
		unlockAllGuns.SetActive(false);
	}

	private void Start()
	{
		// Other code opens and refreshes the store by broadcasting these events; the GameState
		// argument of switchStore becomes preGameState.
		Messenger.AddListener<GameState>("switchStore", switchStore);
		Messenger.AddListener("updateStoreData", updateStoreData);
		Messenger.AddListener("showWeaponsPage", showWeaponsPage);
		Messenger.AddListener("buyWP", buyWP);
	}

	private void switchPage(GameObject curPage, GameObject nextPage)
	{
		curPage.SetActive(false);
		nextPage.SetActive(true);
	}

	public void switchStore(GameState fromState)
	{
		preGameState = fromState;
		storeObj.SetActive(true);
		storeSetting.SetActive(false);
		storeMedical.SetActive(false);
		storeWeapons.SetActive(false);
		storeCoins.SetActive(false);
		storeBuyBullets.SetActive(false);
		// Shows every tab, then hides the active one and moves the tab background to its place.
		// Tab index 0 is coins, 1 is weapons, 2 is medical and 3 is settings.
		foreach (GameObject obj in tabObjs)
		{
			obj.SetActive(true);
		}
		switch (storeState)
		{
		case StoreState.StoreSetting:
			storeSetting.SetActive(true);
			tabBgObj.transform.localPosition = tabObjs[3].transform.localPosition;
			tabObjs[3].SetActive(false);
			showSetting();
			// Recomputes the values from the sliders that showSetting just set, which also
			// refreshes their labels.
			OnSensitivity();
			OnTerroristsIntelligent();
			break;
		case StoreState.StoreMedical:
			storeMedical.SetActive(true);
			tabBgObj.transform.localPosition = tabObjs[2].transform.localPosition;
			tabObjs[2].SetActive(false);
			break;
		case StoreState.StoreWeapons:
			storeWeapons.SetActive(true);
			tabBgObj.transform.localPosition = tabObjs[1].transform.localPosition;
			tabObjs[1].SetActive(false);
			showWeaponsPage();
			break;
		case StoreState.StoreCoins:
			storeCoins.SetActive(true);
			tabBgObj.transform.localPosition = tabObjs[0].transform.localPosition;
			tabObjs[0].SetActive(false);
			break;
		case StoreState.StoreBuyBullets:
			storeBuyBullets.SetActive(true);
			// The bullet dialog sits over the weapons panel, so both panels are shown and the
			// weapons tab is marked as active.
			storeWeapons.SetActive(true);
			showWeaponsPage();
			tabBgObj.transform.localPosition = tabObjs[1].transform.localPosition;
			tabObjs[1].SetActive(false);
			showBuyBullets();
			if (buyBulletsIndex != (int)GUNS.BOMB)
			{
				bullet2.SetActive(true);
				bomb2.SetActive(false);
			}
			else
			{
				bullet2.SetActive(false);
				bomb2.SetActive(true);
			}
			break;
		}
		// Coin, medical and defense labels are refreshed for every panel.
		updateStoreData();
	}

	private void Update()
	{
		// Escape acts as Back only while the store is the current game state.
		if (GameData.gameState == GameState.GAMESTORE && Input.GetKeyDown(KeyCode.Escape))
		{
			BackOnClick();
		}
	}

	private void updateStoreData()
	{
		medicalCount.text = string.Empty + GameData.medicalCount;
		coinsCount.text = string.Empty + GameData.coinCount;
		defense.text = GameData.defenseValueStr + GameData.defensePower;
		// For example, defensePowerxs 0.8 shows a damage reduction of 20.00%.
		float reduction = 1f - GameData.defensePowerxs;
		damage.text = GameData.reduceDamage.Replace("$", (reduction * 100f).ToString("F2") + "%");
	}
}
