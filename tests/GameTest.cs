using System;
using System.IO;
using Host;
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
