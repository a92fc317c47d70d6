// Stand-in for the game server behind the backend SDK: player accounts, cloud data per player and key, and
// leaderboards keeping each player's best score. Its state is a JSON file named by CHILLICONNECT_SERVER_FILE
// (default chilliconnect.server.json in the current directory), read at every request, so a restart or another
// device sees the same accounts, saves and boards.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;

namespace ChilliConnect
{
	class ServerError : Exception
	{
		public ServerError(string description) : base(description) { }
	}

	class Server
	{
		public class Account
		{
			public string ChilliConnectId;
			public string ChilliConnectSecret;
			public string UserName = "";
			public string DisplayName = "";
			public string Email = "";
			public string Password = "";
			public Dictionary<string, Dictionary<string, JsonElement>> Data = new Dictionary<string, Dictionary<string, JsonElement>>();
		}

		public List<Account> Players = new List<Account>();
		public Dictionary<string, Dictionary<string, int>> Boards = new Dictionary<string, Dictionary<string, int>>();

		private const string INVALID_REQUEST = "Invalid Request. One or more of the provided fields were not correctly formatted. The data property of the response body will contain specific error messages for each field.";
		private static readonly JsonSerializerOptions s_options = new JsonSerializerOptions { IncludeFields = true };

		static string FilePath()
		{
			return Environment.GetEnvironmentVariable("CHILLICONNECT_SERVER_FILE") ?? "chilliconnect.server.json";
		}

		public static Server Load()
		{
			if (!File.Exists(FilePath()))
			{
				return new Server();
			}
			return JsonSerializer.Deserialize<Server>(File.ReadAllText(FilePath()), s_options);
		}

		public void Save()
		{
			File.WriteAllText(FilePath(), JsonSerializer.Serialize(this, s_options));
		}

		public Account CreatePlayer()
		{
			Account player = new Account { ChilliConnectId = Guid.NewGuid().ToString("N").ToUpperInvariant(), ChilliConnectSecret = Guid.NewGuid().ToString("N").ToUpperInvariant() };
			Players.Add(player);
			Save();
			return player;
		}

		public Account LogIn(Func<Account, bool> credentials)
		{
			Account player = Players.FirstOrDefault(credentials);
			if (player == null)
			{
				throw new ServerError("Invalid Credentials. The supplied credentials were not recognised.");
			}
			return player;
		}

		public Account Player(string id)
		{
			Account player = Players.FirstOrDefault(p => p.ChilliConnectId == id);
			if (player == null)
			{
				throw new ServerError("Login Required. No player is logged in for this request.");
			}
			return player;
		}

		public static void CheckFormat(string userName, string displayName, string email, string password)
		{
			Regex name = new Regex(@"^[\p{L}\p{Nd}_-]{3,50}$");
			if ((userName != null && !name.IsMatch(userName)) || (displayName != null && !name.IsMatch(displayName))
				|| (email != null && !email.Contains("@")) || (password != null && (password.Length < 6 || password.Length > 50)))
			{
				throw new ServerError(INVALID_REQUEST);
			}
		}

		public void SetDetails(Account player, string userName, string displayName, string email, string password)
		{
			CheckFormat(userName, displayName, email, password);
			if (userName != null && Players.Any(p => p != player && p.UserName == userName))
			{
				throw new ServerError("UserName Taken. The supplied UserName has already taken by another player within this game.");
			}
			if (email != null && Players.Any(p => p != player && p.Email == email))
			{
				throw new ServerError("Email Taken. The supplied Email address has already taken by another player within this game.");
			}
			player.UserName = userName ?? player.UserName;
			player.DisplayName = displayName ?? player.DisplayName;
			player.Email = email ?? player.Email;
			player.Password = password ?? player.Password;
			Save();
		}

		public Dictionary<string, int> Board(string key)
		{
			return Boards.ContainsKey(key) ? Boards[key] : new Dictionary<string, int>();
		}

		public List<KeyValuePair<string, int>> Ranking(string key)
		{
			return Board(key).OrderByDescending(entry => entry.Value).ToList();
		}
	}
}
