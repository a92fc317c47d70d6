/*
 * Drives the menu scene through Game devices and checks what it shows, keeps in PlayerPrefs and
 * holds in the static GameData fields, across guest and registered accounts, login, cloud saves,
 * settings, statistics, leaderboards and scene loading. Devices see each other's accounts, saves
 * and boards only when one is built with another's Server file, so tests pass game.Server to a
 * second device. PlayerPrefs and GameData are process-wide, so each assertion reads whichever
 * device was started last, and PrefsWith switches the PlayerPrefs file itself. Online rewrites one
 * hosts file for every device, so cutting the network affects all sessions until a later Online
 * call or Game constructor sets it again.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The menu (scene 1: Menu with GameDataChilliConnect) and the account and cloud rules under them.</summary>
public class MenuTests
{
	/// <summary>
	/// Error texts the menu shows, compared whole with Assert.Equal or as a prefix with StartsWith.
	/// </summary>
	const string Taken = "The supplied UserName has already been taken by another player.";
	const string BadFields = "One or more of the provided fields were not correctly formatted.";
	/// <summary>
	/// The full text appears for the length refusals of name, nickname and password; bad characters
	/// and a malformed email are checked only against the BadFields prefix.
	/// </summary>
	const string BadFieldsHere = BadFields + " \n \n Name & NickName: 3-50 alpha, numeric, underscore or dash characters. \n Email: Unique email address. \n Password: 6 - 50 characters.";
	const string NoPair = "Email and password combination was not found.";

	/// <summary>
	/// Looked up on each use, so after Start it finds the Menu of the newly started session rather
	/// than an earlier device's.
	/// </summary>
	static Menu M { get { return UnityEngine.Object.FindObjectOfType<Menu>(); } }
	/// <summary>
	/// GameObject.Find skips inactive objects, so this is null when no error message is up, which
	/// the helpers read as success.
	/// </summary>
	static string Error() { return Game.Text("error_message_text")?.text; }

	/// <summary>
	/// Makes a device and signs in as a guest; the first wait gives the menu a second to reach the
	/// guest panel. An error such as a taken name stays on screen for the caller to read with
	/// Error.
	/// </summary>
	static Game Guest(string name, string server = null, bool online = true)
	{
		Game game = new Game(online, server);
		game.Do("wait 1", "type guest_player_nickname " + name, "press Okay", "wait 1");
		return game;
	}

	/// <summary>Fills the registration panel and sends it; gives the error shown, or null.</summary>
	static string Register(Game game, string name, string nick, string email, string password)
	{
		// CloseErrorMessage comes first so an error left by the previous attempt is cleared and
		// Error afterwards reflects only this submission.
		game.Do("press CloseErrorMessage", "press ShowRegistrationPanel", "type registration_player_name " + name, "type registration_player_nickname " + nick,
			"type registration_player_email " + email, "type registration_player_password " + password, "press Register", "wait 1");
		return Error();
	}

	/// <summary>
	/// Accepts the policy, then registers with name "Name" + nick and password secret1, asserting
	/// no error, so tests can later log in with the same email and password.
	/// </summary>
	static Game Registered(string nick, string email, string server = null)
	{
		Game game = new Game(true, server);
		game.Do("wait 1", "press TogglePolicy");
		Assert.Null(Register(game, "Name" + nick, nick, email, "secret1"));
		return game;
	}

	static string LogIn(Game game, string email, string password)
	{
		// Like Register, it clears any earlier error first so the returned text belongs to this
		// attempt.
		game.Do("press CloseErrorMessage", "press ShowLoginPanel", "type login_player_email " + email, "type login_player_password " + password, "press LogIn", "wait 1");
		return Error();
	}

	/// <summary>Sets the high score and saves it the way settings do on back; gives the log.</summary>
	static string Save(Game game, int highScore)
	{
		// Writes the static field directly; opening and leaving settings is what stores it and
		// uploads the cloud save, and the wait gives the upload a second.
		GameData.high_score = highScore;
		return game.Do("press Show_Settings", "press Back_From_Settings", "wait 1");
	}

	/// <summary>A new device's PlayerPrefs file holding only these strings.</summary>
	static string PrefsWith(params string[] keyValues)
	{
		// GetTempFileName creates the file, so it is deleted to leave a path with no prefs;
		// pointing the variable at it makes the writes below land there.
		string path = Path.GetTempFileName();
		File.Delete(path);
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", path);
		// Strings are read as key, value pairs, so callers pass an even number of them.
		for (int i = 0; i < keyValues.Length; i += 2) PlayerPrefs.SetString(keyValues[i], keyValues[i + 1]);
		PlayerPrefs.Save();
		return path;
	}

	[Fact]
	public void FirstLaunchAsGuest()
	{
		Game game = new Game();
		// A device with no prefs opens on the guest panel.
		Assert.Contains("[guest_panel]", game.Do("wait 1", "show"));
		game.Do("type guest_player_nickname Jo", "press Okay");
		// Jo has two letters, below the three-character nickname minimum.
		Assert.Contains("NickName: 3-50", Error());
		game.Do("press CloseErrorMessage", "type guest_player_nickname Johnny", "press Okay", "wait 1");
		Assert.Equal("Johnny", Game.Text("corner_player_nickname").text);
		Assert.True(Game.Visible("main_menu"));
		// Once the server accepts the guest, an id of 32 characters is stored.
		Assert.Equal(32, PlayerPrefs.GetString("CCId").Length);

		// Sharing the first device's server, this device finds Johnny already taken.
		Game other = Guest("Johnny", game.Server);
		Assert.Equal(Taken, Error());
		other.Do("press CloseErrorMessage", "type guest_player_nickname Johnny2", "press Okay", "wait 1");
		Assert.Null(Error());
		Assert.Equal("Johnny2", Game.Text("corner_player_nickname").text);

		// The offline guest still reaches the menu under its name, but nothing reached the server,
		// so no id is stored.
		Guest("Loner", online: false);
		Assert.True(Game.Visible("main_menu"));
		Assert.True(Game.Visible("device_not_connected"));
		Assert.Equal("Loner", Game.Text("corner_player_nickname").text);
		Assert.Equal("Loner", PlayerPrefs.GetString("UserName"));
		Assert.False(PlayerPrefs.HasKey("CCId"));
	}

	[Fact]
	public void RegisterOnFirstLaunch()
	{
		Registered("Rider", "rider@mail.example");
		Assert.True(Game.Visible("main_menu"));
		Assert.Equal("Rider", Game.Text("corner_player_nickname").text);
		Assert.Equal("NameRider", PlayerPrefs.GetString("DisplayName"));
		Assert.Equal("rider@mail.example", PlayerPrefs.GetString("Email"));
	}

	[Fact]
	public void RegisterRefusesPolicyFieldsTakenNameAndEmailAndOffline()
	{
		Game first = Registered("Rider", "rider@mail.example");
		// A second device on the same server starts without the policy accepted, so the first
		// attempt is refused for that alone.
		Game game = new Game(server: first.Server);
		game.Do("wait 1");
		Assert.Equal("Please read and agree to the privacy policy before registering", Register(game, "Bob", "Bobby", "bob@mail.example", "secret1"));
		game.Do("press TogglePolicy");
		// A two-letter name, a two-letter nickname and a five-character password each break the
		// length rules.
		Assert.Equal(BadFieldsHere, Register(game, "Bo", "Bobby", "bob@mail.example", "secret1"));
		Assert.Equal(BadFieldsHere, Register(game, "Bob", "Bo", "bob@mail.example", "secret1"));
		Assert.Equal(BadFieldsHere, Register(game, "Bob", "Bobby", "bob@mail.example", "12345"));
		Assert.False(PlayerPrefs.HasKey("CCId")); // refused before any account is made
		Assert.StartsWith(BadFields, Register(game, "Bob", "Bob!by", "bob@mail.example", "secret1"));
		Assert.StartsWith(BadFields, Register(game, "Bob", "Bobby", "bob.mail.example", "secret1"));
		// Rider is the first device's nickname, so it counts as a taken UserName.
		Assert.Equal(Taken, Register(game, "Bob", "Rider", "bob@mail.example", "secret1"));
		Assert.Equal("The supplied Email address has already been taken by another player.", Register(game, "Bob", "Bobby", "rider@mail.example", "secret1"));
		// None of the refused attempts stored an email; only the valid one below registers.
		Assert.False(PlayerPrefs.HasKey("Email"));
		Assert.Null(Register(game, "Bob", "Bobby", "bob@mail.example", "secret1"));
		Assert.Equal("Bobby", Game.Text("corner_player_nickname").text);

		Game offline = new Game(false, first.Server);
		offline.Do("wait 1", "press TogglePolicy");
		Assert.StartsWith("Your device is not connected to the internet. You can create a guest account and register", Register(offline, "Cid", "Cidney", "cid@mail.example", "secret1"));
	}

	[Fact]
	public void LogInWithEmailRestoresCloudSave()
	{
		Game first = Registered("Rider", "rider@mail.example");
		// Kept to check that logging in on another device restores this same account instead of
		// making a new one.
		string id = PlayerPrefs.GetString("CCId");
		Save(first, 77);
		Game game = new Game(server: first.Server);
		game.Do("wait 1");
		// A wrong password, a wrong email and a bare name without a domain all give the same
		// message.
		Assert.Equal(NoPair, LogIn(game, "rider@mail.example", "secret2"));
		Assert.Equal(NoPair, LogIn(game, "rider@mail.other", "secret1"));
		Assert.Equal(NoPair, LogIn(game, "rider", "secret1"));
		Assert.Null(LogIn(game, "rider@mail.example", "secret1"));
		Assert.True(Game.Visible("main_menu"));
		Assert.Equal("Rider", Game.Text("corner_player_nickname").text);
		Assert.Equal("rider@mail.example", PlayerPrefs.GetString("Email"));
		Assert.Equal(id, PlayerPrefs.GetString("CCId"));
		// 77 is the score the first device uploaded, so the login also downloaded the cloud save.
		Assert.Equal(77, GameData.high_score);
	}

	[Fact]
	public void LogInAtLaunchWithStoredIdAndSecret()
	{
		Game first = Guest("Anna");
		string id = PlayerPrefs.GetString("CCId");
		Save(first, 77);
		// The new device holds only the stored id and secret, and the menu uses them to log in by
		// itself at launch.
		Game game = new Game(server: first.Server, prefs: PrefsWith("CCId", id, "CCSecret", PlayerPrefs.GetString("CCSecret")));
		Assert.Contains("Current ChilliConnectID: " + id, game.Do("wait 1"));
		Assert.Equal("Default", GameDataChilliConnect.Get().TestGroup);
		Assert.True(Game.Visible("main_menu"));
		Assert.Equal("Anna", Game.Text("corner_player_nickname").text);
		Assert.Equal(77, GameData.high_score);

		game = new Game(server: first.Server, prefs: PrefsWith("CCId", id, "CCSecret", PlayerPrefs.GetString("CCSecret")));
		// Waits in 33 ms steps, at most 30 of them, until the login line appears, so the network
		// is cut between login and data download.
		for (int frame = 0; frame < 30 && !game.Log.ToString().Contains("Current ChilliConnectID"); frame++) game.Do("wait 0.033");
		Game.Online(false); // the cloud data download fails after the login
		Assert.Contains("An error occurred while getting player data", game.Do("wait 1"));
		Assert.True(GameObject.Find("GameData").GetComponent<GameData>().enabled);

		Game.Online(true);
		new Game(prefs: PrefsWith("CCId", id, "CCSecret", "REJECTED", "UserName", "Anna")).Do("wait 1"); // a server that knows no such account
		// The rejected secret leads to a different stored id, while the stored UserName still
		// gives the nickname shown.
		Assert.NotEqual(id, PlayerPrefs.GetString("CCId"));
		Assert.True(Game.Visible("main_menu"));
		Assert.Equal("Anna", Game.Text("corner_player_nickname").text);
	}

	[Fact]
	public void CloudSaveReplacesLocalUnlessOlder()
	{
		Game game = Guest("Anna");
		Save(game, 10);
		// Logs the second device into the same account through its id and secret; it receives 10
		// and then uploads 30.
		Game other = new Game(server: game.Server, prefs: PrefsWith("CCId", PlayerPrefs.GetString("CCId"), "CCSecret", PlayerPrefs.GetString("CCSecret")));
		other.Do("wait 1");
		Assert.Equal(10, GameData.high_score);
		Save(other, 30);

		// Start restarts the first device on its own prefs file, which still holds the older save
		// of 10.
		game.Start().Do("wait 1");
		Assert.Equal(30, GameData.high_score); // newer cloud save
		// Writes a lower score straight into the prefs file, without a new save going through the
		// menu.
		PlayerPrefs.SetInt("HighScore", 5);
		PlayerPrefs.Save();
		game.Start().Do("wait 1");
		Assert.Equal(30, GameData.high_score); // same DataID: the cloud save wins

		Game.Online(false);
		game.Start().Do("wait 1");
		// Saving offline makes the device's save newer than the cloud one, which is why the next
		// online start skips the download.
		Save(game, 50); // saved on the device only
		Game.Online(true);
		Assert.DoesNotContain("Player data downloaded", game.Start().Do("wait 1"));
		Assert.Equal(50, GameData.high_score); // older cloud save ignored
	}

	[Fact]
	public void CloudSaveUploadAndDelete()
	{
		Game game = Guest("Cleo");
		// Each assertion reads only the log printed during its step: upload on leaving settings,
		// download at restart, delete on the button, and then a restart that finds no cloud key.
		Assert.Contains("Player data set successfully!", Save(game, 42));
		Assert.Contains("Player data downloaded successfully!", game.Start().Do("wait 1"));
		Assert.Contains("Player data deleted successfully!", game.Do("press DeletePlayerData", "wait 1"));
		Assert.Contains("No data for the requested cloud player data key.", game.Start().Do("wait 1"));
	}

	[Fact]
	public void LogOut()
	{
		Game game = Registered("Rider", "rider@mail.example");
		GameData.high_score = 77;
		// Logging out leaves the login panel open and clears the nickname, high score, id and
		// email.
		game.Do("press OpenPlayerScreen", "press LogOut", "wait 1");
		Assert.True(Game.Visible("login_panel"));
		Assert.Equal("", M.corner_player_nickname.text);
		Assert.Equal(0, GameData.high_score);
		Assert.False(PlayerPrefs.HasKey("CCId"));
		Assert.Equal("", PlayerPrefs.GetString("Email"));
		// After Escape and a restart no id has come back and the guest panel is shown, so nothing
		// of the account survives.
		game.Do("key Escape");
		game.Start().Do("wait 1");
		Assert.True(Game.Visible("guest_panel"));
		Assert.False(PlayerPrefs.HasKey("CCId"));
	}

	[Fact]
	public void PlayerScreen()
	{
		Game game = Guest("Gus");
		// A guest's player screen shows the login panel, with the nickname copied into both the
		// guest and registration fields.
		game.Do("press OpenPlayerScreen");
		Assert.True(Game.Visible("login_panel"));
		Assert.False(Game.Visible("main_menu"));
		Assert.Equal("Gus", M.guest_player_nickname.text);
		Assert.Equal("Gus", M.registration_player_nickname.text);
		game.Do("press ClosePlayerScreen");
		Assert.True(Game.Visible("main_menu"));

		// A registered account opens the information panel with a logout button instead.
		Registered("Rider", "rider@mail.example").Do("press OpenPlayerScreen");
		Assert.True(Game.Visible("player_information_panel"));
		Assert.True(Game.Visible("logout_button"));
		Assert.Equal("NameRider", M.player_information_name.text);
		Assert.Equal("Rider", M.player_information_nickname.text);
		Assert.Equal("rider@mail.example", M.player_information_email.text);
	}

	[Fact]
	public void ConnectionNotices()
	{
		Game game = Guest("Nia");
		// Neither notice shows while the connection is unchanged; each must appear within 15
		// seconds of a change, polled by WaitFor in tenths of a second.
		Assert.False(Game.Visible("device_not_connected") || Game.Visible("device_connected"));
		Game.Online(false);
		Assert.True(game.WaitFor(() => Game.Visible("device_not_connected"), 15));
		Game.Online(true);
		Assert.True(game.WaitFor(() => Game.Visible("device_connected"), 15));
		Assert.False(Game.Visible("device_not_connected"));
	}

	[Fact]
	public void Settings()
	{
		Game game = Guest("Sam");
		game.Do("press Show_Settings");
		Assert.True(Game.Visible("settings"));
		Assert.Equal("ENGLISH", Game.Text("language_settings_value").text);
		game.Do("press ChangeBlood");
		Assert.Equal("DISABLED", Game.Text("blood_settings_value").text);
		// Each press of ChangeMuted moves to the next label; after ENABLED it returns to MUTE
		// SOUNDS, so the cycle has four states and ends on MUTE SOUNDS.
		foreach (string label in new[] { "MUTE SOUNDS", "MUTE MUSIC", "DISABLED", "ENABLED", "MUTE SOUNDS" })
		{
			game.Do("press ChangeMuted");
			Assert.Equal(label, Game.Text("audio_settings_value").text);
		}
		game.Do("press Back_From_Settings");
		Assert.True(Game.Visible("main_menu"));
		// After a restart the choices come back as the stored values Disabled and NoSounds.
		game.Start().Do("wait 1");
		Assert.Equal("Disabled", GameData.blood_settings);
		Assert.Equal("NoSounds", GameData.audio_settings);

		// Changing language reloads into settings with Russian labels, and blood stays disabled.
		game.Do("press Show_Settings", "press ChangeLanguage", "wait 1");
		Assert.Equal("Russian", PlayerPrefs.GetString("Language"));
		Assert.True(Game.Visible("settings"));
		Assert.False(Game.Visible("main_menu"));
		Assert.Equal("РУССКИЙ", Game.Text("language_settings_value").text);
		Assert.Equal("ВЫКЛЮЧЕНО", Game.Text("blood_settings_value").text);
	}

	[Fact]
	public void Statistics()
	{
		Game game = Guest("Stan");
		// Fields are set directly; the statistics screen reads them when it opens.
		GameData.level = 4; GameData.high_score = 120; GameData.high_wave = 7; GameData.shots_made = 30;
		GameData.innocents_died = 2; GameData.deaths = 5; GameData.kills = 12;
		game.Do("press Show_Statistics");
		Assert.False(Game.Visible("main_menu"));
		// Seven text objects joined in this order must give the values set above.
		Assert.Equal("4 120 7 30 2 5 12", string.Join(" ", new[] { "level", "score", "wave", "shots", "innocents", "deaths", "kills" }.Select(t => Game.Text(t).text)));
		game.Do("press Back_From_Statistics");
		Assert.True(Game.Visible("main_menu"));
		Assert.False(Game.Visible("statistics"));
	}

	[Fact]
	public void LeaderboardsShowTwoPagesAndOwnRank()
	{
		Game game = null;
		// Guests on one server post scores: guest i posts high score 260 - 10i, wave 26 - i and
		// bottles 52 - 2i, so Racer01 leads with 250, 25, 50 and Racer25 is last with 10, 1, 2.
		for (int i = 1; i <= 25; i++)
		{
			game = Guest("Racer" + i.ToString("00"), game?.Server);
			GameData.high_score = 260 - i * 10; GameData.high_wave = 26 - i; GameData.max_bottles = 52 - 2 * i;
			game.Do("press LeaderboardsHighScore", "press LeaderboardsMaxWave", "press LeaderboardsBottles", "wait 0.2");
		}
		game.Do("press Show_Statistics", "press Show_Leaderboards", "wait 1");
		Assert.True(Game.Visible("leaderboards"));
		// step scales each board: (26 - i) * 10 equals 260 - 10i for scores, and likewise for
		// waves with 1 and bottles with 2.
		foreach (var (board, step) in new[] { ("Hi_Scores", 10), ("Top_Waves", 1), ("Bottles", 2) })
		{
			string[] names = Game.Text("leaderboards_" + board + "_Names").text.Split('\n', StringSplitOptions.RemoveEmptyEntries);
			string[] scores = Game.Text("leaderboards_" + board + "_Scores").text.Split('\n', StringSplitOptions.RemoveEmptyEntries);
			// All 25 names over both pages appear in rank order.
			Assert.Equal(Enumerable.Range(1, 25).Select(i => "Racer" + i.ToString("00")), names);
			Assert.Equal(Enumerable.Range(1, 25).Select(i => ((26 - i) * step).ToString()), scores);
			// The last device is Racer25, ranked 25th with the lowest value, which equals step.
			Assert.Equal("25", Game.Text("leaderboards_" + board + "_Player_Pos").text);
			Assert.Equal("Racer25", Game.Text("leaderboards_" + board + "_Player_Name").text);
			Assert.Equal(step.ToString(), Game.Text("leaderboards_" + board + "_Player_Score").text);
		}

		// An offline device on the same server gets an error and the leaderboards stay hidden.
		new Game(false, game.Server).Do("wait 1", "press Show_Leaderboards");
		Assert.Equal("Leaderboards are unavailable at this time.", Error());
		Assert.False(Game.Visible("leaderboards"));
	}

	[Fact]
	public void AchievementsList()
	{
		Game game = Guest("Ace");
		// Progress 1 at indexes 0 and 40 marks those achievements done: their lines are empty
		// while 39 others read Locked.
		GameData.achievements_progress[0] = 1;
		GameData.achievements_progress[40] = 1;
		game.Do("press Show_Statistics", "press Show_Achievements");
		Assert.False(Game.Visible("statistics"));
		string[] lines = Game.Text("achievementsStatusText").text.Split('\n');
		Assert.Equal(new[] { "", "Locked" }, lines.Take(2));
		Assert.Equal(39, lines.Count(l => l == "Locked"));
		Assert.Equal("", lines[40]);
		game.Do("press Back_From_Achievements");
		Assert.True(Game.Visible("statistics"));
		Assert.False(Game.Visible("achievements"));
	}

	[Fact]
	public void CreditsLinksAndQuit()
	{
		Game game = Guest("Cora");
		game.Do("press Show_Credits");
		Assert.True(Game.Visible("credits"));
		Assert.False(Game.Visible("main_menu"));
		// Each link press logs an OpenURL line with its address, checked below.
		string log = game.Do("press OpenSequel", "press OpenDEULTwitter", "press OpenGreenlightGamesTwitter", "press ShowPolicy");
		Assert.Contains("OpenURL: https://play.google.com/store/apps/details?id=com.examplestudio.sequel", log);
		Assert.Contains("OpenURL: https://twitter.com/example_game", log);
		Assert.Contains("OpenURL: https://twitter.com/example_studio", log);
		Assert.Contains("OpenURL: http://www.game-site.example/privacypolicy.htm", log);
		game.Do("press Back_From_Credits");
		Assert.True(Game.Visible("main_menu"));
		// Escape on the main menu quits the session.
		Assert.Contains("Quit", game.Do("key Escape"));
		Assert.True(game.Session.Quit);
	}

	[Fact]
	public void ModeSelectLoadsEachModeWhenReady()
	{
		Game game = Guest("Moe");
		game.Do("press Show_Mode_Select");
		Assert.True(Game.Visible("mode_select"));
		Assert.False(Game.Visible("main_menu"));
		// While the saving state shows, mode buttons and Escape do nothing: the scene stays Menu
		// and the session does not quit.
		game.Do("press ShowSavingLoadingState SAVING", "press PlaySurvival", "press PlayBottles", "key Escape", "wait 0.5");
		Assert.True(Game.Visible("saving_text"));
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.False(game.Session.Quit);
		game.Do("press HideSavingLoadingState");
		// A nonzero score is set so the check after loading Versus shows it reset to 0.
		GameData.player1_versus_score = 3;
		foreach (var (button, scene) in new[] { ("PlaySurvival", "Survival"), ("PlayVersus", "Versus"), ("PlayBottles", "Bottles"), ("PlayRagdolls", "Ragdoll") })
		{
			game.Do("press " + button, "wait 0.1");
			Assert.Equal(scene, SceneManager.GetActiveScene().name);
			if (scene == "Versus") Assert.Equal(0, GameData.player1_versus_score);
			if (scene == "Bottles") Assert.Equal("True", PlayerPrefs.GetString("LoadedBottlesSceneFromMenu"));
			// LoadLevel 1 returns to the menu scene before the next button is tried.
			game.Do("press LoadLevel 1", "wait 0.1");
			Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		}
	}

	[Fact]
	public void MessageOfTheDay()
	{
		// Walks up from the test output directory until a folder holding stubs/site is found, to
		// read the message the site mapped to this machine serves.
		string dir = AppContext.BaseDirectory;
		while (!Directory.Exists(Path.Combine(dir, "stubs", "site"))) dir = Path.GetDirectoryName(dir);
		string motd = File.ReadAllText(Path.Combine(dir, "stubs", "site", "motd_eng.txt"));
		Game game = Guest("Momo");
		Assert.True(game.WaitFor(() => Game.Visible("message_of_the_day_button"), 5));
		game.Do("press ShowMessageOfTheDay");
		Assert.Equal(motd, Game.Text("message_of_the_day_text").text);
		game.Do("press CloseMessageOfTheDay");
		Assert.False(Game.Visible("message_of_the_day"));
		// Closing the message stores it as the previous one, so after a restart the same message
		// shows no button.
		Assert.Equal(motd, GameData.previous_message_of_the_day);
		game.Do("key Escape");
		game.Start().Do("wait 3");
		Assert.True(Game.Visible("main_menu"));
		Assert.False(Game.Visible("message_of_the_day_button"));

		// An offline device gets no message, so the button never appears.
		Guest("Offmo", online: false).Do("wait 3");
		Assert.True(Game.Visible("main_menu"));
		Assert.False(Game.Visible("message_of_the_day_button"));
	}

	[Fact]
	public void ResetTutorials()
	{
		Game game = Guest("Tutu");
		GameData.m_TutorialShown = "True"; GameData.m_ragdoll_explanation = 1; GameData.m_versus_explanation = 1;
		game.Do("press Show_Settings", "press Back_From_Settings", "press Show_Settings", "press ResetTutorials");
		// The reset sets the flag to False and both explanation counters to 0, and the restart
		// below shows these values are kept.
		Assert.Equal("False", GameData.m_TutorialShown);
		Assert.Equal(0, GameData.m_ragdoll_explanation + GameData.m_versus_explanation);
		game.Start();
		Assert.Equal("False", GameData.m_TutorialShown);
		Assert.Equal(0, GameData.m_ragdoll_explanation + GameData.m_versus_explanation);
	}
}
