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
