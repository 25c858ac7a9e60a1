using System;
using System.IO;
using Host;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>A fresh start of the program with its own saved preferences; `Restart` starts it again on the same file.</summary>
public abstract class GameTest : IDisposable
{
	protected readonly string prefsPath = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".txt");
	protected Game game;

	protected GameTest() { game = new Game(prefsPath); }

	/// <summary>A fixed roll of the game's random draw (UnityEngine.Random), set by a test.</summary>
	protected class Roll : System.Random
	{
		readonly int value;
		public Roll(int value) { this.value = value; }
		public override int Next(int minValue, int maxValue) { return value; }
	}

	protected static GameObject Player { get { return GameObject.FindWithTag("Player"); } }

	/// <summary>The active object of that name, or of its clone.</summary>
	protected static GameObject Active(string name) { return GameObject.Find(name) ?? GameObject.Find(name + "(Clone)"); }

	protected static bool Shown(string name) { return GameObject.Find(name) != null; }

	protected static ItemInfo Item(int id) { return ItemInfoController.getItemInfoFromID(id, ComData.itemInfo); }

	/// <summary>The lobby, with the tutorial done as the tutorial stores it (so the start button opens the run).</summary>
	protected void OpenLobby()
	{
		PlayerPrefs.SetInt("TutorialComplete", 1);
		game.Start("UIMain");
		game.Wait(0.1f);
	}

	protected Game Restart()
	{
		game = new Game(prefsPath);
		return game;
	}

	protected void Run(params string[] commands)
	{
		foreach (string c in commands) game.Command(c);
	}

	public void Dispose()
	{
		if (File.Exists(prefsPath)) File.Delete(prefsPath);
	}
}
