// What every test shares: a fresh boot of the example's scenes, its typed commands, and what the
// player saw and heard. The engine's state is static, so no test runs beside another.
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

public abstract class Play {
	readonly StringWriter said = new StringWriter ();

	protected Play () { Host.Out = said; }

	// Boots with PlayerPrefs in memory, sets the given ones before the first frame, seeds Random.
	protected void Boot (params (string key, int value)[] prefs) {
		Commands.Boot (null);
		Random.InitState (7);
		foreach (var p in prefs)
			PlayerPrefs.SetInt (p.key, p.value);
	}

	protected void Menu (params (string key, int value)[] prefs) {
		Boot (prefs);
		Do ("wait 4");
	}

	protected void Game (params (string key, int value)[] prefs) {
		Menu (prefs);
		Do ("button Play", "wait 1");
	}

	// Fails where the run printed an exception of a script.
	protected void Do (params string[] lines) {
		foreach (string line in lines)
			Commands.Run (line);
		Assert.DoesNotContain ("Exception in", Said);
	}

	protected string Said => said.ToString ();

	// What the commands print, from now on.
	protected string SaidDuring (params string[] lines) {
		int mark = said.GetStringBuilder ().Length;
		Do (lines);
		return Said.Substring (mark);
	}

	protected static string[] Lines (string said, string start) => said.Split ('\n').Select (l => l.Trim ()).Where (l => l.StartsWith (start)).ToArray ();

	protected static GameObject Find (string name) => Host.Objects.First (o => o.name == name);

	protected static string Text (string name) => Find (name).GetComponent<UnityEngine.UI.Text> ().text;

	protected static bool On (string name) => Find (name).activeInHierarchy;

	protected static int Pref (string key) => PlayerPrefs.GetInt (key);
}
