/*
 * Checks start-up and the command interpreter. Creating Commands shows the splash, which caps the
 * frame rate at 60 and, between 1.4 and 1.6 s, replaces the background with the main menu. Unknown
 * commands, components and buttons get text answers instead of stopping the game.
 */
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void TheSplashLoadsTheStartSceneAndCapsTheFrameRateOnce()
	{
		if (Fresh.Elsewhere()) return;
		var game = new Commands();
		Assert.NotNull(GameObject.Find("BackGround"));
		Assert.Equal(60, Application.targetFrameRate);
		// MaxFPS is either gone or disabled, so the cap is applied only once.
		Assert.False(Object.FindObjectOfType(typeof(MaxFPS)) is MaxFPS fps && fps.enabled);
		game.Wait(1.4f);
		Assert.Null(GameObject.Find("MenuSniper"));
		game.Wait(0.2f);
		Assert.Null(GameObject.Find("BackGround"));
		Assert.NotNull(GameObject.Find("MenuSniper"));
		string screen = game.Look();
		Assert.Contains("state: GAMEMENU", screen);
		Assert.Contains("MenuCoinsCount: " + GameData.coinCount, screen);
	}

	[Fact]
	public void AnUnknownCommandOrComponentIsAnsweredAndTheGameGoesOn()
	{
		if (Fresh.Elsewhere()) return;
		Commands game = Fresh.Start();
		Assert.StartsWith("unknown command", game.Run("jump 3"));
		Assert.StartsWith("no active component", game.Run("tap Nothing Open"));
		Assert.Contains("has no button", game.Run("tap MenuSniper Fly"));
		// A known button answers with an empty string, and this one leaves sound off.
		Assert.Equal(string.Empty, game.Run("tap MenuSniper SoundOnClick"));
		Assert.False(GameData.isSound);
	}
}
