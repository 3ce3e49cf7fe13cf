/*
 * Drives the main menu through button handlers. Store-opening handlers set GameData.gameState and
 * Store.storeState, hide menuObj, show storeObj, and broadcast "switchStore" with GAMEMENU plus
 * "buttonClick". Map clicks either pick a map with its default mode and open the weapon store, or
 * show a lock message. Update refreshes the labels once each time the state returns to GAMEMENU.
 */
using UnityEngine;

public class MenuSniper : MonoBehaviour
{
	public GameObject[] gunsObj = null;
	public GameObject menuObj = null;
    public GameObject storeObj = null;
	public UILabel medicalCount = null;
	public UILabel coinsCount = null;
    public UILabel mode = null;
    public GameObject SoundOpen = null;
    public GameObject SoundClose = null;
    public GameObject allMapUnlock = null;
	public UILabel FreeCoins = null;
    /// <summary>
    /// This latch makes Update refresh the menu only on the first frame after gameState becomes
    /// GAMEMENU; it is cleared whenever the state is anything else.
    /// </summary>
    private bool bInit = false;
    public void MapOnClick(GameObject obj)
    {
        if (obj.name.Equals("Map1"))
        {
            if (GameData.bDesc) GameData.DoDesc("Map1");
            // The Map1 button selects curMap 2 with the MAP2 default mode and has no lock check.
            GameData.curMap = 2;
            GameData.bLookDownMap = true;
            GameData.level_DefaultMode = GameData.level_DefaultMode_MAP2;
            gotoStoreWP();
        }
        else if (obj.name.Equals("Map2"))
        {
            // A locked map sets ShowMsg.tmpMapIndex (1 for this button, 3 for Map3) and switches
            // to GAMESHOWMSG instead of opening the store.
            if (!GameData.mapBActivate[1])
            {
                ShowMsg.tmpMapIndex = 1;
                GameData.gameState = GameState.GAMESHOWMSG;
                Messenger.Broadcast("buttonClick");
                return;
            }
            GameData.curMap = 1;
            GameData.bLookDownMap = true;
            GameData.level_DefaultMode= GameData.level_DefaultMode_MAP1;
            gotoStoreWP();
        }
        else if (obj.name.Equals("Map3"))
        {
            if (!GameData.mapBActivate[2])
            {
                ShowMsg.tmpMapIndex = 3;
                GameData.gameState = GameState.GAMESHOWMSG;
                Messenger.Broadcast("buttonClick");
                return;
            }
            GameData.curMap = 3;
            // Only this map sets bLookDownMap to false.
            GameData.bLookDownMap = false;
            GameData.level_DefaultMode = GameData.level_DefaultMode_MAP3;
            gotoStoreWP();
        }
    }

    public void AllMapUnlock()
    {
        // Unlocks indices 1 and 2, the two entries that MapOnClick checks.
        GameData.saveMapBActivate(1, true);
        GameData.saveMapBActivate(2, true);
        Messenger<string>.Broadcast("showMsg", GameData.unlockAllMapsSuccessStr);
    }

    public void SetttingOnClick()
    {
        CytarenSdk.Instance.ShowInterstitial();
        GameData.gameState = GameState.GAMESTORE;
        Store.storeState = StoreState.StoreSetting;
        switchPage(menuObj, storeObj);
        Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
        Messenger.Broadcast("buttonClick");
    }

    public void AddMedicalOnClick()
    {
        GameData.gameState = GameState.GAMESTORE;
        Store.storeState = StoreState.StoreMedical;
        switchPage(menuObj, storeObj);
        Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
        Messenger.Broadcast("buttonClick");
    }

    public void AddCoinsOnClick()
    {
        GameData.gameState = GameState.GAMESTORE;
        Store.storeState = StoreState.StoreCoins;
        switchPage(menuObj, storeObj);
        Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
        Messenger.Broadcast("buttonClick");
    }

    private void AddFreeCoins(int num)
    {
        // Records the watch time, adds num to the saved coins and shows getCoinDesc with each "$"
        // replaced by the amount; with num 50, every $ becomes 50.
        CytarenSdk.SetLastWatchTime();
        GameData.saveCoinCount(GameData.coinCount + num);
        coinsCount.text = "" + GameData.coinCount;
        Messenger.Broadcast("updateStoreData");
        Messenger<string>.Broadcast("showMsg", GameData.getCoinDesc.Replace("$", "" + num));
    }

    public void SettingModeOnClick()
    {
        GameData.gameState = GameState.GAMESTORE;
        Store.storeState = StoreState.StoreSetting;
        switchPage(menuObj, storeObj);
        Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
        Messenger.Broadcast("buttonClick");
    }

	public void ExitOnClick ()
	{
		Application.Quit ();
	}

    public void SoundOnClick()
    {
        // The sound controllers read GameData.isSound on every trigger, so the toggle affects the
        // next sound played.
        GameData.isSound = !GameData.isSound;
        ShowSoundUI();
        Messenger.Broadcast("buttonClick");
    }

	public void SwitchWeaponOnClick ()
	{
		gotoStoreWP ();        
	}

    public void gotoStoreWP()
    {
        GameData.gameState = GameState.GAMESTORE;
        Store.storeState = StoreState.StoreWeapons;
        switchPage(menuObj, storeObj);
        Messenger<GameState>.Broadcast("switchStore", GameState.GAMEMENU);
        Messenger.Broadcast("buttonClick");
        if (!GameData.bDesc)
        {
            // The recommended-gun message appears only when GameData.bDesc is false.
            Messenger<string, int>.Broadcast("ShowMsgAll", GameData.recommandGun, 2);
        }
    }

    public void ShowSoundUI()
    {
        if (GameData.isSound)
        {
            SoundOpen.SetActive(true);
            SoundClose.SetActive(false);
        }

        else
        {
            SoundOpen.SetActive(false);
            SoundClose.SetActive(true);
        }
    }


	private void Start ()
	{
        ShowSoundUI();
		// All gun models are hidden and only the one at curSelectedGun is shown, so that index
		// must lie within gunsObj.
		foreach (GameObject obj in gunsObj) {
			obj.SetActive (false);
		}

		gunsObj [GameData.curSelectedGun].SetActive (true);

		
	}

	/// <summary>
	/// Either page may be null; Update passes null as the current page to just show the menu.
	/// </summary>
	private void switchPage (GameObject curPage,GameObject nextPage) {
		if (curPage != null) {
			curPage.SetActive (false);
		}
		if (nextPage != null) {
			nextPage.SetActive (true);
		}
	}

	private void Update ()
	{
        if (GameData.gameState != GameState.GAMEMENU)
        {
            bInit = false;
            return;
        }
        if(!bInit)
        {
            switchPage(null, menuObj);
            medicalCount.text = "" + GameData.medicalCount;
            coinsCount.text = "" + GameData.coinCount;
            // The mode label is gameMode followed by the custom or level text, depending on
            // curMode.
            if (GameData.curMode == GameMode.Custom)
            {
                mode.text = GameData.gameMode + GameData.gameModeCustom;
            }
            else
            {
                mode.text = GameData.gameMode + GameData.gameModeLevel;
            }
            allMapUnlock.SetActive(false);
            bInit = true;
        }

        // Escape quits the application from the menu unless bDesc is set.
        if (Input.GetKeyDown(KeyCode.Escape) && !GameData.bDesc)  { ExitOnClick(); }
	}
}
