/*
 * Round-level checks of gangster behaviour, waves, player damage, hiding and medkits.
 * Round.Start(n) begins a round at level n; Start(3) ends with "Level 3 complete". Round.Alive
 * lists the living gangsters, Round.Shoot fires at a gangster or transform, and Round.Until steps
 * the game until a condition holds within the limit given, returning whether it held. Private
 * fields such as bulletsPerClip and defense are read through Round.Get. Several tests force a
 * gangster's gState or gFighting to reach a behaviour without waiting for it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class GangsterTests
{
	/// <summary>
	/// Kills every living gangster through ApplyDamage(true), without aiming.
	/// </summary>
	static void KillAll() { foreach (GangsterS g in Round.Alive()) g.ApplyDamage(true); }

	static GangsterS[] In(GangsterStateS state) { return Round.Alive().Where(g => g.gState == state).ToArray(); }

	[Fact]
	public void GangstersWanderTillShotAtThenTheNextWaveFightsOrHidesAndTheFighterHitsThePlayer()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start(5);
		GangsterS[] wave = Round.Alive();
		Vector3[] at = wave.Select(g => g.transform.position).ToArray();
		// Left alone, the whole wave stays Idle yet moves, so idle gangsters wander.
		game.Wait(2);
		Assert.Equal(wave.Length, In(GangsterStateS.Idle).Length);
		Assert.False(wave.Select(g => g.transform.position).SequenceEqual(at));
		// One body shot alerts the wave: none stay idle, and exactly one fights or looks for the
		// player.
		Round.Shoot(game, wave[0], Round.Body);
		Assert.Empty(In(GangsterStateS.Idle));
		Assert.Single(In(GangsterStateS.Fighting).Concat(In(GangsterStateS.FindingPlayer)));
		for (int i = 0; i < wave.Length; i++) Round.Shoot(game, wave[i], Round.Head, 10 - i);
		// Level 5 has 8 gangsters in all, so once the first wave is dead EnemiesLeft counts the
		// rest.
		Assert.Contains("EnemiesLeft: " + (8 - wave.Length), game.Look());
		game.Wait(4);
		// The next wave sends one fighter, while the others (8, less the first wave, less that
		// one) hide.
		GangsterS fighter = Assert.Single(In(GangsterStateS.Fighting));
		Assert.Equal(8 - wave.Length - 1, In(GangsterStateS.Hide).Length);
		Assert.True(Round.Until(game, () => Player.lifeValue < 100, 30));
		// After hitting the player, the fighter faces along negative z.
		Assert.True(fighter.transform.forward.z < -0.9f);
		Assert.True(Round.Until(game, () => In(GangsterStateS.ReadyFight).Length == 8 - wave.Length - 1, 30));
		Assert.True(Round.Until(game, () => fighter.gState == GangsterStateS.Reload, 60));
		game.Wait(0.3f);
		Assert.Contains("reload", Round.Get<string>(fighter.GetComponent<GangsterAnimS>(), "preAimName"));
		Assert.True(Round.Until(game, () => fighter.gState != GangsterStateS.Reload, 3));
		// After reloading the clip is full again: 20 if the AK47 is shown, 12 otherwise.
		Assert.Equal(fighter.ak47Obj.activeSelf ? 20f : 12f, Round.Get<float>(fighter, "bulletsPerClip"));
		fighter.ApplyDamage(true);
		game.Wait(0.1f);
		// When the fighter dies another takes its place. Killing that one while it is in
		// FindingPlayer still leaves exactly one fighter.
		GangsterS next = Assert.Single(In(GangsterStateS.Fighting));
		next.gState = GangsterStateS.FindingPlayer;
		next.Killed(true);
		game.Wait(0.1f);
		Assert.Single(In(GangsterStateS.Fighting));
	}

	[Fact]
	public void AnArrivingFighterStandsOrCrouchesToShootWithTheSameGunAndThePoseItPlays()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		Player.bHide = true;
		GangsterS[] g = Round.Alive();
		FIGHTING[] moving = { FIGHTING.Walk_ShootFront_AK47, FIGHTING.Walk_ShootFront_ShotGun, FIGHTING.Walk_ShootUp_Ak47, FIGHTING.Walk_ShootUp_ShotGun };
		// Sixteen runs cycle four gangsters through the four walking-and-shooting states.
		for (int n = 0; n < 16; n++)
		{
			GangsterS f = g[n % 4];
			FIGHTING walk = moving[n % 4];
			f.gState = GangsterStateS.Fighting;
			f.gFighting = walk;
			Assert.True(Round.Until(game, () => f.gFighting != walk, 20));
			game.Wait(0.3f);
			// On arrival, a walking state becomes the value 3 or 4 above it, a standing or
			// crouching pose with the same gun and aim.
			Assert.Contains(f.gFighting, new[] { walk + 3, walk + 4 });
			string[] pose = f.gFighting.ToString().Split('_');
			// The animation name is the first two parts in lower case plus the gun part unchanged,
			// so Stand_ShootFront_AK47 gives stand_shootfront_AK47.
			Assert.Equal(pose[0].ToLower() + "_" + pose[1].ToLower() + "_" + pose[2], Round.Get<string>(f.GetComponent<GangsterAnimS>(), "preAimName"));
		}
		// With bLookDownMap set, a fighter with no fighting state picks one from 13 to 17 if its
		// AK47 is shown, otherwise from 18 to 22.
		GameData.bLookDownMap = true;
		foreach (GangsterS f in g) { f.gState = GangsterStateS.Fighting; f.gFighting = FIGHTING.None; }
		game.Wait(0.5f);
		foreach (GangsterS f in g) Assert.InRange((int)f.gFighting, f.ak47Obj.activeSelf ? 13 : 18, f.ak47Obj.activeSelf ? 17 : 22);
	}

	[Fact]
	public void AFighterSearchesWhileAWallBlocksItsViewAndFightsWithItsOwnGunOnSeeingThePlayer()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		GangsterS[] all = Round.Alive();
		foreach (GangsterS other in all.Skip(1)) Object.Destroy(other.gameObject);
		GangsterS g = all[0];
		g.transform.position = new Vector3(0, 0, 10);
		g.gState = GangsterStateS.Fighting;
		g.gFighting = FIGHTING.Stand_ShootFront_AK47;
		GameObject wall = new GameObject("Crate");
		// A 4 by 4 crate stands between the gangster at z 10 and the player at z 0.
		wall.AddComponent<BoxCollider>().size = new Vector3(4, 4, 0.5f);
		wall.transform.position = new Vector3(0, 1, 5);
		float clip = Round.Get<float>(g, "bulletsPerClip");
		// While blocked, the fighter switches to FindingPlayer without firing: its clip is
		// untouched and for 5 s the player loses no life.
		Assert.True(Round.Until(game, () => g.gState == GangsterStateS.FindingPlayer, 5));
		Assert.Equal(clip, Round.Get<float>(g, "bulletsPerClip"));
		int life = Player.lifeValue;
		game.Wait(5);
		Assert.Equal(life, Player.lifeValue);
		Object.Destroy(wall);
		Assert.True(Round.Until(game, () => g.gState == GangsterStateS.Fighting, 20));
		// Once the crate is gone it fights again, from state 6 or 7 if the AK47 is shown,
		// otherwise from 11 or 12.
		int first = g.ak47Obj.activeSelf ? 6 : 11;
		Assert.Contains((int)g.gFighting, new[] { first, first + 1 });
	}

	[Fact]
	public void GangstersGetHarderWithTheLevelAndInCustomModeWithTheIntelligence()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start(30);
		GangsterS[] hard = Round.Alive();
		foreach (GangsterS g in hard)
		{
			Assert.InRange(Round.Get<float>(g, "defense"), 0.2f, 1.1f);
			Assert.InRange(Round.Get<float>(g, "attackforce"), 5f, 11f);
			Assert.InRange(Round.Get<float>(g, "hitPlayRandom"), 0.45f, 0.8f);
			// At level 30 the reward is (int)(5 / defense) * 20, so a defense of 0.5 gives 200.
			// Custom mode below uses 4 in place of 5.
			Assert.Equal((int)(5 / Round.Get<float>(g, "defense")) * 20, Round.Get<int>(g, "rewardCoins"));
		}
		// Level 30 must lift at least one gangster beyond the narrow custom-mode ranges checked
		// below.
		Assert.Contains(hard, g => Round.Get<float>(g, "defense") < 0.95f);
		Assert.Contains(hard, g => Round.Get<float>(g, "attackforce") > 5.2f);
		Assert.Contains(hard, g => Round.Get<float>(g, "hitPlayRandom") > 0.465f);
		game.Run("tap Play BackOnClick");
		GameData.saveGameMode(GameMode.Custom);
		// Custom mode with intelligence 1 keeps every value at or near its lowest.
		GameData.saveTerroristsIntelligent(1);
		game.Run("tap MenuSniper MapOnClick Map1");
		game.Run("tap Store PlayOnClick");
		game.Wait(4.2f);
		foreach (GangsterS g in Round.Alive())
		{
			Assert.InRange(Round.Get<float>(g, "defense"), 0.95f, 1.1f);
			Assert.InRange(Round.Get<float>(g, "attackforce"), 5f, 5.2f);
			Assert.InRange(Round.Get<float>(g, "hitPlayRandom"), 0.45f, 0.465f);
			Assert.Equal((int)(4 / Round.Get<float>(g, "defense")) * 20, Round.Get<int>(g, "rewardCoins"));
		}
	}

	[Fact]
	public void AShotGangsterFallsSoTheOneStandingBehindItCanBeShot()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		GangsterS[] wave = Round.Alive();
		Round.Shoot(game, wave[0], Round.Head);
		// After the first gangster falls, a head shot at the second also lands, leaving 2 down.
		Round.Shoot(game, wave[1], Round.Head, 11);
		Assert.Contains("gangsters: " + (wave.Length - 2) + " alive, 2 down", game.Look());
	}

	[Fact]
	public void WavesComeTillTheQuotaThenTheWinDialogSavesTheNextLevelOrEndsTheCustomCount()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start(3);
		int first = Round.Alive().Length;
		// Level 3 has 6 gangsters: a first wave of 4 or 5, then the rest.
		Assert.InRange(first, 4, 5);
		KillAll();
		game.Wait(4.2f);
		Assert.Equal(6 - first, Round.Alive().Length);
		KillAll();
		game.Wait(2.1f);
		string screen = game.Look();
		Assert.Contains("MsgText: Level 3 complete!", screen);
		Assert.Contains("nextLevel", screen);
		// Winning level 3 saves level 4 for map 2 before the dialog is answered.
		Assert.Equal(4, PlayerPrefs.GetInt("level_DefaultMode_MAP2"));
		game.Run("tap Msg ClickMsgBtn Ok");
		game.Wait(4.2f);
		screen = game.Look();
		Assert.Contains("Level: 4", screen);
		// Level 4 starts with 7 gangsters.
		Assert.Contains("EnemiesLeft: 7", screen);
		game.Run("tap Play BackOnClick");
		GameData.saveGameMode(GameMode.Custom);
		// A custom count of 5 replaces the level quota. The screen shows no Level label, and the
		// round ends with winStr instead of a level message.
		GameData.saveGCount(5);
		game.Run("tap MenuSniper MapOnClick Map1");
		game.Run("tap Store PlayOnClick");
		game.Wait(4.2f);
		screen = game.Look();
		Assert.Contains("EnemiesLeft: 5", screen);
		Assert.DoesNotContain("Level:", screen);
		KillAll();
		game.Wait(4.2f);
		KillAll();
		game.Wait(2.1f);
		Assert.Contains("MsgText: " + GameData.winStr, game.Look());
	}

	[Fact]
	public void AShotPlayerLosesLifeHearsItsHeartAndDyingSeesTheLostDialogThenTheMenu()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		GangsterS g = Round.Alive()[0];
		g.gState = GangsterStateS.Fighting;
		// One forced fighter alone brings life to 50 or below, where the heartbeat sound plays.
		Assert.True(Round.Until(game, () => Player.lifeValue <= 50, 200));
		game.Wait(0.1f);
		string screen = game.Look();
		Assert.Contains("Life: " + Player.lifeValue + "/100", screen);
		Assert.Contains("heart_beatSound", screen);
		Assert.True(Round.Until(game, () => Player.bGameOver, 200));
		screen = game.Look();
		Assert.Contains("Life: 0/100", screen);
		Assert.Contains("MsgText: " + GameData.lostStr2, screen);
		// Losing shows one interstitial and stops the gangster's animation. Ok then returns to the
		// menu with the round gone.
		Assert.Equal(1, CytarenSdk.Instance.interstitialsShown);
		Assert.False(g.animation.isPlaying);
		game.Run("tap Msg ClickMsgBtn Ok");
		screen = game.Look();
		Assert.Contains("state: GAMEMENU", screen);
		Assert.DoesNotContain("gangsters:", screen);
	}

	[Fact]
	public void DamageIsScaledByTheDefenceSparedInTheTutorialAndEndsTheRoundAtZero()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		Player p = Player.Instance;
		// No damage lands while the tutorial is on.
		GameData.bDesc = true;
		p.ApplyDamage(30);
		Assert.Equal(100, Player.lifeValue);
		GameData.bDesc = false;
		// A defence power of 1000 halves damage here: 30 becomes 15, so life falls from 100 to 85.
		GameData.saveDefensePower(1000);
		p.ApplyDamage(30);
		Assert.Equal(85, Player.lifeValue);
		GameData.curMode = GameMode.Custom;
		// 170 more ends the round. A further hit leaves life at 0 with lostStr, the Custom-mode
		// lost message, where level mode shows lostStr2.
		p.ApplyDamage(170);
		Assert.True(Player.bGameOver);
		p.ApplyDamage(30);
		game.Wait(0.1f);
		string screen = game.Look();
		Assert.Contains("Life: 0/100", screen);
		Assert.Contains("MsgText: " + GameData.lostStr, screen);
	}

	[Fact]
	public void HidingCrouchesAtTheHidePointWhereNoGangsterHitsAndStandingReturns()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		Transform body = GameObject.Find("PlayerObj").transform, view = Camera.main.transform;
		Round.Alive()[0].gState = GangsterStateS.Fighting;
		// Hiding moves the body back to z -1 and the camera down to y -0.1. For 30 s, with a
		// fighter active, no damage lands.
		game.Run("tap Play HideOnClick");
		Assert.Equal(-1, body.position.z);
		Assert.Equal(-0.1f, view.position.y, 3);
		Assert.True(GameObject.Find("NoHide") != null && GameObject.Find("Hide") == null);
		game.Wait(30);
		Assert.Equal(100, Player.lifeValue);
		// Standing returns the body to z 0 and the camera to y 0.6, and the fighter can hit again.
		game.Run("tap Play NoHideOnClick");
		Assert.Equal(0, body.position.z);
		Assert.Equal(0.6f, view.position.y, 3);
		Assert.True(GameObject.Find("Hide") != null && GameObject.Find("NoHide") == null);
		Assert.True(Round.Until(game, () => Player.lifeValue < 100, 30));
	}

	[Fact]
	public void AMedkitHealsTwentyAndWithNoneLeftTheButtonBuysFive()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		// One medkit adds 20, taking life from 60 to 80, and uses one of the three.
		Player.lifeValue = 60;
		game.Run("tap Play MedicalOnClick");
		string screen = game.Look();
		Assert.Contains("Life: 80/100", screen);
		Assert.Contains("HudMedicalCount: 2", screen);
		Assert.Contains("drinkMedkit", screen);
		// With none left, the button buys five, leaving 1000 coins on the HUD, and heals nothing.
		GameData.saveMedical(0);
		game.Run("tap Play MedicalOnClick");
		screen = game.Look();
		Assert.Contains("HudMedicalCount: 5", screen);
		Assert.Contains("HudCoinsCount: 1000", screen);
		Assert.Contains("Life: 80/100", screen);
	}

	[Fact]
	public void AMedkitCapsAtAHundredAndAPickupAppearsAtSeventyOrLessAndHealsWhenShot()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		Player.lifeValue = 90;
		game.Run("tap Play MedicalOnClick");
		// From 90 one medkit caps life at 100. The second tap at full life uses none, so two
		// remain.
		game.Run("tap Play MedicalOnClick");
		Assert.Equal(100, Player.lifeValue);
		Assert.Equal(2, GameData.medicalCount);
		Player.lifeValue = 71;
		// At 71 no pickup appears even after 60 s; at 70 one appears at (0, 0, 5).
		game.Wait(60);
		Assert.Null(GameObject.FindGameObjectWithTag("Medical"));
		Player.lifeValue = 70;
		game.Wait(0.1f);
		GameObject kit = GameObject.FindGameObjectWithTag("Medical");
		Assert.Equal(new Vector3(0, 0, 5), kit.transform.position);
		// Shooting the pickup heals to 100 and removes it.
		Round.Shoot(game, kit.transform, 0.6f, 5);
		Assert.Equal(100, Player.lifeValue);
		Assert.True(kit == null);
	}
}
