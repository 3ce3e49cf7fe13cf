using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Loader;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// A fresh start for each test, as at a new launch: the game, the engine stand-in and the example are
/// loaded anew (so every static starts over) with a new saved-values file.
/// </summary>
public class Fresh : AssemblyLoadContext
{
	static readonly string dir = Path.GetDirectoryName(typeof(Fresh).Assembly.Location);
	static readonly string[] own = { "Tests", "Example", "Game", "Stubs" };

	/// <summary>True in a start that follows Restart, with the saved values of the one before.</summary>
	public static bool Restarted;

	Fresh() : base(isCollectible: true) { }

	protected override Assembly Load(AssemblyName name)
	{
		return own.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(dir, name.Name + ".dll")) : null;
	}

	/// <summary>
	/// Called first by a test: outside a fresh start it runs the test again in one and returns true (the
	/// caller then returns); inside one it returns false and the test goes on.
	/// </summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static bool Elsewhere([CallerMemberName] string test = null)
	{
		if (GetLoadContext(typeof(Fresh).Assembly) != Default) return false;
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Path.Combine(Path.GetTempPath(), "sniper-" + Guid.NewGuid().ToString("N") + ".prefs"));
		RunIn(new StackFrame(1).GetMethod().DeclaringType, test, false);
		return true;
	}

	/// <summary>Starts the game again with the values saved so far, and runs the calling test there.</summary>
	[MethodImpl(MethodImplOptions.NoInlining)]
	public static void Restart([CallerMemberName] string test = null)
	{
		RunIn(new StackFrame(1).GetMethod().DeclaringType, test, true);
	}

	static void RunIn(Type type, string test, bool restarted)
	{
		var context = new Fresh();
		Assembly tests = context.LoadFromAssemblyPath(typeof(Fresh).Assembly.Location);
		tests.GetType("Fresh").GetField("Restarted").SetValue(null, restarted);
		Type copy = tests.GetType(type.FullName);
		try { copy.GetMethod(test).Invoke(Activator.CreateInstance(copy), null); }
		catch (TargetInvocationException e) { System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw(); }
		finally { context.Unload(); }
	}

	/// <summary>The example as a player starts it: the splash, then the menu.</summary>
	public static Commands Start()
	{
		var game = new Commands();
		game.Wait(2);
		return game;
	}
}
