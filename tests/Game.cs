using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One device running the game through the host, as a player types at it, with its own PlayerPrefs file; devices made
/// with the same server share its accounts, saves and boards. Online maps the backend and the site to this machine.
/// </summary>
public class Game
{
	public readonly StringWriter Log = new StringWriter();
	public readonly string Prefs, Server;
	public Host.Session Session;

	public Game(bool online = true, string server = null, string prefs = null)
	{
		Prefs = prefs ?? Path.GetTempFileName();
		Server = server ?? Path.GetTempFileName();
		if (prefs == null) File.Delete(Prefs);
		if (server == null) File.Delete(Server);
		Online(online);
		Start();
	}

	/// <summary>Starts the game anew on this device, as after a restart.</summary>
	public Game Start()
	{
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", Prefs);
		Environment.SetEnvironmentVariable("CHILLICONNECT_SERVER_FILE", Server);
		Session = new Host.Session(Log);
		return this;
	}

	/// <summary>Connects or cuts the network that the start command maps for the game.</summary>
	public static void Online(bool online)
	{
		string hosts = Environment.GetEnvironmentVariable("GAME_HOSTS_FILE");
		Assert.False(hosts == null, "run the tests with the README's test command");
		File.WriteAllText(hosts, "127.0.0.1 localhost\n" + (online ? "127.0.0.1 connect.chilliconnect.com www.game-site.example\n" : ""));
	}

	/// <summary>Carries out the commands and gives what the game printed meanwhile.</summary>
	public string Do(params string[] commands)
	{
		int from = Log.GetStringBuilder().Length;
		foreach (string command in commands) Session.Do(command);
		return Log.ToString().Substring(from);
	}

	public string Show() { return Do("show"); }

	/// <summary>Waits, a tenth of a second at a time, until the condition holds or the seconds run out.</summary>
	public bool WaitFor(Func<bool> condition, float seconds = 30)
	{
		for (float t = 0; t < seconds && !condition(); t += 0.1f) Do("wait 0.1");
		return condition();
	}

	public static UnityEngine.UI.Text Text(string name) { return GameObject.Find(name)?.GetComponent<UnityEngine.UI.Text>(); }
	public static bool Visible(string name) { return GameObject.Find(name); }
}
