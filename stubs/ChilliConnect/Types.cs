// Stand-in for the backend SDK's request descriptions, requests, responses and errors (ChilliConnect) and its
// MultiTypeDictionary values (SdkCore), with only the constructors and fields GameDataChilliConnect uses.
using System.Collections.Generic;
using System.Text.Json;
using SdkCore;

namespace SdkCore
{
	public class MultiTypeDictionary
	{
		internal Dictionary<string, JsonElement> m_values;

		internal MultiTypeDictionary(Dictionary<string, JsonElement> values)
		{
			m_values = values;
		}

		public int GetInt(string key) { return m_values[key].GetInt32(); }
		public float GetFloat(string key) { return m_values[key].GetSingle(); }
		public string GetString(string key) { return m_values[key].GetString(); }
		public bool ContainsKey(string key) { return m_values.ContainsKey(key); }
	}

	public class MultiTypeDictionaryBuilder
	{
		private Dictionary<string, JsonElement> m_values = new Dictionary<string, JsonElement>();

		public MultiTypeDictionaryBuilder Add(string key, string value) { m_values[key] = JsonSerializer.SerializeToElement(value); return this; }
		public MultiTypeDictionaryBuilder Add(string key, int value) { m_values[key] = JsonSerializer.SerializeToElement(value); return this; }
		public MultiTypeDictionaryBuilder Add(string key, float value) { m_values[key] = JsonSerializer.SerializeToElement(value); return this; }

		public MultiTypeDictionary Build()
		{
			return new MultiTypeDictionary(new Dictionary<string, JsonElement>(m_values));
		}
	}

	public class MultiTypeValue
	{
		private MultiTypeDictionary m_dictionary;

		internal MultiTypeValue(MultiTypeDictionary dictionary)
		{
			m_dictionary = dictionary;
		}

		public MultiTypeDictionary AsDictionary() { return m_dictionary; }
	}
}

namespace ChilliConnect
{
	public class RequestError { public string ErrorDescription; }

	public class CreatePlayerRequestDesc { }
	public class CreatePlayerRequest { }
	public class CreatePlayerResponse { public string ChilliConnectId; public string ChilliConnectSecret; }
	public class CreatePlayerError : RequestError { }

	public class LogInUsingChilliConnectRequestDesc
	{
		public string ChilliConnectId;
		public string ChilliConnectSecret;
		public LogInUsingChilliConnectRequestDesc(string chilliConnectId, string chilliConnectSecret) { ChilliConnectId = chilliConnectId; ChilliConnectSecret = chilliConnectSecret; }
	}
	public class LogInUsingChilliConnectRequest { }
	public class LogInUsingChilliConnectResponse { }
	public class LogInUsingChilliConnectError : RequestError { }

	public class LogInUsingEmailRequestDesc
	{
		public string Email;
		public string Password;
		public LogInUsingEmailRequestDesc(string email, string password) { Email = email; Password = password; }
	}
	public class LogInUsingEmailRequest { }
	public class LogInUsingEmailResponse { public string ChilliConnectId; public string ChilliConnectSecret; }
	public class LogInUsingEmailError : RequestError { }

	public class SetPlayerDetailsRequestDesc { public string UserName; public string DisplayName; public string Email; public string Password; }
	public class SetPlayerDetailsRequest { }
	public class SetPlayerDetailsResponse { }
	public class SetPlayerDetailsError : RequestError { }

	public class GetPlayerDetailsResponse { public string UserName; public string DisplayName; public string Email; }
	public class GetPlayerDetailsError : RequestError { }

	public class SetPlayerDataRequestDesc
	{
		public string Key;
		public MultiTypeDictionary Value;
		public SetPlayerDataRequestDesc(string key, MultiTypeDictionary value) { Key = key; Value = value; }
	}
	public class SetPlayerDataRequest { }
	public class SetPlayerDataResponse { }
	public class SetPlayerDataError : RequestError { }

	public class PlayerDataItem { public MultiTypeValue Value; }
	public class GetPlayerDataRequest { }
	public class GetPlayerDataResponse { public List<PlayerDataItem> Values; }
	public class GetPlayerDataError : RequestError { }

	public class DeletePlayerDataRequestDesc
	{
		public string Key;
		public DeletePlayerDataRequestDesc(string key) { Key = key; }
	}
	public class DeletePlayerDataRequest { }
	public class DeletePlayerDataError : RequestError { }

	public class AddScoreRequestDesc
	{
		public int Score;
		public string Key;
		public AddScoreRequestDesc(int score, string key) { Score = score; Key = key; }
	}
	public class AddScoreRequest { }
	public class AddScoreResponse { }
	public class AddScoreError : RequestError { }

	public class GetScoresRequestDesc
	{
		public string Key;
		public int Page = 1;
		public GetScoresRequestDesc(string key) { Key = key; }
	}
	public class LeaderboardScore { public string UserName; public string ChilliConnectId; public int Score; }
	public class GetScoresRequest { }
	public class GetScoresResponse { public int Page; public List<LeaderboardScore> Scores; }
	public class GetScoresError : RequestError { }

	public class GetPlayerScoreRequest { }
	public class GetPlayerScoreResponse { public int Score; public int GlobalRank; }
	public class GetPlayerScoreError : RequestError { }

	public class TestGroupDetails { public string Name; }
	public class GetActiveTestResponse { public TestGroupDetails TestGroup; }
	public class GetActiveTestError : RequestError { }
}
