// Shared fixture: resets the engine and starts the game the way the program does.
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

public static class TestHost
{
	static RedeemServer s_Server;

	// The redeem responder the game scenes point at (one for the whole run).
	public static RedeemServer Server
	{
		get
		{
			if (s_Server == null)
				s_Server = new RedeemServer(Scenes.RedeemCodes);
			return s_Server;
		}
	}

	// Resets the engine (in-memory prefs), loads the menu and runs a frame, as Program.Main does; the menu's
	// Start loads "game", so the game scene is up on return. Returns the typed-command layer. With a profile
	// file the saved profile is read from it and kept in it, as the program's profile.prefs; billing is the
	// program's "billing" start option.
	public static Commands Start(string prefsFile = null, bool billing = false)
	{
		Scenes.ActiveBilling = billing;
		Host.Reset();
		if (prefsFile != null)
			Host.SetPrefsFile(prefsFile);
		Commands c = new Commands();
		Scenes.Register(Server.Url);
		Host.LoadScene("menu");
		Host.Frame();
		Host.Frame();
		return c;
	}
}
