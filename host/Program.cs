// The start: boots the game at the scene "Intro" and reads the player's typed commands.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			var game = new Game(Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.txt");
			game.Start();
			string line;
			while (!game.Quit && (line = Console.ReadLine()) != null)
			{
				try { game.Command(line); }
				catch (Exception e) { Console.WriteLine("? " + e.Message); }
			}
			return 0;
		}
	}
}
