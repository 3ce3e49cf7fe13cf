/*
 * Checks the string-keyed event messenger. Listeners taking zero to three arguments are added,
 * broadcast to and removed. A second signature under an event name already in use is refused.
 * REQUIRE_LISTENER mode rejects a broadcast that no one hears, and the broadcast log counts events
 * by name. Each test begins with the Fresh.Elsewhere() guard and returns when it holds.
 */
using System.Collections.Generic;
using Xunit;

public class MessengerTests
{
	[Fact]
	public void ListenersOfEachArityAreAddedCalledAndRemoved()
	{
		if (Fresh.Elsewhere()) return;
		var heard = new List<string>();
		Callback none = () => heard.Add("none");
		Callback<string> one = a => heard.Add(a);
		Callback<string, int> two = (a, b) => heard.Add(a + b);
		Callback<string, int, bool> three = (a, b, c) => heard.Add(a + b + c);
		Messenger.AddListener("e0", none);
		Messenger<string>.AddListener("e1", one);
		// This listener is added through the generic method but broadcast through
		// Messenger<string, int>, so both entry points must reach the same event entry.
		Messenger.AddListener<string, int>("e2", two);
		Messenger<string, int, bool>.AddListener("e3", three);
		Messenger.Broadcast("e0");
		Messenger.Broadcast("e1", "x");
		Messenger<string, int>.Broadcast("e2", "y", 2);
		Messenger.Broadcast("e3", "z", 3, true);
		// Each broadcast appends one entry in call order: "y" + 2 gives "y2", and the bool formats
		// as True, giving "z3True".
		Assert.Equal(new[] { "none", "x", "y2", "z3True" }, heard);

		Messenger.RemoveListener("e0", none);
		Messenger<string>.RemoveListener("e1", one);
		Messenger.RemoveListener<string, int>("e2", two);
		Messenger<string, int, bool>.RemoveListener("e3", three);
		Messenger.Broadcast("e0");
		Messenger<string>.Broadcast("e1", "x");
		// The count stays at four, so no removed listener fired, and in the default mode a
		// broadcast with no listener is silently dropped.
		Assert.Equal(4, heard.Count);
		// Removing an event's last listener deletes its key instead of leaving an empty entry.
		Assert.Empty(Messenger.eventTable);
	}

	[Fact]
	public void ADifferentSignatureIsRefused()
	{
		if (Fresh.Elsewhere()) return;
		Messenger<string>.AddListener("e", s => { });
		// Once "e" holds a one-string listener, adding, broadcasting or removing with any other
		// signature throws. Removing from an unknown event throws as well.
		Assert.Throws<Messenger.ListenerException>(() => Messenger.AddListener("e", () => { }));
		Assert.Throws<Messenger.BroadcastException>(() => Messenger.Broadcast("e"));
		Assert.Throws<Messenger.BroadcastException>(() => Messenger<int>.Broadcast("e", 1));
		Assert.Throws<Messenger.ListenerException>(() => Messenger.RemoveListener("e", () => { }));
		Assert.Throws<Messenger.ListenerException>(() => Messenger.RemoveListener("unknown", () => { }));
	}

	[Fact]
	public void RequireListenerRefusesABroadcastNoOneHears()
	{
		if (Fresh.Elsewhere()) return;
		Messenger.Broadcast("nobody");
		Messenger.mode = MessengerMode.REQUIRE_LISTENER;
		Assert.Throws<Messenger.BroadcastException>(() => Messenger.Broadcast("nobody"));
		Assert.Throws<Messenger.BroadcastException>(() => Messenger<string>.Broadcast("nobody", "x"));
		// The argument overrides the static mode for this one call only.
		Messenger.Broadcast("nobody", MessengerMode.DONT_REQUIRE_LISTENER);
	}

	[Fact]
	public void TheBroadcastLogCountsEvents()
	{
		if (Fresh.Elsewhere()) return;
		var lines = new List<string>();
		// The host log is redirected into a list so the test can read what the messenger writes.
		UnityEngine.Host.log = lines.Add;
		Messenger.logAllMessages = true;
		Messenger.Broadcast("a", 1);
		Messenger.Broadcast("a", 2);
		UnityEngine.Host.Frame(0.1f);
		UnityEngine.Host.Frame(0.1f);
		Messenger.Broadcast("b", "x");
		// The last line holds each name with its count, "a" twice and "b" once, in the same text
		// MessageBuilder.ToString gives for that dictionary.
		Assert.Equal("Warning: Broadcasted event messages last frame: a: 2, b: 1", lines[lines.Count - 1]);
		Assert.Equal("a: 2, b: 1", MessageBuilder.ToString(new Dictionary<string, int> { { "a", 2 }, { "b", 1 } }));
	}
}
