// The start: boots the game at the scene "Intro" (with the Facebook friends of --friends FILE) and reads the player's typed commands.
using System;
using System.Globalization;
using System.IO;

namespace Host
{
	public static class Program
	{
		public static int Main(string[] args)
		{
			if (args.Length == 3 && args[0] == "--make-tables") { Tables.Make(args[1], args[2]); return 0; }
			Builders.kakao = Array.IndexOf(args, "--kakao") >= 0;
			var game = new Game(Environment.GetEnvironmentVariable("GAME_PREFS") ?? "playerprefs.txt");
			int friends = Array.IndexOf(args, "--friends");
			if (friends >= 0)
				foreach (string friend in File.ReadAllLines(args[friends + 1]))
				{
					string[] f = friend.Split('\t');
					if (f.Length == 3) FB.AddFriend(f[0], f[1], int.Parse(f[2], CultureInfo.InvariantCulture));
				}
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
