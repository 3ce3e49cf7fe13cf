/*
 * Drives the game from text, one line per action, advancing it in fixed 0.02-second frames through
 * Host.Frame. The constructor routes Host's scene building to Scenes.Load, records the names of
 * played clips, then loads the splash scene. Run dispatches on a line's first word: tap calls a
 * component method by reflection, type and slide set UI values directly, key and drag fill Input's
 * key sets and touch list around frames, and wait only runs frames. Look reports the screen and
 * empties the recorded sounds, so each report lists only the sounds since the one before.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// The host's side of a player's actions: it runs the frames and turns each line of input into the
/// taps, typing, slides, keys and drags that the engine would pass on.
/// </summary>
public class Commands
{
	/// <summary>One frame's length, in seconds.</summary>
	public const float Step = 0.02f;
	/// <summary>
	/// Clip names in play order, filled by the Host.soundPlayed callback and emptied by Look.
	/// </summary>
	readonly List<string> sounds = new List<string>();

	public Commands()
	{
		// Both hooks are set before the first Load, so a sound played while the splash scene
		// starts is already recorded.
		Host.sceneBuilder = Scenes.Load;
		Host.soundPlayed = s => sounds.Add(s.clip.name);
		Scenes.Load("LoadingFirst");
	}

	/// <summary>
	/// Runs seconds / Step frames, rounded, and stops early once the game asks to quit. For
	/// example, 1 second is 50 frames, while 0.01 seconds gives 0.5, which Math.Round takes to 0,
	/// so no frame runs.
	/// </summary>
	public void Wait(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Step) && !Host.quitRequested; i++) Host.Frame(Step);
	}

	/// <summary>Runs one line of input; returns what it prints (empty for most actions).</summary>
	public string Run(string line)
	{
		// Splitting on null cuts at any whitespace and RemoveEmptyEntries drops the gaps, so extra
		// spaces are ignored and a blank line returns empty with no message.
		string[] w = line.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0) return string.Empty;
		float f;
		switch (w[0])
		{
			case "tap":
				// Each malformed case breaks out of the switch to the unknown-command reply; words
				// past the fourth are ignored.
				if (w.Length < 3) break;
				return Tap(w[1], w[2], w.Length > 3 ? w[3] : null);
			case "type":
				if (w.Length < 2) break;
				UIInput input = Named<UIInput>(w[1]);
				if (input == null) return "no input named " + w[1];
				// The text is the remaining words rejoined with single spaces, so repeated spaces
				// collapse; with no words left the field is emptied.
				input.text = w.Length > 2 ? string.Join(" ", w.Skip(2)) : string.Empty;
				Host.Frame(Step);
				return string.Empty;
			case "slide":
				if (w.Length < 3 || !Number(w[2], out f)) break;
				UISlider slider = Named<UISlider>(w[1]);
				if (slider == null) return "no slider named " + w[1];
				// The value is set directly, so the hook that Scenes registered for this slider is
				// run by hand before the frame.
				slider.sliderValue = f;
				Action hook;
				if (Scenes.sliderHooks.TryGetValue(slider, out hook)) hook();
				Host.Frame(Step);
				return string.Empty;
			case "key":
				if (w.Length < 2) break;
				float hold = 0;
				// Hold defaults to 0, so the key is down for one frame only; with "key space 0.5"
				// it stays held for that frame plus 25 more, then is released.
				if (w.Length > 2 && !Number(w[2], out hold)) break;
				string key = w[1].ToLowerInvariant();
				Input.keysDown.Add(key);
				Input.keysHeld.Add(key);
				Host.Frame(Step);
				Wait(hold);
				Input.keysHeld.Remove(key);
				return string.Empty;
			case "drag":
				float dx, dy;
				if (w.Length < 3 || !Number(w[1], out dx) || !Number(w[2], out dy)) break;
				Drag(dx, dy);
				return string.Empty;
			case "wait":
				if (w.Length < 2 || !Number(w[1], out f)) break;
				Wait(f);
				return string.Empty;
			case "look":
				return Look();
		}
		return "unknown command: " + line.Trim() + " (tap, type, slide, key, drag, wait, look)";
	}

	static bool Number(string s, out float f)
	{
		// The invariant culture makes "0.5" parse the same under any system locale;
		// NumberStyles.Float also accepts a sign and an exponent.
		return float.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out f);
	}

	static T Named<T>(string name) where T : Component
	{
		// Objects with the right name but no T are skipped, active or not; null when none matches.
		GameObject go = Host.scene.FirstOrDefault(g => g.name == name && g.GetComponent<T>() != null);
		return go == null ? null : go.GetComponent<T>();
	}

	/// <summary>What a UI button does: calls that method of the active component of that type.</summary>
	string Tap(string component, string method, string arg)
	{
		// Types are matched by simple name in the assemblies defining GameSniper and UILabel, only
		// Component types qualify, and the first match wins.
		Type type = typeof(GameSniper).Assembly.GetTypes().Concat(typeof(UILabel).Assembly.GetTypes())
			.FirstOrDefault(t => t.Name == component && typeof(Component).IsAssignableFrom(t));
		Component target = type == null ? null : UnityEngine.Object.FindObjectOfType(type) as Component;
		if (target == null) return "no active component " + component;
		// Only public instance methods taking no parameter without an argument, or exactly one
		// with one, are considered.
		MethodInfo m = target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public)
			.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
		if (m == null) return component + " has no button " + method + (arg == null ? "" : " taking " + arg);
		object[] args = null;
		if (arg != null)
		{
			// The argument becomes the parameter's type: a GameObject by name, preferring an
			// active one, a string as is, anything else through a float, so an int parameter given
			// "2.6" receives 3 because Convert rounds.
			Type t = m.GetParameters()[0].ParameterType;
			float f;
			if (t == typeof(GameObject))
			{
				GameObject go = Host.scene.FirstOrDefault(g => g.name == arg && g.activeInHierarchy) ?? Host.scene.FirstOrDefault(g => g.name == arg);
				if (go == null) return "no object named " + arg;
				args = new object[] { go };
			}
			else if (t == typeof(string)) args = new object[] { arg };
			else if (Number(arg, out f)) args = new object[] { Convert.ChangeType(f, t, CultureInfo.InvariantCulture) };
			else return method + " takes a number";
		}
		// A throwing button is logged with its inner exception and the frame still runs, so the
		// session goes on.
		try { m.Invoke(target, args); }
		catch (TargetInvocationException e) { Debug.Log("Exception in " + component + "." + method + ": " + e.InnerException); }
		Host.Frame(Step);
		return string.Empty;
	}

	/// <summary>One finger from the screen's centre, 10 pixels a frame, then lifted.</summary>
	void Drag(float dx, float dy)
	{
		Vector2 start = new Vector2(Screen.width / 2f, Screen.height / 2f);
		// One move per 10 pixels of the longer offset, at least one. For example, a drag of 25 by
		// -4 makes 3 moves, at a third, two thirds and the full offset, plus the began and ended
		// frames: 5 frames in all.
		int steps = Math.Max(1, (int)Math.Ceiling(Math.Max(Math.Abs(dx), Math.Abs(dy)) / 10f));
		Finger(start, TouchPhase.Began);
		for (int i = 1; i <= steps; i++) Finger(start + new Vector2(dx, dy) * ((float)i / steps), TouchPhase.Moved);
		Finger(start + new Vector2(dx, dy), TouchPhase.Ended);
	}

	static void Finger(Vector2 at, TouchPhase phase)
	{
		// Each touch exists for exactly one frame as finger 0; clearing afterwards leaves later
		// frames touch-free.
		Input.touches.Clear();
		Input.touches.Add(new Touch { fingerId = 0, position = at, phase = phase });
		Host.Frame(Step);
		Input.touches.Clear();
	}

	/// <summary>The screen: state, active labels, open dialogs, the round's gangsters, the view and the sounds since the last look.</summary>
	public string Look()
	{
		var sb = new StringBuilder();
		sb.AppendLine("state: " + GameData.gameState);
		foreach (GameObject go in Host.scene)
		{
			UILabel label = go.GetComponent<UILabel>();
			// Only labels active in the hierarchy with non-empty text are listed, so labels on
			// hidden pages stay out.
			if (label != null && go.activeInHierarchy && label.text.Length > 0) sb.AppendLine("  " + go.name + ": " + label.text);
		}
		string[] dialogs = { "MsgDialog", "MsgAllDialog", "UnlockDialog" };
		var open = Host.scene.Where(g => dialogs.Contains(g.name) && g.activeInHierarchy).Select(g => g.name).ToList();
		sb.AppendLine("dialogs: " + (open.Count == 0 ? "none" : string.Join(", ", open)));
		// Counted by tag; the line is left out when neither tag has any object.
		int alive = GameObject.FindGameObjectsWithTag("Gangsters").Length, dead = GameObject.FindGameObjectsWithTag("GangstersDeath").Length;
		if (alive + dead > 0) sb.AppendLine("gangsters: " + alive + " alive, " + dead + " down");
		if (Camera.main != null)
		{
			Vector3 e = Camera.main.transform.eulerAngles;
			// Euler angles arrive as 0 to 360 and are shown as -180 to 180, so a pitch of 350
			// reads -10.0.
			sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "view: pitch {0:F1}, yaw {1:F1}, fov {2:F1}", e.x > 180 ? e.x - 360 : e.x, e.y > 180 ? e.y - 360 : e.y, Camera.main.fov));
		}
		sb.Append("sounds: " + (sounds.Count == 0 ? "none" : string.Join(", ", sounds)));
		// Emptied after reporting, so the next Look lists only later sounds.
		sounds.Clear();
		return sb.ToString();
	}
}
