// The start: boots the game at the scene "Intro" and reads the player's typed commands.
using System;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length == 3 && args[0] == "--make-tables") { Tables.Make(args[1], args[2]); return 0; }
			Builders.kakao = Array.IndexOf(args, "--kakao") >= 0;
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
