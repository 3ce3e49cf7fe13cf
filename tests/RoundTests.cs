/*
 * Plays whole rounds through text commands such as tap, slide, drag and wait, then checks the
 * scene, the HUD text from Look and GameData. Round starts a round at a chosen level, shoots a
 * target placed on the scope line, and polls for a condition. Its Get method reads private fields
 * by reflection so tests can compute expected rewards and damage. The tests cover round setup,
 * scope zoom and head shots, damage and payouts, fire intervals, reloading, weapon switching with
 * the grenade throw, and gun three.
 */
using System;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>A round on the first map's button, the tutorial left, and the first wave in.</summary>
static class Round
{
	public static Commands Start(int level = 1)
	{
		Commands game = Fresh.Start();
		GameData.bDesc = false;
		// The level is set before Play is tapped so the round starts at it.
		GameData.level_DefaultMode_MAP2 = level;
		game.Run("tap MenuSniper MapOnClick Map1");
		game.Run("tap Store PlayOnClick");
		game.Wait(4.2f);
		return game;
	}

	public static GangsterS[] Alive()
	{
		// Only objects tagged Gangsters are returned. The damage test expects two of four after
		// two kills, so killed gangsters no longer match this tag.
		return GameObject.FindGameObjectsWithTag("Gangsters").Select(g => g.GetComponent<GangsterS>()).ToArray();
	}

	/// <summary>Heights that put a gangster's head or body on the line through the scope's centre.</summary>
	public const float Head = -1.1f, Body = 0;

	/// <summary>Stands the target on the line through the scope's centre, z ahead, fires and waits for the gun.</summary>
	public static void Shoot(Commands game, Component target, float y, float z = 10)
	{
		// The scope is only tapped when it is off, because a second tap leaves it and the field of
		// view goes back to 60.
		if (!Player.bSight) game.Run("tap Play SightOnClick");
		target.transform.position = new Vector3(0, y, z);
		game.Run("tap Play FireOnClick");
		// The wait lets the next shot fire, since a tap soon after a shot spends nothing.
		game.Wait(1.1f);
	}

	/// <summary>Lets the game run until the condition holds, at most that many seconds; returns whether it held.</summary>
	public static bool Until(Commands game, Func<bool> done, float seconds)
	{
		// Polls in 0.1 s steps, so it can run up to one step past the limit. For 0.25 s it waits
		// at t = 0, 0.1 and 0.2. The last check after the loop catches a condition met on the
		// final step.
		for (float t = 0; t < seconds && !done(); t += 0.1f) game.Wait(0.1f);
		return done();
	}

	public static T Get<T>(object o, string field)
	{
		// GetField returns null for a name that is not a non-public instance field of the runtime
		// type, so GetValue then throws. A wrong T fails the cast.
		return (T)o.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(o);
	}
}

public class RoundTests
{
	[Fact]
	public void PlayBuildsTheMapPlacesThePlayerGivesTheGunAndSendsAWave()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		// The player is moved off the origin first, so the later check proves that Play puts it
		// back at zero.
		GameObject.Find("PlayerObj").transform.position = new Vector3(5, 0, 5);
		game.Run("tap MenuSniper MapOnClick Map1");
		game.Run("tap Store PlayOnClick");
		Assert.NotNull(GameObject.Find("Scene2(Clone)"));
		Assert.Equal(Vector3.zero, GameObject.Find("PlayerObj").transform.position);
		Assert.NotNull(GameObject.Find("_Player").GetComponent<Player>());
		Assert.NotNull(GameObject.Find("HudGun0"));
		// No gangsters exist right after Play; the wave only appears after the 4.2 s wait.
		Assert.Empty(Round.Alive());
		game.Wait(4.2f);
		string screen = game.Look();
		// GunClip reads rounds in the magazine over spare clips: one shot makes it 9/5, and a
		// reload makes it 10/4.
		foreach (string s in new[] { "GunClip: 10/5", "HudMedicalCount: 3", "HudCoinsCount: 2000", "Life: 100/100", "Level: 1", "EnemiesLeft: 4", "gangsters: 4 alive", "nextWave" })
			Assert.Contains(s, screen);
	}

	[Fact]
	public void AHeadShotAimedThroughTheScopeKillsTheGangsterAheadAndTheHudCountsIt()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		game.Run("tap Play SightOnClick");
		// The scope alone narrows the field of view from 60 to 57. The slider at 0.5 brings it to
		// the 38.5 checked below.
		Assert.Contains("fov 57.0", game.Look());
		game.Run("slide Zoom 0.5");
		Assert.True(GameObject.Find("Sight") != null && GameObject.Find("Zoom") != null && GameObject.Find("Switch") == null);
		GangsterS g = Round.Alive()[0];
		// A head shot pays 1.3 times the reward, truncated: a reward of 100 pays 130.
		int pay = (int)(1.3f * Round.Get<int>(g, "rewardCoins"));
		// The drag pitches the view to -6.2. At 10 ahead, tan 6.2° × 10 ≈ 1.1, the same offset as
		// Round.Head, so a gangster at height 0 is hit in the head.
		game.Run("drag 0 8");
		g.transform.position = new Vector3(0, 0, 10);
		game.Run("tap Play FireOnClick");
		game.Wait(1.1f);
		string screen = game.Look();
		Assert.Contains("view: pitch -6.2, yaw 0.0, fov 38.5", screen);
		Assert.Contains("HudCoinsCount: " + (2000 + pay), screen);
		Assert.Contains("EnemiesLeft: 3", screen);
		Assert.Contains("gangsters: 3 alive, 1 down", screen);
		Assert.Contains("moneyTake", screen);
		Assert.Contains("dieClips", screen);
		// A name starting with "die" shows a death animation was picked.
		Assert.StartsWith("die", Round.Get<string>(g.GetComponent<GangsterAnimS>(), "preAimName"));
		game.Run("tap Play SightOnClick");
		Assert.Contains("fov 60.0", game.Look());
	}

	[Fact]
	public void ABodyShotTakesThePowerTimesDefenceAHeadShotPaysMoreAndAWallIsMarked()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		float shown = -1;
		// Records the fraction of blood the HUD is told to show after each hit.
		Messenger<float>.AddListener("showEnemyBlood", f => shown = f);
		GangsterS[] g = Round.Alive();
		float defence = Round.Get<float>(g[0], "defense");
		int pay = Round.Get<int>(g[0], "rewardCoins");
		// The reward is (int)(5 / defence) × 20: a defence of 0.5 gives 10 × 20 = 200.
		Assert.Equal((int)(5 / defence) * 20, pay);
		Round.Shoot(game, g[0], Round.Body);
		// A body shot takes 80 × defence from 100: a defence of 0.5 leaves 0.6.
		Assert.Equal(0.01f * (100 - 80 * defence), shown, 4);
		// No coins are paid until the gangster dies.
		Assert.Equal(2000, GameData.coinCount);
		Round.Shoot(game, g[0], Round.Body);
		Assert.Equal(0, shown);
		// The second body shot kills, so the blood shown is zero and only the base reward is paid.
		Assert.Equal(2000 + pay, GameData.coinCount);
		int head = (int)(1.3f * Round.Get<int>(g[1], "rewardCoins"));
		Round.Shoot(game, g[1], Round.Head, 9);
		Assert.Equal(2000 + pay + head, GameData.coinCount);
		// All gangsters, alive or down, are moved off the scope line. The shot then puts g[0]
		// behind the player, so only the wall is hit and marked, and no one else dies.
		foreach (GameObject o in GameObject.FindGameObjectsWithTag("Gangsters").Concat(GameObject.FindGameObjectsWithTag("GangstersDeath")))
			o.transform.position = new Vector3(9, 0, 9);
		Round.Shoot(game, g[0], Round.Body, -5);
		Assert.NotNull(GameObject.Find("HitWall(Clone)"));
		Assert.Equal(2, Round.Alive().Length);
	}

	[Fact]
	public void FireSpendsARoundAtMostOncePerInterval()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		// Switches to gun 6 and waits out its draw before firing.
		game.Run("tap Play SwitchOnClick");
		game.Wait(1.1f);
		game.Run("tap Play FireOnClick");
		game.Wait(0.1f);
		game.Run("tap Play FireOnClick");
		// A tap 0.1 s after a shot spends nothing, while one 0.2 s after it fires.
		Assert.Equal(6, GameData.gunBullets[6]);
		game.Wait(0.1f);
		game.Run("tap Play FireOnClick");
		Assert.Equal(5, GameData.gunBullets[6]);
	}

	[Fact]
	public void ReloadUsesASpareClipOnAButtonOrAnEmptyMagazineAndWithNoneAsksToBuy()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		game.Wait(1);
		game.Run("tap Play ReloadOnClick");
		// Reload with a full magazine does nothing, so the clip-out sound never plays.
		Assert.DoesNotContain("AWPclipout", game.Look());
		game.Run("tap Play FireOnClick");
		game.Wait(1.1f);
		game.Run("tap Play ReloadOnClick");
		Assert.Contains("GunClip: 9/5", game.Look());
		game.Wait(1.1f);
		// The spare clip is only swapped in when the reload ends, so 9/5 turns into 10/4 after the
		// wait.
		Assert.Contains("GunClip: 10/4", game.Look());
		GameData.gunBullets[0] = 0;
		game.Run("tap Play FireOnClick");
		game.Wait(1.1f);
		// Firing with an empty magazine reloads on its own, using a spare clip.
		Assert.Contains("GunClip: 10/3", game.Look());
		GameData.gunBullets[0] = 0;
		GameData.gunsBulletsClip[0] = 0;
		game.Run("tap Play FireOnClick");
		string screen = game.Look();
		// With no rounds and no spare clips, fire shows the buy message and plays the dry-fire
		// sound.
		Assert.Contains("MessageText: " + GameData.buyBulletDesc, screen);
		Assert.Contains("dryFireClip", screen);
		Assert.Contains("GunClip: 0/0", screen);
	}

	[Fact]
	public void SwitchGoesSniperPistolGrenadeBackAndTheGrenadeIsPulledThrownAndRedeployed()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		game.Run("tap Play BombOnClick");
		// The bomb button selects gun 7 directly.
		Assert.True(GameObject.Find("HudGun7") != null && GameObject.Find("HudGun0") == null);
		// From the grenade this tap returns to gun 0, so the loop sees the cycle 0 → 6 → 7 repeat.
		game.Run("tap Play SwitchOnClick");
		foreach (int gun in new[] { 6, 7, 0, 6, 7 })
		{
			game.Run("tap Play SwitchOnClick");
			Assert.Equal(gun, GameData.curSelectedGun);
			Assert.NotNull(GameObject.Find("HudGun" + gun));
		}
		game.Wait(1.1f);
		game.Run("tap Play FireOnClick");
		Animation anim = Player.Instance.animation;
		Assert.True(anim.IsPlaying("pullpin"));
		// Pulling the pin takes the grenade from the count, giving 0/3.
		Assert.Contains("GunClip: 0/3", game.Look());
		game.Wait(1.2f);
		Assert.True(anim.IsPlaying("throw"));
		Assert.Contains("grenadeWarn", game.Look());
		game.Wait(0.3f);
		Rigidbody bomb = GameObject.Find("Bomb(Clone)").rigidbody;
		// The thrown bomb leaves forward along z at more than 10.
		Assert.True(bomb.velocity.z > 10);
		game.Wait(0.3f);
		Assert.True(anim.IsPlaying("deploy"));
		game.Wait(1);
		game.Run("tap Play FireOnClick");
		// The redeploy draws a spare grenade, so the count moves from 0/3 to 1/2.
		Assert.Contains("GunClip: 1/2", game.Look());
	}

	[Fact]
	public void TheGunsClipsHandFireBackWhenTheyEndAndGunThreeGetsItsTexture()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Round.Start();
		// The message selects gun 3 without the switch button.
		Messenger<int>.Broadcast("switchWeapon", 3);
		game.Wait(0.1f);
		Player p = Player.Instance;
		Assert.Equal("awp3", p.gunObject.renderer.material.mainTexture.name);
		Assert.True(p.animation.IsPlaying("draw"));
		// The first tap comes during the draw and spends nothing. After 1 s the next tap fires,
		// leaving 9. A tap 0.5 s later is refused, and one 1.1 s after the shot leaves 8.
		int[] fired = { 10, 9, 9, 8 };
		float[] waits = { 1, 0.5f, 0.6f, 1.1f };
		for (int i = 0; i < 4; i++)
		{
			game.Run("tap Play FireOnClick");
			Assert.Equal(fired[i], GameData.gunBullets[3]);
			game.Wait(waits[i]);
		}
		game.Run("tap Play ReloadOnClick");
		Assert.True(p.animation.IsPlaying("reload"));
		// A tap during the reload spends nothing.
		game.Run("tap Play FireOnClick");
		Assert.Equal(8, GameData.gunBullets[3]);
		game.Wait(1.1f);
		Assert.Contains("GunClip: 10/4", game.Look());
	}
}
