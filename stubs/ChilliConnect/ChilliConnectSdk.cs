// Stand-in for the backend SDK's client side (ChilliConnectSdk and its PlayerAccounts, CloudData, Leaderboards and
// LiveOps modules), only the members GameDataChilliConnect calls. Each request is answered at once by the in-process
// server stand-in (Server.cs); its callback is queued and runs on a later frame from a DontDestroyOnLoad object.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using UnityEngine;
using SdkCore;

namespace ChilliConnect
{
	public class ChilliConnectSdk
	{
		public CloudData CloudData { get; private set; }
		public PlayerAccounts PlayerAccounts { get; private set; }
		public Leaderboards Leaderboards { get; private set; }
		public LiveOps LiveOps { get; private set; }

		internal string m_playerId = null;
		private ChilliConnectCallbacks m_callbacks;

		/// <summary>
		/// appToken and verboseLogging are ignored here, whereas the real SDK uses the app token to
		/// identify the game to the service.
		/// </summary>
		public ChilliConnectSdk(string appToken, bool verboseLogging)
		{
			GameObject callbackObject = new GameObject("ChilliConnectCallbacks");
			m_callbacks = callbackObject.AddComponent<ChilliConnectCallbacks>();
			UnityEngine.Object.DontDestroyOnLoad(callbackObject);

			CloudData = new CloudData(this);
			PlayerAccounts = new PlayerAccounts(this);
			Leaderboards = new Leaderboards(this);
			LiveOps = new LiveOps(this);
		}

		internal void Request<TResponse, TError>(Func<Server, TResponse> answer, Action<TResponse> success, Action<TError> failure) where TError : RequestError, new()
		{
			Action callback;
			try
			{
				IPHostEntry hosts = null;
				try
				{
					hosts = Dns.GetHostEntry("connect.chilliconnect.com");
				}
				catch (Exception)
				{
				}
				if (hosts == null || hosts.AddressList.Length == 0)
				{
					throw new ServerError("A connection could not be established.");
				}

				TResponse response = answer(Server.Load());
				callback = () => success(response);
			}
			catch (ServerError e)
			{
				TError error = new TError();
				error.ErrorDescription = e.Message;
				callback = () => failure(error);
			}
			m_callbacks.m_pending.Add(callback);
		}
	}

	class ChilliConnectCallbacks : MonoBehaviour
	{
		internal List<Action> m_pending = new List<Action>();
		private List<Action> m_due = new List<Action>();

		void Update()
		{
			while (m_due.Count > 0)
			{
				Action callback = m_due[0];
				m_due.RemoveAt(0);
				callback();
			}
		}

		void LateUpdate()
		{
			m_due.AddRange(m_pending);
			m_pending.Clear();
		}
	}

	public class PlayerAccounts
	{
		private ChilliConnectSdk m_sdk;

		internal PlayerAccounts(ChilliConnectSdk sdk)
		{
			m_sdk = sdk;
		}

		public void CreatePlayer(CreatePlayerRequestDesc desc, Action<CreatePlayerRequest, CreatePlayerResponse> success, Action<CreatePlayerRequest, CreatePlayerError> failure)
		{
			CreatePlayerRequest request = new CreatePlayerRequest();
			m_sdk.Request(server =>
			{
				Server.Account player = server.CreatePlayer();
				return new CreatePlayerResponse { ChilliConnectId = player.ChilliConnectId, ChilliConnectSecret = player.ChilliConnectSecret };
			}, response => success(request, response), (CreatePlayerError error) => failure(request, error));
		}

		public void LogInUsingChilliConnect(LogInUsingChilliConnectRequestDesc desc, Action<LogInUsingChilliConnectRequest, LogInUsingChilliConnectResponse> success, Action<LogInUsingChilliConnectRequest, LogInUsingChilliConnectError> failure)
		{
			LogInUsingChilliConnectRequest request = new LogInUsingChilliConnectRequest();
			m_sdk.Request(server =>
			{
				m_sdk.m_playerId = server.LogIn(p => p.ChilliConnectId == desc.ChilliConnectId && p.ChilliConnectSecret == desc.ChilliConnectSecret).ChilliConnectId;
				return new LogInUsingChilliConnectResponse();
			}, response => success(request, response), (LogInUsingChilliConnectError error) => failure(request, error));
		}

		public void LogInUsingEmail(LogInUsingEmailRequestDesc desc, Action<LogInUsingEmailRequest, LogInUsingEmailResponse> success, Action<LogInUsingEmailRequest, LogInUsingEmailError> failure)
		{
			LogInUsingEmailRequest request = new LogInUsingEmailRequest();
			m_sdk.Request(server =>
			{
				Server.CheckFormat(null, null, desc.Email, desc.Password);
				Server.Account player = server.LogIn(p => p.Email == desc.Email && p.Password == desc.Password);
				m_sdk.m_playerId = player.ChilliConnectId;
				return new LogInUsingEmailResponse { ChilliConnectId = player.ChilliConnectId, ChilliConnectSecret = player.ChilliConnectSecret };
			}, response => success(request, response), (LogInUsingEmailError error) => failure(request, error));
		}

		public void SetPlayerDetails(SetPlayerDetailsRequestDesc desc, Action<SetPlayerDetailsRequest, SetPlayerDetailsResponse> success, Action<SetPlayerDetailsRequest, SetPlayerDetailsError> failure)
		{
			SetPlayerDetailsRequest request = new SetPlayerDetailsRequest();
			m_sdk.Request(server =>
			{
				server.SetDetails(server.Player(m_sdk.m_playerId), desc.UserName, desc.DisplayName, desc.Email, desc.Password);
				return new SetPlayerDetailsResponse();
			}, response => success(request, response), (SetPlayerDetailsError error) => failure(request, error));
		}

		public void GetPlayerDetails(Action<GetPlayerDetailsResponse> success, Action<GetPlayerDetailsError> failure)
		{
			m_sdk.Request(server =>
			{
				Server.Account player = server.Player(m_sdk.m_playerId);
				return new GetPlayerDetailsResponse { UserName = player.UserName, DisplayName = player.DisplayName, Email = player.Email };
			}, success, failure);
		}
	}

	public class CloudData
	{
		private ChilliConnectSdk m_sdk;

		internal CloudData(ChilliConnectSdk sdk)
		{
			m_sdk = sdk;
		}

		public void SetPlayerData(SetPlayerDataRequestDesc desc, Action<SetPlayerDataRequest, SetPlayerDataResponse> success, Action<SetPlayerDataRequest, SetPlayerDataError> failure)
		{
			SetPlayerDataRequest request = new SetPlayerDataRequest();
			m_sdk.Request(server =>
			{
				server.Player(m_sdk.m_playerId).Data[desc.Key] = new Dictionary<string, System.Text.Json.JsonElement>(desc.Value.m_values);
				server.Save();
				return new SetPlayerDataResponse();
			}, response => success(request, response), (SetPlayerDataError error) => failure(request, error));
		}

		public void GetPlayerData(List<string> keys, Action<GetPlayerDataRequest, GetPlayerDataResponse> success, Action<GetPlayerDataRequest, GetPlayerDataError> failure)
		{
			GetPlayerDataRequest request = new GetPlayerDataRequest();
			m_sdk.Request(server =>
			{
				Server.Account player = server.Player(m_sdk.m_playerId);
				return new GetPlayerDataResponse { Values = keys.Where(player.Data.ContainsKey).Select(key => new PlayerDataItem { Value = new MultiTypeValue(new MultiTypeDictionary(player.Data[key])) }).ToList() };
			}, response => success(request, response), (GetPlayerDataError error) => failure(request, error));
		}

		public void DeletePlayerData(DeletePlayerDataRequestDesc desc, Action<DeletePlayerDataRequest> success, Action<DeletePlayerDataRequest, DeletePlayerDataError> failure)
		{
			DeletePlayerDataRequest request = new DeletePlayerDataRequest();
			m_sdk.Request(server =>
			{
				server.Player(m_sdk.m_playerId).Data.Remove(desc.Key);
				server.Save();
				return true;
			}, response => success(request), (DeletePlayerDataError error) => failure(request, error));
		}
	}

	public class Leaderboards
	{
		private const int PAGE_SIZE = 20;
		private ChilliConnectSdk m_sdk;

		internal Leaderboards(ChilliConnectSdk sdk)
		{
			m_sdk = sdk;
		}

		public void AddScore(AddScoreRequestDesc desc, Action<AddScoreRequest, AddScoreResponse> success, Action<AddScoreRequest, AddScoreError> failure)
		{
			AddScoreRequest request = new AddScoreRequest();
			m_sdk.Request(server =>
			{
				string id = server.Player(m_sdk.m_playerId).ChilliConnectId;
				Dictionary<string, int> board = server.Board(desc.Key);
				if (!board.ContainsKey(id) || board[id] < desc.Score)
				{
					board[id] = desc.Score;
				}
				server.Boards[desc.Key] = board;
				server.Save();
				return new AddScoreResponse();
			}, response => success(request, response), (AddScoreError error) => failure(request, error));
		}

		public void GetScores(GetScoresRequestDesc desc, Action<GetScoresRequest, GetScoresResponse> success, Action<GetScoresRequest, GetScoresError> failure)
		{
			GetScoresRequest request = new GetScoresRequest();
			m_sdk.Request(server =>
			{
				server.Player(m_sdk.m_playerId);
				List<LeaderboardScore> scores = server.Ranking(desc.Key).Skip((desc.Page - 1) * PAGE_SIZE).Take(PAGE_SIZE)
					.Select(entry => new LeaderboardScore { ChilliConnectId = entry.Key, UserName = server.Player(entry.Key).UserName, Score = entry.Value }).ToList();
				return new GetScoresResponse { Page = desc.Page, Scores = scores };
			}, response => success(request, response), (GetScoresError error) => failure(request, error));
		}

		public void GetPlayerScore(string key, Action<GetPlayerScoreRequest, GetPlayerScoreResponse> success, Action<GetPlayerScoreRequest, GetPlayerScoreError> failure)
		{
			GetPlayerScoreRequest request = new GetPlayerScoreRequest();
			m_sdk.Request(server =>
			{
				string id = server.Player(m_sdk.m_playerId).ChilliConnectId;
				List<KeyValuePair<string, int>> ranking = server.Ranking(key);
				int index = ranking.FindIndex(entry => entry.Key == id);
				if (index < 0)
				{
					throw new ServerError("Score Not Found. The player has no score on this leaderboard.");
				}
				return new GetPlayerScoreResponse { Score = ranking[index].Value, GlobalRank = index + 1 };
			}, response => success(request, response), (GetPlayerScoreError error) => failure(request, error));
		}
	}

	public class LiveOps
	{
		private ChilliConnectSdk m_sdk;

		internal LiveOps(ChilliConnectSdk sdk)
		{
			m_sdk = sdk;
		}

		public void GetActiveTest(Action<GetActiveTestResponse> success, Action<GetActiveTestError> failure)
		{
			m_sdk.Request(server =>
			{
				server.Player(m_sdk.m_playerId);
				return new GetActiveTestResponse { TestGroup = null };
			}, success, failure);
		}
	}
}
