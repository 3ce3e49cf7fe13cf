using System;
using UnityEngine;

/// <summary>
/// The start: plays the engine's part. It loads the splash scene, runs frames at a fixed step and
/// reads a player's actions from standard input, one a line (see README.md).
/// </summary>
public static class Program
{
	public static void Main()
	{
		var commands = new Commands();
		string line;
		while (!Host.quitRequested && (line = Console.ReadLine()) != null)
		{
			string shown = commands.Run(line);
			if (shown.Length > 0) Console.WriteLine(shown);
		}
		if (Host.quitRequested) Console.WriteLine("The game quit.");
	}
}
