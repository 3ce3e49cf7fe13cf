using UnityEngine;

/// <summary>
/// Game-wide state, prices and texts, and the saved progress. Each save...(..) sets its value and
/// stores it in PlayerPrefs under the member's name; the static constructor reads every saved
/// value back on first use, the field initializers giving the first-run defaults.
/// Gun arrays are indexed as GUNS: 0 AWP, 1 gold AWP, 2 Scout, 3 fire AWP, 4 SG550, 5 G3SG1,
/// 6 Desert Eagle, 7 grenade, 8 no gun.
/// </summary>
public static class GameData
{
	// State.
	public static GameState gameState = GameState.GAMEMENU;
	public static int curMap = 1;
	public static GameMode curMode = GameMode.Level;
	public static int curSelectedGun = 0;
	public static int curSelectedAwp = 0;
	/// <summary>
	/// The tutorial is running; see DoDesc.
	/// </summary>
	public static bool bDesc = true;
	public static bool bLookDownMap = true;
	public static bool isSound = true;
	// Play maps its zoom slider onto fovmin..fovmax, and fovmax must stay fovmin + 37.
	public static float fovmin = 20f;
	public static float fovmax = fovmin + 37f;
	public static float fov = fovmax;
	public static Vector2 touchDownPosition;
	public static Vector2 touchUpPosition;
	/// <summary>
	/// Look sensitivity, 0.03 to 1.03.
	/// </summary>
	public static float sensitivityValue = 0.53f;
	/// <summary>
	/// Enemy skill in custom mode, 1 to 101.
	/// </summary>
	public static int terroristsIntelligent = 10;

	// Economy.
	public static string[] guns = { "AWP", "Gold AWP", "Scout", "Fire AWP", "SG550", "G3SG1", "Desert Eagle", "Grenade", "None" };
	public static int[] gunsPrice = { 0, 20000, 2500, 30000, 6000, 9000, 0, 0, 0 };
	/// <summary>
	/// Price of one spare clip (one grenade for gun 7).
	/// </summary>
	public static int[] gunsBulletsPrice = { 50, 80, 30, 100, 60, 70, 20, 100, 0 };
	public static int[] gunsBulletsPerClip = { 10, 10, 10, 10, 30, 20, 7, 1, 0 };
	public static float[] gunsAttackPower = { 80f, 100f, 60f, 120f, 50f, 70f, 35f, 150f, 0f };
	/// <summary>
	/// Rounds loaded in each gun; a full clip at first.
	/// </summary>
	public static int[] gunBullets = (int[])gunsBulletsPerClip.Clone();
	/// <summary>
	/// Spare clips of each gun.
	/// </summary>
	public static int[] gunsBulletsClip = { 5, 5, 5, 5, 5, 5, 5, 3, 0 };
	/// <summary>
	/// Guns owned: AWP, Desert Eagle and grenade from the start.
	/// </summary>
	public static bool[] gunBActivate = { true, false, false, false, false, false, true, true, false };
	/// <summary>
	/// Maps unlocked (indices 1 and 2 are the ones MenuSniper checks).
	/// </summary>
	public static bool[] mapBActivate = { true, false, false };
	public static int coinCount = 2000;
	public static int medicalCount = 3;
	public static int medicalPrice = 200;
	public static int defensePower = 0;

	/// <summary>
	/// Factor applied to damage taken: 1 with no defence, halved at 1000, towards 0 beyond.
	/// </summary>
	public static float defensePowerxs
	{
		get { return 1000f / (1000f + defensePower); }
	}

	// Rounds.
	/// <summary>
	/// The current map's level; each map keeps its own in level_DefaultMode_MAP1..3.
	/// </summary>
	public static int level_DefaultMode = 1;
	public static int level_DefaultMode_MAP1 = 1;
	public static int level_DefaultMode_MAP2 = 1;
	public static int level_DefaultMode_MAP3 = 1;
	public static int gCountOneLevel_DefaultMode = 0;
	public static int gCountOneWave_DefaultMode = 0;
	public static int gCountKilled_DefaultMode = 0;
	public static int gangsterMinCount = 5;
	public static int gangsterMaxCount = 100;
	public static int gCount_CustomMode = 20;
	public static int gCountOneWave_CustomMode = 0;
	public static int gCountKilled_CustomMode = 0;

	// Texts ("$" is replaced by the caller).
	public static string addBlood = "Health restored!";
	public static string addDefense = "Defence +$";
	public static string addcoins = "+$ coins";
	public static string headshot = "Headshot! +$ coins";
	public static string adjustSensitivity = "Sensitivity: ";
	public static string terroristIntelligent = "Enemy intelligence: ";
	public static string bulletPriceStr = "price per clip: ";
	public static string priceStr = "price: ";
	public static string buyBulletDesc = "Out of ammo! Buy more clips.";
	public static string buyStr = " Buy";
	public static string buySuccess = "Purchase complete: $ coins spent.";
	public static string getCoinDesc = "You got $ coins!";
	public static string noCoins = "Not enough coins!";
	public static string noCoinsToShop = "Not enough coins. Go to the store to get more?";
	public static string enterNumbers = "Please enter a number.";
	public static string greaterZero = "The number must be greater than 0.";
	public static string equip = " Equip it in the weapon store.";
	public static string equipeStr = "Equip";
	public static string equipedStr = "Equipped";
	public static string unlockStr = "Unlock";
	public static string unlockSuccessStr = "Unlocked successfully!";
	public static string unlockAllGunsSuccessStr = "All guns unlocked!";
	public static string unlockAllMapsSuccessStr = "All scenes unlocked!";
	public static string recommandGun = "Recommended weapon: ";
	public static string defenseValueStr = "Defence: ";
	public static string reduceDamage = "Damage reduced: $";
	public static string gameMode = "Mode: ";
	public static string gameModeLevel = "Level";
	public static string gameModeCustom = "Custom";
	public static string mapMsg1 = "The second scene is locked.";
	public static string mapMsg2 = "The third scene is locked.";
	public static string waveStr = "Wave $";
	public static string winStr = "Mission complete! All enemies are down.";
	public static string winStr2 = "Level $ complete!";
	public static string lostStr = "You died. Mission failed.";
	public static string lostStr2 = "You died. Try this level again.";

	// Tutorial: each step is reached by the call that names it, and shows the hint for the next.
	private static string[] descSteps = {
		"Map1", "BuyGunBtn", "SliderSensitivity", "SliderIntelligent", "Play", "Slide",
		"SwitchShoot", "changeslight", "FireButton", "Reload", "Bullet"
	};
	private static string[] descHints = {
		"Tap the weapon button to pick your gun.",
		"Open the Settings tab to set the look sensitivity.",
		"Set how smart the enemies are with the intelligence slider.",
		"Tap Play to start the mission.",
		"Slide on the screen to look around.",
		"Tap the scope button to aim through the sight.",
		"Move the zoom slider to change the magnification.",
		"Tap the fire button to shoot.",
		"Tap the reload button to load a new clip.",
		"Tap the ammo button to buy more clips.",
		"Tutorial complete. Good luck, sniper!"
	};
	private static int descStep = 0;

	static GameData()
	{
		curMode = (GameMode)PlayerPrefs.GetInt("curMode", (int)curMode);
		curSelectedGun = PlayerPrefs.GetInt("curSelectedGun", curSelectedGun);
		curSelectedAwp = PlayerPrefs.GetInt("curSelectedAwp", curSelectedAwp);
		bDesc = PlayerPrefs.GetInt("bDesc", bDesc ? 1 : 0) != 0;
		sensitivityValue = PlayerPrefs.GetFloat("sensitivityValue", sensitivityValue);
		terroristsIntelligent = PlayerPrefs.GetInt("terroristsIntelligent", terroristsIntelligent);
		LoadInts("gunBullets", gunBullets);
		LoadInts("gunsBulletsClip", gunsBulletsClip);
		LoadBools("gunBActivate", gunBActivate);
		LoadBools("mapBActivate", mapBActivate);
		coinCount = PlayerPrefs.GetInt("coinCount", coinCount);
		medicalCount = PlayerPrefs.GetInt("medicalCount", medicalCount);
		defensePower = PlayerPrefs.GetInt("defensePower", defensePower);
		level_DefaultMode_MAP1 = PlayerPrefs.GetInt("level_DefaultMode_MAP1", level_DefaultMode_MAP1);
		level_DefaultMode_MAP2 = PlayerPrefs.GetInt("level_DefaultMode_MAP2", level_DefaultMode_MAP2);
		level_DefaultMode_MAP3 = PlayerPrefs.GetInt("level_DefaultMode_MAP3", level_DefaultMode_MAP3);
		level_DefaultMode = level_DefaultMode_MAP1;	// curMap starts at 1
		gCount_CustomMode = PlayerPrefs.GetInt("gCount_CustomMode", gCount_CustomMode);
	}

	/// <summary>
	/// Buys count items at price each. Returns count when paid, 0 when the coins fall short.
	/// </summary>
	public static int ClickBuy(int count, int price)
	{
		int total = count * price;
		if (total > coinCount)
		{
			Messenger<string>.Broadcast("showMsg", noCoins);
			Messenger<string, int>.Broadcast("PopMsg", noCoinsToShop, 4);
			return 0;
		}
		saveCoinCount(coinCount - total);
		Messenger<string>.Broadcast("showMsg", buySuccess.Replace("$", string.Empty + total));
		return count;
	}

	/// <summary>
	/// Moves the tutorial on when step is its current step; any other call does nothing.
	/// </summary>
	public static void DoDesc(string step)
	{
		if (!bDesc || step != descSteps[descStep])
		{
			return;
		}
		Messenger<string>.Broadcast("showMsg", descHints[descStep]);
		descStep++;
		if (descStep == descSteps.Length)
		{
			descStep = 0;
			bDesc = false;
			SaveInt("bDesc", 0);
		}
	}

	public static void saveCoinCount(int n) { coinCount = n; SaveInt("coinCount", n); }
	public static void saveMedical(int n) { medicalCount = n; SaveInt("medicalCount", n); }
	public static void saveDefensePower(int n) { defensePower = n; SaveInt("defensePower", n); }
	public static void saveGCount(int n) { gCount_CustomMode = n; SaveInt("gCount_CustomMode", n); }
	public static void saveGameMode(GameMode mode) { curMode = mode; SaveInt("curMode", (int)mode); }
	public static void saveCurSelectedGun(int n) { curSelectedGun = n; SaveInt("curSelectedGun", n); }
	public static void saveCurSelectedAwp(int n) { curSelectedAwp = n; SaveInt("curSelectedAwp", n); }
	public static void saveTerroristsIntelligent(int n) { terroristsIntelligent = n; SaveInt("terroristsIntelligent", n); }

	public static void saveSensitivityValue(float f)
	{
		sensitivityValue = f;
		PlayerPrefs.SetFloat("sensitivityValue", f);
		PlayerPrefs.Save();
	}

	public static void saveGunBulletsClip(int gun, int n) { gunsBulletsClip[gun] = n; SaveInt("gunsBulletsClip" + gun, n); }
	public static void saveGunBActivate(int gun, bool b) { gunBActivate[gun] = b; SaveInt("gunBActivate" + gun, b ? 1 : 0); }
	public static void saveMapBActivate(int map, bool b) { mapBActivate[map] = b; SaveInt("mapBActivate" + map, b ? 1 : 0); }

	/// <summary>
	/// Stores every gun's loaded rounds.
	/// </summary>
	public static void saveGunBullets()
	{
		for (int i = 0; i < gunBullets.Length; i++)
		{
			PlayerPrefs.SetInt("gunBullets" + i, gunBullets[i]);
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Sets the current level and stores it as the current map's level.
	/// </summary>
	public static void saveLevelDefaultMode(int n)
	{
		level_DefaultMode = n;
		if (curMap == 1)
		{
			level_DefaultMode_MAP1 = n;
		}
		else if (curMap == 2)
		{
			level_DefaultMode_MAP2 = n;
		}
		else
		{
			level_DefaultMode_MAP3 = n;
		}
		SaveInt("level_DefaultMode_MAP" + curMap, n);
	}

	private static void SaveInt(string key, int value)
	{
		PlayerPrefs.SetInt(key, value);
		PlayerPrefs.Save();
	}

	private static void LoadInts(string key, int[] values)
	{
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = PlayerPrefs.GetInt(key + i, values[i]);
		}
	}

	private static void LoadBools(string key, bool[] values)
	{
		for (int i = 0; i < values.Length; i++)
		{
			values[i] = PlayerPrefs.GetInt(key + i, values[i] ? 1 : 0) != 0;
		}
	}
}
