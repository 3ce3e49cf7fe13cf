/*
 * Drives the game through the test host to check camera turning by drag and touch, camera shakes,
 * which sounds play and when, phone-side payment and ad callbacks, and when interstitials are
 * asked for. Each test starts from Fresh.Start and sends text commands through Commands. It then
 * waits, or runs single frames, and reads results back from the Look text, static GameData and
 * Player fields, PlayerPrefs and the recorded AndroidJavaObject calls. Every test returns at once
 * when Fresh.Elsewhere() is true.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class CameraSoundPayTests
{
	/// <summary>
	/// Taps Map1 and then Play, and waits one second so that the round is running before the test
	/// acts on it.
	/// </summary>
	static Commands Round()
	{
		Commands game = Fresh.Start();
		game.Run("tap MenuSniper MapOnClick Map1");
		game.Run("tap Store PlayOnClick");
		game.Wait(1);
		return game;
	}

	static string Heard(Commands game)
	{
		string s = game.Look();
		// The 8 skipped characters are the length of "sounds: ". The result is the text after the
		// last such label.
		return s.Substring(s.LastIndexOf("sounds: ") + 8);
	}

	static CameraController Cam() { return (CameraController)Object.FindObjectOfType(typeof(CameraController)); }

	static void Touches(params Touch[] touches)
	{
		Input.touches.AddRange(touches);
		// The touches are present for exactly one host frame of Commands.Step and are then
		// removed, so each call is one input step.
		Host.Frame(Commands.Step);
		Input.touches.Clear();
	}

	static Touch T(int id, float x, float y, TouchPhase phase = TouchPhase.Moved)
	{
		return new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };
	}

	[Fact]
	public void ADragTurnsTheViewInARoundAndStartLerpRotateEasesItBack()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round();
		game.Run("drag 40 -30");
		Assert.Contains("view: pitch 23.2, yaw 40.0", game.Look());
		Cam().startLerpRotate(0.5f);
		game.Wait(0.24f);
		Assert.InRange(Cam().transform.eulerAngles.y, 15f, 25f);
		game.Wait(0.3f);
		Assert.Contains("view: pitch 0.0, yaw 0.0", game.Look());
		game.Run("drag 40 0");
		Assert.Contains("view: pitch 0.0, yaw 40.0", game.Look());
	}

	[Fact]
	public void ADragStopsAtThePitchAndYawLimitsAndTurnsAtMostTenDegreesAStep()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		Touches(T(0, 0, 0, TouchPhase.Began));
		// Finger 0 jumps 1000 pixels in a single step, but the yaw rises only to 10.0, the
		// per-step cap.
		Touches(T(0, 1000, 0));
		Assert.Contains("pitch 0.0, yaw 10.0", game.Look());
		game.Run("drag 400 -400");
		Assert.Contains("pitch 60.0, yaw 90.0", game.Look());
		game.Run("drag -800 800");
		Assert.Contains("pitch -60.0, yaw -90.0", game.Look());
		CameraController cam = Cam();
		// Yaw 350 with starEulerY 270 is 80 degrees past the start, so a 40-pixel drag meets the
		// 90-degree limit. 270 + 90 = 360, which the expected text shows as 0.0.
		cam.starEulerY = 270;
		cam.transform.eulerAngles = new Vector3(0, 350, 0);
		game.Run("drag 40 0");
		Assert.Contains("yaw 0.0", game.Look());
	}

	[Fact]
	public void OnlyFingersZeroToNineAndTheFirstTwoOfThemTurnTheView()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		// Five fingers begin, but ids 10 and -1 are out of range and finger 2 is a third finger.
		// Only the 100-pixel moves of fingers 0 and 1 should count, giving yaw 20.0.
		Touches(T(10, 0, 0, TouchPhase.Began), T(-1, 0, 0, TouchPhase.Began), T(0, 0, 0, TouchPhase.Began), T(1, 0, 0, TouchPhase.Began), T(2, 0, 0, TouchPhase.Began));
		Touches(T(10, 100, 0), T(-1, 100, 0), T(0, 100, 0), T(1, 100, 0), T(2, 100, 0));
		Assert.Contains("yaw 20.0", game.Look());
		// Fingers 3 and 4 never sent Began; the moves of finger 3 and the end of finger 4 leave
		// the yaw at 20.0. Finger 3 ending at 600, 100 pixels past its last position, then adds
		// 10.
		Touches(T(3, 500, 0));
		Touches(T(4, 900, 0, TouchPhase.Ended));
		Assert.Contains("yaw 20.0", game.Look());
		Touches(T(3, 600, 0, TouchPhase.Ended));
		Assert.Contains("yaw 30.0", game.Look());
	}

	[Fact]
	public void TheSensitivitySetInTheSettingsSetsTheRateOfTheNextDrag()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		GameData.bDesc = false;
		// Sensitivity slides to 0 and then to 1, with a 2-pixel drag after each. The asserted yaw
		// 12.2 is the sum of both drags, and 1.03 is the value saved by the second slide.
		foreach (string slide in new[] { "0", "1" })
		{
			game.Run("tap MenuSniper SetttingOnClick");
			game.Run("slide Sensitivity " + slide);
			game.Run("tap Store BackOnClick");
			game.Run("drag 2 0");
		}
		Assert.Contains("yaw 12.2", game.Look());
		Assert.Equal(1.03f, PlayerPrefs.GetFloat("sensitivityValue"));
	}

	[Fact]
	public void TheShakesPlayTheirClipsAndTheDamageShakeIsNotRestarted()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		CameraController cam = Cam();
		Animation anim = cam.cameraHolder.animation;
		cam.shake();
		Assert.True(anim["camera_shake"].enabled);
		cam.shakeDamaged();
		// After 0.5 s the second shakeDamaged call must leave the clip near 0.5 s rather than back
		// at 0.
		game.Wait(0.5f);
		cam.shakeDamaged();
		Assert.InRange(anim["camera_shake_damaged"].time, 0.45f, 0.55f);
		cam.shakeExplode(true);
		Assert.True(anim.IsPlaying("camera_shake_explode_little"));
		cam.shakeExplode(false);
		Assert.True(anim.IsPlaying("camera_shake_explode"));
		cam.carDieShake();
		Assert.True(anim.IsPlaying("camera_car_die"));
		cam.rocketEmitShake();
		Assert.True(anim.IsPlaying("camera_shake_rocket_emit"));
	}

	[Fact]
	public void ARoundSoundsItsWaveMusicShotAndReload()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		Assert.Equal("menuSound", Heard(game));
		game.Run("tap MenuSniper MapOnClick Map1");
		game.Run("tap Store PlayOnClick");
		game.Wait(6);
		// Each bracket accepts either of two variants of the scene music and of the radio clip.
		Assert.Matches("^button, button, nextWave, sceneSound[12], radio[12]$", Heard(game));
		game.Run("tap Player FireBtnOnClick");
		game.Wait(1);
		game.Run("tap Player ReloadBtnOnClick");
		game.Wait(2);
		Assert.Matches("^(hit[12], )?AWPShoot, AWPbolt, AWPclipout, button, AWPclipin$", Heard(game));
	}

	[Fact]
	public void GameSoundController2PlaysMenuMusicOutsideARoundAndSceneMusicRadioAndHeartbeatInOne()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round();
		GameData.bDesc = false;
		// Read only to take the sounds so far out of the next readings. The timings that follow
		// then expect radio1 at 4.2 s, silence 4.6 s later, scene music 0.2 s after that, and a
		// heartbeat once life drops to 40.
		Heard(game);
		game.Wait(4.2f);
		Assert.Equal("radio1", Heard(game));
		game.Wait(4.6f);
		Assert.Equal("none", Heard(game));
		game.Wait(0.2f);
		Assert.Equal("sceneSound1", Heard(game));
		Player.lifeValue = 40;
		game.Wait(0.1f);
		Assert.Equal("heart_beatSound", Heard(game));
		game.Run("tap Play BackOnClick");
		Assert.Equal("button, menuSound", Heard(game));
	}

	[Fact]
	public void GameGangsterAndGunSoundsPlayTheirClipsInSequence()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		GangsterSoundControllerS gangster = null;
		GunSoundController gun = null;
		Host.Build(() => { gangster = new GameObject("G").AddComponent<GangsterSoundControllerS>(); gun = new GameObject("W").AddComponent<GunSoundController>(); });
		game.Wait(0.1f);
		Heard(game);
		// The two dryFire broadcasts are expected to give a single dryFireClip.
		foreach (string e in new[] { "dryFire", "dryFire", "MoneyTakeSound", "SwitchShotSound" }) Messenger.Broadcast(e);
		Assert.Equal("dryFireClip, moneyTake, switchShot", Heard(game));
		gangster.AK47ShootSound();
		gangster.AK47ShootSound();
		game.Wait(0.2f);
		gangster.AK47ShootSound();
		gangster.AK47ClipSound();
		gangster.GunClipSound();
		gangster.PlayerdDie();
		game.Wait(2);
		Assert.Matches("^Ak47Shoot, Ak47Shoot, Ak47clipout, dieClips[12], clipout, clipin, boltpull, Ak47clipin$", Heard(game));
		string[] heard = {
			"AWPShoot, AWPclipout, AWPbolt, AWPclipin",
			"ScoutShoot, Scoutclipout, Scoutbolt, Scoutclipin",
			"Sg550Shoot, Sg550clipout, Sg550bolt, Sg550clipin, Sg550bolt",
			"G3sgShoot, G3sgbolt, G3sgclipout, G3sgclipin, G3sgbolt", "none" };
		// Each entry of guns pairs with the expected sequence at the same index in heard. Gun 6 is
		// expected to give no sound at all.
		int[] guns = { 3, 2, 4, 5, 6 };
		for (int i = 0; i < guns.Length; i++)
		{
			GameData.curSelectedGun = guns[i];
			gun.ShootSound();
			gun.ClipSound();
			game.Wait(4);
			Assert.Equal(heard[i], Heard(game));
		}
	}

	[Fact]
	public void NothingSoundsWithSoundOff()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		game.Run("tap MenuSniper SoundOnClick");
		Heard(game);
		game.Run("tap MenuSniper MapOnClick Map1");
		game.Run("tap Store PlayOnClick");
		game.Wait(6);
		game.Run("tap Player FireBtnOnClick");
		game.Run("tap Player ReloadBtnOnClick");
		Player.lifeValue = 40;
		foreach (string e in new[] { "PlayHit", "PlayNiceSound", "PlayGrenadeWarn", "MoneyTakeSound", "dryFire" }) Messenger.Broadcast(e);
		var gangster = (GangsterSoundControllerS)Object.FindObjectOfType(typeof(GangsterSoundControllerS));
		gangster.AK47ShootSound();
		gangster.AK47ClipSound();
		gangster.GunShootSound();
		gangster.GunClipSound();
		gangster.PlayerdDie();
		game.Wait(16);
		Assert.Equal("none", Heard(game));
	}

	[Fact]
	public void ThePhoneSidesCallbacksAddCoinsAndResetThePhonesCoins()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		GameObject.Find("GameSniper").SendMessage("AddPointsByPay", "coins1w");
		GameObject.Find("GameSniper").SendMessage("AddPointsByAds", "500");
		// The pay pack and the 500 from ads together are expected to give 12500 coins. The phone's
		// temporary coin count is then reset through the recorded currentActivity call.
		Assert.Equal(12500, GameData.coinCount);
		Assert.Contains("com.unity3d.player.UnityPlayer.currentActivity.resetCoinsTmp()", AndroidJavaObject.calls);
		game.Run("tap MenuSniper AddCoinsOnClick");
		Assert.Contains("StoreCoinsCount: 12500", game.Look());
	}

	[Fact]
	public void EachPayItemGrantsWhatItsBranchSays()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		GameObject sniper = GameObject.Find("GameSniper");
		string[] packs = { "coins18w", "coins3w", "coins4w", "coins7w", "unknown" };
		int[] coins = { 18000, 30000, 40000, 70000, 10000 };
		for (int i = 0; i < packs.Length; i++)
		{
			int before = GameData.coinCount;
			sniper.SendMessage("AddPointsByPay", packs[i]);
			Assert.Equal(before + coins[i], GameData.coinCount);
		}
		// "allscenes" unlocks all three maps. Map index 1 is then locked again, so tapping Map2
		// opens UnlockDialog, and the "scene1" pack is expected to unlock it and close the dialog.
		sniper.SendMessage("AddPointsByPay", "allscenes");
		Assert.Equal(new[] { true, true, true }, GameData.mapBActivate);
		GameData.saveMapBActivate(1, false);
		game.Run("tap MenuSniper MapOnClick Map2");
		Assert.Contains("UnlockDialog", game.Look());
		sniper.SendMessage("AddPointsByPay", "scene1");
		game.Wait(0.1f);
		Assert.Contains("dialogs: none", game.Look());
		Assert.True(GameData.mapBActivate[1]);
		// A message is shown to all listeners; paying "fireawp" must still leave no dialog open
		// and unlock gun index 3 but not 1.
		Messenger<string, int>.Broadcast("ShowMsgAll", "", 1);
		sniper.SendMessage("AddPointsByPay", "fireawp");
		Assert.Contains("dialogs: none", game.Look());
		Assert.True(GameData.gunBActivate[3] && !GameData.gunBActivate[1]);
		sniper.SendMessage("AddPointsByPay", "allguns");
		Assert.True(GameData.gunBActivate.Take(6).All(b => b));
		sniper.SendMessage("AddPointsByPay", "defence");
		Assert.Equal(1000, GameData.defensePower);
		// Ten AddPointsByPay calls were made: five packs, then allscenes, scene1, fireawp, allguns
		// and defence. Each one records one resetCoinsTmp.
		Assert.Equal(10, AndroidJavaObject.calls.Count(c => c.EndsWith("resetCoinsTmp()")));
	}

	[Fact]
	public void InterstitialsAreAskedForByTheSettingsALostRoundAndBackOutsideTheTutorial()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round();
		CytarenSdk ads = CytarenSdk.Instance;
		game.Run("tap Play BackOnClick");
		Assert.Equal(0, ads.interstitialsShown);
		// Leaving the tutorial round by Back asks for no interstitial. With bDesc false, a
		// 500-damage hit on the player loses the round, asks for the first one and shows the
		// message dialog.
		GameData.bDesc = false;
		((Player)Object.FindObjectOfType(typeof(Player))).ApplyDamage(500);
		Assert.Equal(1, ads.interstitialsShown);
		Assert.Contains("MsgDialog", game.Look());
		game.Run("tap Msg ClickMsgBtn Ok");
		game.Run("tap MenuSniper SetttingOnClick");
		// Opening the settings asks for the second interstitial. Backing out of a round started
		// from there asks for the third and ends in GAMEMENU.
		Assert.Equal(2, ads.interstitialsShown);
		game.Run("tap Store PlayOnClick");
		game.Run("tap Play BackOnClick");
		Assert.Equal(3, ads.interstitialsShown);
		Assert.Equal("state: GAMEMENU", game.Look().Split('\n')[0].Trim());
	}
}
