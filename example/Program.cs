// The start: boots the game and plays the commands typed on standard input, one a line.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
	/// <summary>
	/// Culture is made invariant for this thread and for later ones before anything else runs, so
	/// "0.5" parses and prints as 0.5 on any machine. The scene table and prefs file are set before
	/// Host.Boot.
	/// </summary>
	public static void Boot(string prefsFile)
	{
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scenes.Register();
		Host.PrefsFile = prefsFile;
		Host.Boot();
	}

	/// <summary>
	/// The line splits at its first space and the argument is trimmed, so "hold  W" gives the
	/// command "hold" and the argument "W". Blank lines and lines starting with # do nothing.
	/// </summary>
	public static void Run(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#")) return;
		int sp = line.IndexOf(' ');
		string cmd = sp < 0 ? line : line.Substring(0, sp), arg = sp < 0 ? "" : line.Substring(sp + 1).Trim();
		switch (cmd) {
		case "wait": Host.Wait(float.Parse(arg, CultureInfo.InvariantCulture)); break;
		case "hold": Hold(arg, true); break;
		case "release": Hold(arg, false); break;
		case "press": Host.Press(Key(arg)); Host.Frame(); break;
		case "click": Click(arg); break;
		// Swipes from the screen origin to (arg, 0), so "drag -80" moves 80 to the left. Each
		// touch phase gets its own frame.
		case "drag":
			Host.Touch(TouchPhase.Began, Vector2.zero); Host.Frame();
			Host.Touch(TouchPhase.Moved, new Vector2(float.Parse(arg, CultureInfo.InvariantCulture), 0)); Host.Frame();
			Host.Touch(TouchPhase.Ended, Vector2.zero); Host.Frame();
			break;
		case "button":
			Action act;
			if (Scenes.Buttons.TryGetValue(arg, out act)) act();
			else Host.Print("No button " + arg + " here");
			break;
		case "show": Show(); break;
		default: Host.Print("Unknown command: " + line); break;
		}
	}

	/// <summary>
	/// The match is case-insensitive, so "escape" gives KeyCode.Escape. An unknown name throws, and
	/// Main prints the error.
	/// </summary>
	static KeyCode Key(string name) { return (KeyCode)Enum.Parse(typeof(KeyCode), name, true); }

	// A key (W, A, D, Escape) or an on-screen button of the game (Run, Left, Right).
	static void Hold(string name, bool down)
	{
		// These three buttons live on UIManager.uiMan, which only scene 2 builds. Holding enters
		// the pointer and releasing lifts it, both with null event data.
		if (name == "Run" || name == "Left" || name == "Right") {
			if (Application.loadedLevel != 2) { Host.Print("No " + name + " button here"); return; }
			var ui = UIManager.uiMan;
			var b = name == "Run" ? ui.run : name == "Left" ? ui.left : ui.right;
			if (down) b.OnPointerEnter(null); else b.OnPointerUp(null);
		} else if (down) Host.Held.Add(Key(name));
		else Host.Held.Remove(Key(name));
	}

	static void Click(string name)
	{
		// The first active object with that name is clicked at its main-camera screen point. If
		// there is no main camera, nothing matches and the not-found message prints.
		foreach (var o in Host.Objects) {
			if (o.name == name && o.activeInHierarchy && Camera.main != null) {
				Host.Click(Camera.main.WorldToScreenPoint(o.transform.position));
				Host.Frame();
				return;
			}
		}
		Host.Print("No " + name + " to click");
	}

	static void Show()
	{
		foreach (var o in Host.Objects) {
			if (!o.activeInHierarchy) continue;
			var t = o.GetComponent<Text>();
			if (t != null) Host.Print(o.name + ": " + t.text);
			var s = o.GetComponent<Slider>();
			// F0 rounds to a whole number: 72.6 prints as 73.
			if (s != null) Host.Print(o.name + ": " + s.value.ToString("F0"));
		}
		if (Bank.myBank != null) Host.Print("Coins: " + Bank.myBank.myMoney + " Tickets: " + Bank.myBank.myTickets);
	}
}

public static class Program
{
	static void Main()
	{
		Commands.Boot("playerprefs.txt");
		string line;
		// Reads until the end of input. A line that fails prints its innermost exception message,
		// and the loop carries on.
		while ((line = Console.In.ReadLine()) != null) {
			try { Commands.Run(line); }
			catch (Exception e) { Host.Print("Error: " + e.GetBaseException().Message); }
		}
	}
}
