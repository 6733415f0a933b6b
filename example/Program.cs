// The program: keeps the player's profile in the working folder, starts the redeem server, loads the
// menu and runs the typed commands read from standard input until "quit" or the end of input.
using System;
using System.IO;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		// "billing" starts the game with the scene's billing switch on.
		Scenes.ActiveBilling = Array.IndexOf(args, "billing") >= 0;
		Host.SetPrefsFile(Path.Combine(Directory.GetCurrentDirectory(), "profile.prefs"));
		using (RedeemServer server = new RedeemServer(Scenes.RedeemCodes))
		{
			Scenes.Register(server.Url);
			Commands commands = new Commands(Console.Out);
			Host.LoadScene("menu");
			Host.Frames(2);
			string line;
			while (!commands.QuitRequested && !Host.QuitRequested && (line = Console.ReadLine()) != null)
			{
				if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#"))
					continue;
				Console.WriteLine("> " + line.Trim());
				commands.Run(line);
			}
		}
		return 0;
	}
}
