/*
 * Runs the play session of the sniper scene. It grants rewards from ads and purchases, places the
 * player at a random spawn point, swaps the weapon object, spawns medkits and records touch and
 * mouse positions. Start registers Messenger listeners, so startGame, FailLevel, switchWeapon and
 * changeSkybox are mostly reached through broadcasts. startGame clears leftovers from the last
 * session, moves the player, builds the selected weapon and resets health, then broadcasts
 * makeGangsters, which GangsterManagerS handles to start the first wave. Each frame Update looks
 * up the player and controller again if either reference is lost, then records input and runs the
 * medkit timer.
 */
using UnityEngine;
using System;

public class GameSniper : MonoBehaviour {
	/// <summary>
	/// Rotation of PlayerController saved right after each weapon swap; Update reapplies it
	/// whenever the controller has to be looked up again.
	/// </summary>
	public Quaternion playerControllerRotation;
	/// <summary>
	/// Prefab cloned by MakeMedical at the current map's MedicalPos point.
	/// </summary>
	public Transform medical;
	/// <summary>
	/// Weapon prefabs indexed by the integer GUNS value passed to switchWeapon, including the entry
	/// used for GUNS.NULL.
	/// </summary>
	public GameObject[] weapons;
	/// <summary>
	/// 天空盒
	/// </summary>
	public Material skybox1, skybox2;
	/// <summary>
	/// 出现医疗包的标识
	/// </summary>
	private bool bMakeMedical = false;
	/// <summary>
	/// 天空盒的标识
	/// </summary>
	private bool bSkybox = false;
	/// <summary>
	/// Static so other classes share it; GangsterManagerS sets it to NO_CrossFire each time a
	/// session starts.
	/// </summary>
	public static CrossFireState crossFireState;
	/// <summary>
	/// 制作药包的帧
	/// </summary>
	private float makeMedicalTime;
	/// <summary>
	/// Shared static references: player is the PlayerObj transform and playerController the
	/// PlayerController transform, both found again in Update if they become null.
	/// </summary>
	public static Transform player;
	public static Transform playerController;

	/// <summary>
	/// Int32.Parse reads coins as a decimal string, so a non-numeric value throws before anything
	/// is saved; otherwise the new total is saved, then a message and a store refresh are
	/// broadcast.
	/// </summary>
	public void AddPointsByAds(string coins) {
		GameData.saveCoinCount(GameData.coinCount + Int32.Parse(coins));
		Messenger<string>.Broadcast("showMsg", "Get " + coins + " coins");
		Messenger.Broadcast("updateStoreData");
	}

	/// <summary>
	/// Compares payitem with the string form of each PAYITEM member, and the matching branch saves
	/// its reward and broadcasts the UI messages. For example, coins18w adds 18000 to the saved
	/// coin count and shows getCoinDesc with its "$" replaced by 18000. resetCoinsTmp runs after
	/// whichever branch was taken.
	/// </summary>
	public void AddPointsByPay(string payitem) {
		if ((string.Empty + PAYITEM.scene1).Equals(payitem)) {
			GameData.saveMapBActivate(1, true);
			Messenger.Broadcast("closeShowMsg");
			Messenger<string>.Broadcast("showMsg", GameData.unlockSuccessStr);
		} else if ((string.Empty + PAYITEM.scene2).Equals(payitem)) {
			GameData.saveMapBActivate(2, true);
			Messenger.Broadcast("closeShowMsg");
			Messenger<string>.Broadcast("showMsg", GameData.unlockSuccessStr);
		} else if ((string.Empty + PAYITEM.coins1w).Equals(payitem)) {
			GameData.saveCoinCount(GameData.coinCount + 10000);
			Messenger.Broadcast("updateStoreData");
			Messenger<string>.Broadcast("showMsg", GameData.getCoinDesc.Replace("$", string.Empty + 10000));
		} else if ((string.Empty + PAYITEM.coins18w).Equals(payitem)) {
			GameData.saveCoinCount(GameData.coinCount + 18000);
			Messenger.Broadcast("updateStoreData");
			Messenger<string>.Broadcast("showMsg", GameData.getCoinDesc.Replace("$", string.Empty + 18000));
		} else if ((string.Empty + PAYITEM.coins3w).Equals(payitem)) {
			GameData.saveCoinCount(GameData.coinCount + 30000);
			Messenger.Broadcast("updateStoreData");
			Messenger<string>.Broadcast("showMsg", GameData.getCoinDesc.Replace("$", string.Empty + 30000));
		} else if ((string.Empty + PAYITEM.coins4w).Equals(payitem)) {
			GameData.saveCoinCount(GameData.coinCount + 40000);
			Messenger.Broadcast("updateStoreData");
			Messenger<string>.Broadcast("showMsg", GameData.getCoinDesc.Replace("$", string.Empty + 40000));
		} else if ((string.Empty + PAYITEM.coins7w).Equals(payitem)) {
			GameData.saveCoinCount(GameData.coinCount + 70000);
			Messenger.Broadcast("updateStoreData");
			Messenger<string>.Broadcast("showMsg", GameData.getCoinDesc.Replace("$", string.Empty + 70000));
		} else if ((string.Empty + PAYITEM.glodawp).Equals(payitem)) {
			// The weapons page is refreshed only while the store is the current screen, and the
			// unlock message gets the equip text appended.
			GameData.saveGunBActivate(1, true);
			Messenger<string>.Broadcast("ClickMsgAllBtn", "AllCancel");
			if (GameData.gameState == GameState.GAMESTORE) {
				Messenger.Broadcast("showWeaponsPage");
			}
			Messenger<string>.Broadcast("showMsg", GameData.unlockSuccessStr + GameData.equip);
		} else if ((string.Empty + PAYITEM.fireawp).Equals(payitem)) {
			GameData.saveGunBActivate(3, true);
			Messenger<string>.Broadcast("ClickMsgAllBtn", "AllCancel");
			if (GameData.gameState == GameState.GAMESTORE) {
				Messenger.Broadcast("showWeaponsPage");
			}
			Messenger<string>.Broadcast("showMsg", GameData.unlockSuccessStr + GameData.equip);
		} else if ((string.Empty + PAYITEM.defence).Equals(payitem)) {
			GameData.saveDefensePower(GameData.defensePower + 1000);
			Messenger<string>.Broadcast("showMsg", GameData.addDefense.Replace("$", string.Empty + 1000));
			Messenger.Broadcast("updateStoreData");
		} else if ((string.Empty + PAYITEM.allscenes).Equals(payitem)) {
			// Unlocks maps 1 and 2 with one save call each.
			GameData.saveMapBActivate(1, true);
			GameData.saveMapBActivate(2, true);
			Messenger<string>.Broadcast("showMsg", GameData.unlockAllMapsSuccessStr);
		} else if ((string.Empty + PAYITEM.allguns).Equals(payitem)) {
			// Unlocks guns 1 through 5 with one save call each.
			GameData.saveGunBActivate(1, true);
			GameData.saveGunBActivate(2, true);
			GameData.saveGunBActivate(3, true);
			GameData.saveGunBActivate(4, true);
			GameData.saveGunBActivate(5, true);
			Messenger<string>.Broadcast("showMsg", GameData.unlockAllGunsSuccessStr);
			if (GameData.gameState == GameState.GAMESTORE) {
				Messenger.Broadcast("showWeaponsPage");
			}
		} else {
			GameData.saveCoinCount(GameData.coinCount + 10000);
			Messenger.Broadcast("updateStoreData");
			Messenger<string>.Broadcast("showMsg", GameData.getCoinDesc.Replace("$", string.Empty + 10000));
		}
		U3dCallAndroid.resetCoinsTmp();
	}

	/// <summary>
	/// Map 1 gets skybox1 and any other map number gets skybox2; the main camera must carry a
	/// Skybox component.
	/// </summary>
	public void changeSkybox() {
		if (GameData.curMap == 1) {
			Camera.mainCamera.GetComponent<Skybox>().material = skybox1;
		} else {
			Camera.mainCamera.GetComponent<Skybox>().material = skybox2;
		}
		Debug.Log("changeSkybox");
	}

	/// <summary>
	/// Destroys every object tagged GangstersDeath, Gangsters or Medical; startGame calls it before
	/// placing the player.
	/// </summary>
	private void ClearGangsters() {
		//清除所有已死亡的怪物
		GameObject[] gos = GameObject.FindGameObjectsWithTag("GangstersDeath");
		foreach (GameObject go in gos) {
			Destroy(go.gameObject);
		}
		//清除怪物
		GameObject[] gos2 = GameObject.FindGameObjectsWithTag("Gangsters");
		foreach (GameObject go in gos2) {
			Destroy(go.gameObject);
		}
		//清除药包
		GameObject[] gos3 = GameObject.FindGameObjectsWithTag("Medical");
		foreach (GameObject go in gos3) {
			Destroy(go.gameObject);
		}
	}

	/// <summary>
	/// 退出游戏
	/// </summary>
	/// <param name='str'>
	/// String.
	/// </param>
	public void ExitGame(string str) {
		// The str argument is not used.
		Application.Quit();
	}

	/// <summary>
	/// Shows an interstitial and swaps in the GUNS.NULL weapon, which leaves curSelectedGun
	/// unchanged. It then pops the lost message with lostStr2 in Level mode and lostStr in any
	/// other mode.
	/// </summary>
	public void FailLevel() {
		CytarenSdk.Instance.ShowInterstitial();
		Messenger<int>.Broadcast("switchWeapon", (int)GUNS.NULL);
		if (GameData.curMode == GameMode.Level) {
			Messenger<string,int>.Broadcast("PopMsg", GameData.lostStr2,2);
		} else {
			Messenger<string,int>.Broadcast("PopMsg", GameData.lostStr,2);
		}
	}

    /// <summary>
    /// 制造药包
    /// </summary>
	private void MakeMedical() {
		// Called every frame from Update, but does nothing outside GAMEPLAY.
		if (GameData.gameState == GameState.GAMEPLAY) {
			if (makeMedicalTime == 0) {
				makeMedicalTime = Time.time;
			}
			// A roll happens once more than ten seconds have passed. Range(0, 10) returns 0 to 9
			// and only 6 to 9 pass, so four rolls in ten set the flag.
			if (Time.time - makeMedicalTime > 10) {
				if (UnityEngine.Random.Range(0, 10) > 5) {
					bMakeMedical = true;
				}
				makeMedicalTime = Time.time;
			}
			// The flag stays set until life is at most 70 and not zero. It is then cleared even
			// when a medkit already exists, so no second medkit is created while one is present.
			if (bMakeMedical && Player.lifeValue <= 70 && Player.lifeValue != 0) {
				if (GameObject.FindGameObjectWithTag("Medical") == null) {
					// Uses the object tagged MedicalPos plus the current map number, such as
					// MedicalPos2 on map 2.
					Transform pos = GameObject.FindGameObjectWithTag("MedicalPos" + GameData.curMap).transform;
					Instantiate(medical, pos.position, pos.rotation);
				}
				bMakeMedical = false;
			}
		}
	}

	public void setPlayerPosition() {
		Debug.Log("Cur Map:" + GameData.curMap);
		// Spawn points are tagged PlayerPos plus the map number; the integer Range excludes its
		// upper bound, so every found point can be chosen.
		GameObject[] poss = GameObject.FindGameObjectsWithTag("PlayerPos" + GameData.curMap);
		GameObject pos = poss[UnityEngine.Random.Range(0, poss.Length)];
		player.position = pos.transform.position;
		player.rotation = pos.transform.rotation;
		// The controller takes the player's new rotation, so aiming starts from the spawn point's
		// facing.
		playerController.rotation = player.rotation;
	}

	void Start() {
		// Listeners and the player lookup are set up only when isValidPackage returns true.
		if (U3dCallAndroid.isValidPackage()) {
			player = GameObject.Find("PlayerObj").transform;
			Messenger<int>.AddListener("switchWeapon", switchWeapon);
			Messenger.AddListener("startGame", startGame);
			Messenger.AddListener("FailLevel", FailLevel);
			//先设置跟随位置，因为在update的时候才goto位置
			this.transform.position = Camera.mainCamera.transform.position;
			Messenger.AddListener("changeSkybox", changeSkybox);
		}
	}

	private void startGame() {
		// Order matters: bHide is cleared before switchWeapon, which checks it. The player is
		// moved before switchWeapon, which creates the weapon at player.position.
		Player.bHide = false;
		//首先清除上一次的东西
		ClearGangsters();
		//得到玩家的位置
		setPlayerPosition();
		//初始化武器
		switchWeapon(GameData.curSelectedGun);
		Player.lifeValue = 100;
		Player.bGameOver = false;
		// Sent after health and the game-over flag are reset; GangsterManagerS.makeGangsters
		// responds by starting the first wave.
		Messenger.Broadcast("makeGangsters");
	}

    /// <summary>
    /// 切换武器
    /// 武器控制算法：初始化是控制器跟随位置与角度,如果是换子弹，则奖控制器所转的角度恢复到最初的位置，然后再换子弹
    /// </summary>
    /// <param name="index"></param>
	public void switchWeapon(int index) {
		// For GUNS.NULL the weapon object is still created, but curSelectedGun keeps its old value
		// and initPlay is skipped, so the bullet refill below checks the previously selected gun.
		GUNS gun = (GUNS)index;
		if (gun != GUNS.NULL) {
			GameData.curSelectedGun = index;
		}
		// The current weapon is found by the name _Player; the new one takes that name so the next
		// swap finds it.
		GameObject weapon_old = GameObject.Find("_Player");
		playerController = GameObject.Find("PlayerController").transform;
		Transform pt = playerController.transform;
		Vector3 euler = playerController.eulerAngles;
		// FingerEvent's rotate values are zeroed on every weapon change.
		FingerEvent.xRotateValue = 0;
		FingerEvent.yRotateValue = 0;
		pt.eulerAngles = euler;
		GameObject weapon_new = Instantiate(weapons[index], player.position, player.rotation) as GameObject;
		weapon_new.name = "_Player";
		// Saved so Update can restore the controller's rotation after looking it up again.
		playerControllerRotation = playerController.rotation;
		Destroy(weapon_old.gameObject);
		// Only a real gun gets initPlay. Afterwards an empty gun with a spare clip is refilled:
		// with 30 bullets per clip and 3 clips, bullets become 30 and the saved clip count 2.
		if (gun != GUNS.NULL) {
			weapon_new.BroadcastMessage("initPlay");
		}
		/*--如果换完枪后玩家的子弹剩余量为0，但是当前枪还有备用弹夹，则重新装填
		 * 两种情况，一种是捡的枪没有子弹的，另外一种是切换武器的时候
		 * */
		if (GameData.gunBullets[GameData.curSelectedGun] == 0 && GameData.gunsBulletsClip[GameData.curSelectedGun] > 0) {
			//装填弹夹
			GameData.gunBullets[GameData.curSelectedGun] = GameData.gunsBulletsPerClip[GameData.curSelectedGun];
			//弹夹带子弹量器
			GameData.saveGunBulletsClip(GameData.curSelectedGun, GameData.gunsBulletsClip[GameData.curSelectedGun] - 1);
		}
		//让相机跟随人，这里有个Bug就是如果在捡起武器的瞬间，相机跟随的怪物已经死亡，那么这个操作就会出现奖相机移动到20米位置
		Transform w_t = GameObject.Find("PlayerObj").transform;
		// The weapon is moved onto PlayerObj and parented there so it follows the player.
		weapon_new.transform.position = w_t.position;
		weapon_new.transform.parent = w_t;
		//原先是在update里面做跟随，现在放在这里，也许当前update等不到位置的变动
		this.transform.position = Camera.mainCamera.transform.position;
		// A player who is hiding stays hidden with the new weapon.
		if (Player.bHide) {
			weapon_new.SendMessage("DoHide");
		}
		bSkybox = true;
	}

	void Update() {
		// If the controller reference was lost, it is found again and given the rotation saved at
		// the last weapon swap.
		if (playerController == null) {
			playerController = GameObject.Find("PlayerController").transform;
			playerController.rotation = playerControllerRotation;
		}
		if (player == null) {
			//这里可以不用的，但是防止未知的bug，还是赋值
			player = GameObject.Find("PlayerObj").transform;
			this.transform.position = Camera.mainCamera.transform.position;
		}
		// Input is recorded before the medkit check on every frame.
		UpDownPos();
		MakeMedical();
	}

	/// <summary>
	/// A press start is stored in touchDownPosition. On release touchDownPosition is zeroed and
	/// touchUpPosition is stored, so a zero down position means no press is in progress.
	/// </summary>
	private void UpDownPos() {
		//Android and IOS use this to get touch event
		//Input.GetTouch is a function that shared by android and IOS
		//Refer http://unity3d.com/support/documentation/ScriptReference/Input.GetTouch.html
		for (int i = 0; i < Input.touchCount; i++) {
			Touch touch = Input.GetTouch(i);
			if (touch.phase == TouchPhase.Began) {
				GameData.touchDownPosition = touch.position;
			} else if (touch.phase == TouchPhase.Ended) {
				GameData.touchDownPosition.x = GameData.touchDownPosition.y = 0;
				GameData.touchUpPosition = touch.position;
			}
		}

		//IOS also use this to get touch event
		//Input.GetMouseButtonDown is a function that shared by android and IOS
		//Refer http://docs.unity3d.com/Documentation/ScriptReference/Input.GetMouseButtonDown.html
		if (Input.GetMouseButtonDown(0)) {
			GameData.touchDownPosition = Input.mousePosition;
		} else if (Input.GetMouseButtonUp(0)) {
			GameData.touchDownPosition.x = GameData.touchDownPosition.y = 0;
			GameData.touchUpPosition = Input.mousePosition;
		}
	}
}
