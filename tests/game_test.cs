using System;
using System.IO;
using UnityEngine;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// Boots the game as example/ does, in an empty save folder, and drives it by the example's commands.
/// </summary>
public class game_test {
	StringWriter m_out = new StringWriter ();
	public game_test () {
		Application.persistentDataPath = Directory.CreateTempSubdirectory ().FullName;
		Application.platform = RuntimePlatform.LinuxPlayer;
		Console.SetOut (m_out);
		host.boot ();
	}
	protected static main_game app { get { return sys.app; } }
	/// <summary>Runs the commands; returns what the game printed meanwhile.</summary>
	protected string run (params string[] lines) {
		int from = m_out.ToString ().Length;
		foreach (string line in lines) {
			host.run (line);
		}
		return m_out.ToString ().Substring (from);
	}
	protected static T find<T> (string name) where T : Component {
		return GameObject.Find (name).GetComponent<T> ();
	}
	protected static string saved (string file) {
		return Path.Combine (Application.persistentDataPath, file);
	}
}
