/*
 * Links the game to the ChilliConnect backend for player accounts, a cloud copy of the PlayerPrefs
 * save and three leaderboards, and keeps a connectivity flag up to date. Start creates the SDK.
 * Initialise then checks the backend by DNS, waits for m_menu, and either logs in with the
 * CCId/CCSecret pair stored in PlayerPrefs or creates an account, which stores that pair and then
 * logs in. After login the active test group is fetched and OnPlayerLoggedIn is raised. Names
 * typed into the menu are pushed to the server, or the server's details and cloud save are pulled
 * down. StartPing repeats the DNS check to drive the menu's online and offline indicators through
 * static GameData flags, and many paths end by enabling the GameData component so play goes on
 * whether the online steps succeed, fail or find nothing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Net;
using UnityEngine;
using ChilliConnect;
using System;
using SdkCore;

/// <summary>
/// A MonoBehaviour that survives scene loads (see Start) and is reached through the static Get; the
/// menu and gameplay code call its public methods to register, log in, sync saves and fill
/// leaderboard texts.
/// </summary>
public class GameDataChilliConnect : MonoBehaviour
{
    /// <summary>
    /// Created in Start and passed to Initialise, which assigns the same object back; Login and
    /// CreateNewAccount go through this field rather than the cached service fields below.
    /// </summary>
    private ChilliConnectSdk m_chilliConnect = null;
    /// <summary>
    /// Set only in OnChilliConnectLoggedIn and passed to OnPlayerLoggedIn; it stays null until a
    /// login through Login succeeds, and LogInUsingUserName does not set it.
    /// </summary>
    private string m_chilliConnectId = null;

    /// <summary>
    /// Assigned from outside this class; Initialise waits frame by frame until it is non-null, and
    /// the SDK callbacks below dereference it without checking.
    /// </summary>
    public Menu m_menu = null;

	/// <summary>
	/// Written by the constructor, so Get returns the most recently constructed instance, or null
	/// before any exists.
	/// </summary>
	private static GameDataChilliConnect s_singletonInstance = null;

    /// <summary>
    /// Starts with an empty delegate so raising it with no subscribers cannot throw; it fires only
    /// from OnActiveTestReturned, so a failed test lookup means it is not raised for that login.
    /// </summary>
    public event System.Action<string> OnPlayerLoggedIn = delegate { };

    /// <summary>
    /// Besides being the TestGroup fallback, this value is the default sent by SetPlayerData for
    /// the Account, CurrentAugment, CurrentItem and CurrentTrail keys when they are missing, so
    /// changing it changes those defaults as well.
    /// </summary>
    private const string DEFAULT_TEST_GROUP = "Default";
    /// <summary>
    /// Null until OnActiveTestReturned runs; after that it holds the server's test group name or
    /// DEFAULT_TEST_GROUP.
    /// </summary>
    public string TestGroup { get; set; }

    /// <summary>
    /// Cached SDK services, assigned in Start after both coroutines have been started; the public
    /// methods that use them must not run before Start has finished.
    /// </summary>
    private CloudData m_cloudData = null;
    private PlayerAccounts m_playerAccounts = null;
    private Leaderboards m_leaderboards = null;

    /// <summary>
    /// The GameData component on the same GameObject; setting enabled to true is how the online
    /// flow hands control back to the game, whether it succeeded, failed or found no cloud save.
    /// </summary>
    private GameData m_gameData = null;

    /// <summary>
    /// Unity creates MonoBehaviours itself, so this constructor runs on Unity's creation of the
    /// component and registers it as the singleton.
    /// </summary>
    public GameDataChilliConnect()
	{
        s_singletonInstance = this;
    }

    /// <summary>
    /// Returns null until an instance has been constructed.
    /// </summary>
    public static GameDataChilliConnect Get()
    {
        return s_singletonInstance;
    }

    /// <summary>
    /// StartCoroutine runs each coroutine synchronously up to its first yield, so both DNS lookups
    /// in Initialise and StartPing happen before the service fields below are assigned.
    /// </summary>
    void Start()
    {
        m_gameData = GetComponent<GameData>();

        // Created before the coroutines so Initialise can receive it as its argument.
        m_chilliConnect = new ChilliConnectSdk("YOUR_CHILLICONNECT_APP_TOKEN", false);
        StartCoroutine(Initialise(m_chilliConnect));
        StartCoroutine(StartPing());

        m_cloudData = m_chilliConnect.CloudData;
        m_playerAccounts = m_chilliConnect.PlayerAccounts;
        m_leaderboards = m_chilliConnect.Leaderboards;

        // Keeps this object, and the GameData component beside it, alive across scene loads, so
        // the singleton and its running coroutines persist.
        DontDestroyOnLoad(transform.gameObject);
    }

    /// <summary>
    /// Records at startup whether the backend resolves, waits for the menu, then picks one of four
    /// cases: online with saved CCId and CCSecret logs in; online with only a saved UserName
    /// creates a new account; online with neither does nothing here; offline enables GameData so
    /// play runs on local data.
    /// </summary>
    IEnumerator Initialise(ChilliConnectSdk chilliConnect)
    {
        IPHostEntry hosts = LookUpBackend();
        // Logs how many addresses the lookup returned; zero means the lookup failed or resolved to
        // nothing.
        Debug.Log(hosts.AddressList.Length);

        // Any resolved address counts as connected; LookUpBackend turns a failed lookup into an
        // empty list, so the length check needs no null test.
        if (hosts.AddressList.Length > 0)
        {
            GameData.device_start_connected = true;
        }
        else
        {
            GameData.device_start_connected = false;
        }


        // yield return 0 waits one frame per pass, so the login choice below waits until some
        // other code assigns m_menu.
        while (m_menu == null)
        {
            yield return 0;
        }

        m_chilliConnect = chilliConnect;

        // This flag is shared with StartPing, which can clear it while this coroutine is still
        // waiting for the menu; the value read here is the one current after the wait.
        if (GameData.device_start_connected == true)
        {
            // Both keys must exist; a CCId without its secret falls through to the UserName check
            // instead of trying to log in.
            if (PlayerPrefs.HasKey("CCId") == true && PlayerPrefs.HasKey("CCSecret") == true)
            {
                Debug.Log("Current ChilliConnectID: " + PlayerPrefs.GetString("CCId"));
                Login(PlayerPrefs.GetString("CCId"), PlayerPrefs.GetString("CCSecret"));
            }
            else if (PlayerPrefs.HasKey("UserName") == true)
            {
                // A player who chose a name earlier but has no stored credentials gets a fresh
                // account; its success path stores CCId and CCSecret and then logs in, which
                // resends the saved guest name.
                CreateNewAccount();
            }
        }
        else
        {
            // Offline at startup: no login is attempted and the game proceeds on whatever
            // PlayerPrefs already hold.
            m_gameData.enabled = true;
        }
    }

    /// <summary>
    /// Dns.GetHostEntry throws when the name cannot be resolved; that reads as no addresses, so the offline branches run.
    /// </summary>
    static IPHostEntry LookUpBackend()
    {
        try
        {
            return Dns.GetHostEntry("connect.chilliconnect.com");
        }
        catch (System.Net.Sockets.SocketException)
        {
            // Only SocketException is caught here; any other exception from the lookup propagates
            // into the calling coroutine.
            return new IPHostEntry { AddressList = new IPAddress[0] };
        }
    }

    /// <summary>
    /// One connectivity pass: resolve the backend, wait 4 seconds, update the shared flags and the
    /// two menu indicators, wait 6 more seconds, then start a fresh pass, so checks repeat roughly
    /// every 10 seconds plus lookup time.
    /// </summary>
    IEnumerator StartPing()
    {
        IPHostEntry hosts = LookUpBackend();

        if (hosts.AddressList.Length > 0)
        {
            GameData.device_connected = true;
        }
        else
        {
            GameData.device_connected = false;
        }

        // The flags are set before this wait, but the menu indicators only change after it.
        yield return new WaitForSeconds(4.0F);

        // Losing the connection after starting online clears the start flag for good within this
        // loop. Trace: started online, then offline gives connected false and start false, so the
        // not-connected indicator shows; when the network returns, connected is true and start is
        // still false, so the connected indicator shows instead.
        if (GameData.device_connected == false && GameData.device_start_connected == true)
        {
            GameData.device_start_connected = false;
        }

        // The menu may not be assigned yet on the first passes, so both indicator updates are
        // skipped until it is.
        if (m_menu != null)
        {
            // The connected indicator shows only when the device is online now but was not counted
            // as online at startup, meaning login did not run at launch.
            if (GameData.device_connected == true && GameData.device_start_connected == false)
            {
                m_menu.device_connected.SetActive(true);
            }
            else
            {
                m_menu.device_connected.SetActive(false);
            }
        }

        if (m_menu != null)
        {
            // The not-connected indicator shows only when both flags are false; a device that was
            // online at start and still is shows neither indicator.
            if (GameData.device_connected == false && GameData.device_start_connected == false)
            {
                m_menu.device_not_connected.SetActive(true);
            }
            else
            {
                m_menu.device_not_connected.SetActive(false);
            }
        }

        yield return new WaitForSeconds(6.0F);
        // Each pass starts the next as a new coroutine, and this one then ends, so only one pass
        // is active at a time.
        StartCoroutine(StartPing());
    }
        

    /// <summary>
    /// Asks the server for a new player using an empty request description; success stores the
    /// returned credentials and logs in, while failure goes to AccountCreationFailed.
    /// </summary>
    public void CreateNewAccount()
    {
        CreatePlayerRequestDesc createPlayerRequestDesc = new CreatePlayerRequestDesc();

        m_chilliConnect.PlayerAccounts.CreatePlayer(createPlayerRequestDesc,
            (CreatePlayerRequest request, CreatePlayerResponse response) =>
            {
                OnChilliConnectAccountCreated(response);
            },
            (CreatePlayerRequest request, CreatePlayerError createError) =>
            {
                AccountCreationFailed();
            });
    }

    /// <summary>
    /// Runs after a successful Login. It requests the active test group, records the id, then
    /// reconciles names. If the registration name field is filled, full details are pushed. A guest
    /// nickname typed in the menu, or a saved guest UserName, is pushed as a guest name. Server
    /// details and the cloud save are pulled only when both nickname fields are empty.
    /// </summary>
    void OnChilliConnectLoggedIn(string chilliConnectId, string chilliConnectSecret)
    {
        m_chilliConnect.LiveOps.GetActiveTest(
            (GetActiveTestResponse response) =>
            {
                OnActiveTestReturned(response);
            },
            (GetActiveTestError error) =>
            {
                Debug.LogError(error.ErrorDescription);
            });

        // OnActiveTestReturned passes this field to OnPlayerLoggedIn, so it must be set before
        // that callback runs.
        m_chilliConnectId = chilliConnectId;

        // Both credential-storing paths into Login, Initialise's saved keys and
        // OnChilliConnectAccountCreated, write CCId and CCSecret before logging in, so this check
        // passes for them.
        if (PlayerPrefs.HasKey("CCId") == true && PlayerPrefs.HasKey("CCSecret") == true)
        {
            // This test reads the registration name field, while the pull check below reads the
            // registration nickname field, so the two can disagree when only one of them is
            // filled.
            if (m_menu.registration_player_name.text != null && m_menu.registration_player_name.text != string.Empty)
            {
                SetPlayerDetails(m_menu.registration_player_name.text, m_menu.registration_player_nickname.text, m_menu.registration_player_email.text, m_menu.registration_player_password.text);
            }
            
            // Can run after SetPlayerDetails above, so both requests may be in flight at once,
            // each with its own success and failure handling.
            if (m_menu.guest_player_nickname.text != null && m_menu.guest_player_nickname.text != string.Empty)
            {
                SetGuestDetails(m_menu.guest_player_nickname.text);
            }

            // A saved UserName with an empty or no Email marks a guest account, so its name is sent
            // again under the new login.
            if (PlayerPrefs.HasKey("UserName") == true && PlayerPrefs.GetString("Email") == string.Empty)
            {
                SetGuestDetails(PlayerPrefs.GetString("UserName"));
            }

            // Pulling only when no name was typed avoids overwriting PlayerPrefs UserName,
            // DisplayName and Email with server values before the pushed names are stored.
            if (m_menu.registration_player_nickname.text == null || m_menu.registration_player_nickname.text == string.Empty)
            {
                if (m_menu.guest_player_nickname.text == null || m_menu.guest_player_nickname.text == string.Empty)
                {
                    GetPlayerDetails();
                    GetPlayerData();
                }
            }

            // The guest panel opens when the corner nickname is empty; the failure path of
            // SetGuestDetails clears that text, which makes this check pass on a later login.
            if (m_menu.corner_player_nickname.text == string.Empty)
            {
                m_menu.ShowGuestPanel();
            }                
        }        
    }

    /// <summary>
    /// Called when the server refuses to create an account. If the player was filling in
    /// registration, the offline message is shown and the form stays open; otherwise GameData is
    /// enabled and the player screen closed so play continues locally.
    /// </summary>
    void AccountCreationFailed()
    {
        if (m_menu.registration_player_name.text != null && m_menu.registration_player_name.text != string.Empty)
        {
            string error = "Your device is not connected to the internet. You can create a guest account and register with that account when connection is restored.";
            m_menu.ShowErrorMessage(error);
        }
        else
        {
            m_gameData.enabled = true;
            m_menu.ClosePlayerScreen();
        }        
    }

    /// <summary>
    /// Credentials are stored before Login so that OnChilliConnectLoggedIn finds both keys and a
    /// later Initialise can log in with them instead of creating another account.
    /// </summary>
    void OnChilliConnectAccountCreated(CreatePlayerResponse response)
    {
        PlayerPrefs.SetString("CCId", response.ChilliConnectId);
        PlayerPrefs.SetString("CCSecret", response.ChilliConnectSecret);

        Login(response.ChilliConnectId, response.ChilliConnectSecret);
    }

    /// <summary>
    /// Called when the test lookup succeeds; a player outside any test gets DEFAULT_TEST_GROUP.
    /// TestGroup is assigned before OnPlayerLoggedIn fires, so subscribers can read it in their
    /// handlers.
    /// </summary>
    void OnActiveTestReturned(GetActiveTestResponse response)
    {
        TestGroupDetails detailsForPlayer = response.TestGroup;

        if (detailsForPlayer != null)
        {
            TestGroup = detailsForPlayer.Name;
        }
        else
        {
            TestGroup = DEFAULT_TEST_GROUP;
        }

        OnPlayerLoggedIn(m_chilliConnectId);
    }

    /// <summary>
    /// Logs in with a stored id and secret; success continues in OnChilliConnectLoggedIn, and the
    /// captured id is forwarded from this call rather than read from the response.
    /// </summary>
    void Login(string chilliConnectId, string chilliConnectSecret)
    {
        LogInUsingChilliConnectRequestDesc logInUsingChilliConnectRequestDesc = new LogInUsingChilliConnectRequestDesc(chilliConnectId, chilliConnectSecret);

        m_chilliConnect.PlayerAccounts.LogInUsingChilliConnect(logInUsingChilliConnectRequestDesc,
           (LogInUsingChilliConnectRequest loginRequest, LogInUsingChilliConnectResponse loginResponse) =>
           {
               OnChilliConnectLoggedIn(chilliConnectId, chilliConnectSecret);
           },
           (LogInUsingChilliConnectRequest loginRequest, LogInUsingChilliConnectError error) =>
           {
               Debug.LogError(error.ErrorDescription);
               // Rejected credentials are replaced by a new account; without a connection
               // AccountCreationFailed leaves the game on local data.
               CreateNewAccount();
           });
    }

    /// <summary>
    /// Sends only a UserName for a guest. On success the name is stored in PlayerPrefs, GameData is
    /// enabled and the player screen closes. On failure the corner nickname is cleared and the
    /// taken-name message is shown, leaving the screen open.
    /// </summary>
    public void SetGuestDetails(string guestNickName)
    {
        System.Action<SetPlayerDetailsRequest, SetPlayerDetailsResponse> SuccessDelegate =
       (SetPlayerDetailsRequest request, SetPlayerDetailsResponse response) =>
        {
            print("Player details set successfully!");

            // Email is not written here, so a guest keeps an empty or missing Email key, which
            // OnChilliConnectLoggedIn reads as the guest marker.
            PlayerPrefs.SetString("UserName", guestNickName);

            m_gameData.enabled = true;
            m_menu.ClosePlayerScreen();
        };

        System.Action<SetPlayerDetailsRequest, SetPlayerDetailsError> FailedDelegate =
            (SetPlayerDetailsRequest request, SetPlayerDetailsError error) =>
            {
                print("An error occurred while setting player details: " + error.ErrorDescription);

                string error_msg = "The supplied UserName has already been taken by another player.";

                // Error descriptions are matched as exact strings.
                if (error.ErrorDescription == "UserName Taken. The supplied UserName has already taken by another player within this game.")
                {
                    error_msg = "The supplied UserName has already been taken by another player.";
                }

                // Clearing this text makes OnChilliConnectLoggedIn open the guest panel on its
                // next run.
                m_menu.corner_player_nickname.text = string.Empty;
                m_menu.ShowErrorMessage(error_msg);
            };

        SetPlayerDetailsRequestDesc requestDesc = new SetPlayerDetailsRequestDesc();
        requestDesc.UserName = guestNickName;

        m_playerAccounts.SetPlayerDetails(requestDesc, SuccessDelegate, FailedDelegate);
    }

	/// <summary>
	/// Registers full details: display name, user name, email and password. On success the first
	/// three are stored in PlayerPrefs, and the password is not kept locally. On failure exact SDK
	/// error descriptions are mapped to menu messages; any unmatched description keeps the
	/// formatting message listing the field rules.
	/// </summary>
	public void SetPlayerDetails(string DisplayName, string UserName, string Email, string Password)
    {
        System.Action<SetPlayerDetailsRequest, SetPlayerDetailsResponse> SuccessDelegate =
        (SetPlayerDetailsRequest request, SetPlayerDetailsResponse response) =>
        {
            print("Player details set successfully!");

            // A stored non-empty Email is what stops OnChilliConnectLoggedIn from treating this
            // account as a guest.
            PlayerPrefs.SetString("UserName", UserName);
            PlayerPrefs.SetString("DisplayName", DisplayName);
            PlayerPrefs.SetString("Email", Email);

            m_gameData.enabled = true;
            m_menu.ClosePlayerScreen();
        };

        System.Action<SetPlayerDetailsRequest, SetPlayerDetailsError> FailedDelegate =
            (SetPlayerDetailsRequest request, SetPlayerDetailsError error) =>
            {
                print("An error occurred while setting player details: " + error.ErrorDescription);

                string error_msg = "One or more of the provided fields were not correctly formatted. \n \n Name & NickName: 3-50 alpha, numeric, underscore or dash characters \n Email: Unique email address \n Password: 6 - 50 characters";

                // The descriptions compared below differ from one another, so at most one branch
                // replaces the default message.
                if (error.ErrorDescription == "UserName Taken. The supplied UserName has already taken by another player within this game.")
                {
                    error_msg = "The supplied UserName has already been taken by another player.";
                }

                if (error.ErrorDescription == "Email Taken. The supplied Email address has already taken by another player within this game.")
                {
                    error_msg = "The supplied Email address has already been taken by another player.";
                }

                if (error.ErrorDescription == "A connection could not be established.")
                {
                    error_msg = "Your device is not connected to the internet. You can create a guest account and register with that account when connection is restored.";
                }

                m_menu.ShowErrorMessage(error_msg);
            };

        SetPlayerDetailsRequestDesc requestDesc = new SetPlayerDetailsRequestDesc();

        requestDesc.DisplayName = DisplayName;
        requestDesc.UserName = UserName;
        requestDesc.Email = Email;
        requestDesc.Password = Password;

        m_playerAccounts.SetPlayerDetails(requestDesc, SuccessDelegate, FailedDelegate);
    }

    /// <summary>
    /// Copies the server's UserName, DisplayName and Email into PlayerPrefs. An empty or null
    /// UserName opens the guest panel, otherwise the player screen closes. This method never
    /// enables GameData; GetPlayerData, which its callers run next, does that.
    /// </summary>
    public void GetPlayerDetails()
    {
        System.Action<GetPlayerDetailsResponse> SuccessDelegate =
        (GetPlayerDetailsResponse response) =>
        {
            print("Player details downloaded successfully!");

            PlayerPrefs.SetString("UserName", response.UserName);
            PlayerPrefs.SetString("DisplayName", response.DisplayName);
            PlayerPrefs.SetString("Email", response.Email);

            if (response.UserName == string.Empty || response.UserName == null)
            {
                m_menu.ShowGuestPanel();
            }
            else
            {
                m_menu.ClosePlayerScreen();
            }
            
        };

        // A failed download only logs, leaving PlayerPrefs and the menu unchanged.
        System.Action<GetPlayerDetailsError> FailedDelegate =
            (GetPlayerDetailsError error) =>
            {
                print("An error occurred while downloadeding player details: " + error.ErrorDescription);
            };

        m_playerAccounts.GetPlayerDetails(SuccessDelegate, FailedDelegate);
    }

    /// <summary>
    /// Logs in by email and password, despite the method name. Success stores the returned
    /// credentials, then pulls details and cloud data. It does not pass through
    /// OnChilliConnectLoggedIn, so TestGroup, m_chilliConnectId and OnPlayerLoggedIn are not
    /// updated by this path.
    /// </summary>
    public void LogInUsingUserName(string Email, string Password)
    {
        System.Action<LogInUsingEmailRequest, LogInUsingEmailResponse> SuccessDelegate =
        (LogInUsingEmailRequest request, LogInUsingEmailResponse response) =>
        {
            Debug.Log("Successfully logged in!");

            // Clearing the guest nickname keeps a later OnChilliConnectLoggedIn from pushing that
            // text as a guest name for the newly logged-in account.
            m_menu.guest_player_nickname.text = string.Empty;

            // Resetting DataID to -1 makes the following GetPlayerData accept any cloud save: a
            // cloud DataID of 0 is at least -1, so the cloud values overwrite the local ones from
            // the previous account.
            PlayerPrefs.SetInt("DataID", -1);

            // The new credentials replace the previous account's, so the next startup logs into
            // this account.
            PlayerPrefs.SetString("CCId", response.ChilliConnectId);
            PlayerPrefs.SetString("CCSecret", response.ChilliConnectSecret);   

            GetPlayerDetails();
            GetPlayerData();
        };

        System.Action<LogInUsingEmailRequest, LogInUsingEmailError> FailedDelegate =
            (LogInUsingEmailRequest request, LogInUsingEmailError error) =>
            {
                Debug.Log("An error occurred while logging in: " + error.ErrorDescription);

                // Three known descriptions and any unknown description all end with this message;
                // only a connection failure shows a different text.
                string error_msg = "Email and password combination was not found.";


                if (error.ErrorDescription == "Invalid Request. One of more of the provided fields were not correctly formatted. The data property of the response body will contain specific error messages for each field.")
                {
                    error_msg = "Email and password combination was not found.";
                }

                if (error.ErrorDescription == "Invalid Request. One or more of the provided fields were not correctly formatted. The data property of the response body will contain specific error messages for each field.")
                {
                    error_msg = "Email and password combination was not found.";
                }

                if (error.ErrorDescription == "Invalid Credentials. The supplied credentials were not recognised.")
                {
                    error_msg = "Email and password combination was not found.";
                }

                if (error.ErrorDescription == "A connection could not be established.")
                {
                    error_msg = "Your device is not connected to the internet. You can create a guest account for now or try logging in when connection is restored.";
                }

                m_menu.ShowErrorMessage(error_msg);
            };

        // Email and password are passed straight to the SDK; this method does no local validation.
        LogInUsingEmailRequestDesc requestDesc = new LogInUsingEmailRequestDesc(Email, Password);
        m_playerAccounts.LogInUsingEmail(requestDesc, SuccessDelegate, FailedDelegate);
    }   

    public void SetPlayerData()
    {
        // Snapshots PlayerPrefs into one dictionary uploaded under the cloud key PlayerData,
        // filling each missing key with the default given here, including 49 AchievementProgress
        // entries numbered 0 to 48. The local DataID is sent as stored, since this method never
        // increments it, and GetPlayerData compares it on download. PreviousMessageOfTheDay,
        // MessageOfTheDayShown, Registered and Account are uploaded, but GetPlayerData does not
        // copy them back. Key names must match the reads in GetPlayerData.
        MultiTypeDictionary dictionary = new MultiTypeDictionaryBuilder()
                .Add("PreviousMessageOfTheDay", PlayerPrefs.GetString("PreviousMessageOfTheDay"))

                .Add("MessageOfTheDayShown", PlayerPrefs.GetString("MessageOfTheDayShown", "False"))

                .Add("Registered", PlayerPrefs.GetString("Registered", "False"))
                .Add("Account", PlayerPrefs.GetString("Account", DEFAULT_TEST_GROUP))
                .Add("DataID", PlayerPrefs.GetInt("DataID", 0))

                .Add("Language", PlayerPrefs.GetString("Language", getDeviceLanguage()))

                .Add("Blood", PlayerPrefs.GetString("Blood", "Enabled"))
                .Add("Audio", PlayerPrefs.GetString("Audio", "Enabled"))
                .Add("Capture", PlayerPrefs.GetString("Capture", "Disabled"))
                .Add("Difficulty", PlayerPrefs.GetFloat("Difficulty", 1))

                .Add("Score", PlayerPrefs.GetInt("Score", 0))
                .Add("HighScore", PlayerPrefs.GetInt("HighScore", 0))
                .Add("Wave", PlayerPrefs.GetInt("Wave", 0))
                .Add("MaxWave", PlayerPrefs.GetInt("MaxWave", 0))
                .Add("Kills", PlayerPrefs.GetInt("Kills", 0))
                .Add("Deaths", PlayerPrefs.GetInt("Deaths", 0))
                .Add("Innocents", PlayerPrefs.GetInt("Innocents", 0))
                .Add("Shots", PlayerPrefs.GetInt("Shots", 0))
                .Add("Bottles", PlayerPrefs.GetInt("Bottles", 0))

                .Add("Lives", PlayerPrefs.GetInt("Lives", 5))
                .Add("Fame", PlayerPrefs.GetInt("Fame", 0))

                .Add("LVL", PlayerPrefs.GetInt("LVL", 1))
                .Add("EXP", PlayerPrefs.GetFloat("EXP", 0))

                .Add("CurrentAugment", PlayerPrefs.GetString("CurrentAugment", DEFAULT_TEST_GROUP))

                .Add("Multiplier", PlayerPrefs.GetInt("Multiplier", 1))
                .Add("Speed", PlayerPrefs.GetInt("Speed", 1))
                .Add("Luck", PlayerPrefs.GetInt("Luck", 1))
                .Add("RateOfFire", PlayerPrefs.GetFloat("RateOfFire", 1))

                .Add("CurrentAmmo", PlayerPrefs.GetString("CurrentAmmo", "DefaultAmmo"))

                .Add("ExplosiveAmmo", PlayerPrefs.GetInt("ExplosiveAmmo", 0))
                .Add("AntigravAmmo", PlayerPrefs.GetInt("AntigravAmmo", 0))
                .Add("AbsorbingAmmo", PlayerPrefs.GetInt("AbsorbingAmmo", 0))
                .Add("InstantAmmo", PlayerPrefs.GetInt("InstantAmmo", 0))
                .Add("ControlAmmo", PlayerPrefs.GetInt("ControlAmmo", 0))

                .Add("CurrentItem", PlayerPrefs.GetString("CurrentItem", DEFAULT_TEST_GROUP))

                .Add("BoughtElfEars", PlayerPrefs.GetString("BoughtElfEars", "False"))
                .Add("BoughtEars", PlayerPrefs.GetString("BoughtEars", "False"))
                .Add("BoughtPruzin", PlayerPrefs.GetString("BoughtPruzin", "False"))
                .Add("BoughtSantaHat", PlayerPrefs.GetString("BoughtSantaHat", "False"))
                .Add("BoughtDiadema", PlayerPrefs.GetString("BoughtDiadema", "False"))
                .Add("BoughtHorseMask", PlayerPrefs.GetString("BoughtHorseMask", "False"))
                .Add("BoughtWitchHat", PlayerPrefs.GetString("BoughtWitchHat", "False"))
                .Add("BoughtGoldFp", PlayerPrefs.GetString("BoughtGoldFp", "False"))
                .Add("BoughtTotemMask", PlayerPrefs.GetString("BoughtTotemMask", "False"))
                .Add("BoughtAqua", PlayerPrefs.GetString("BoughtAqua", "False"))
                .Add("BoughtHorns", PlayerPrefs.GetString("BoughtHorns", "False"))
                .Add("BoughtRobot", PlayerPrefs.GetString("BoughtRobot", "False"))
                .Add("BoughtSnakes", PlayerPrefs.GetString("BoughtSnakes", "False"))

                .Add("CurrentTrail", PlayerPrefs.GetString("CurrentTrail", DEFAULT_TEST_GROUP))

                .Add("BoughtRainbowBullet", PlayerPrefs.GetString("BoughtRainbowBullet", "False"))
                .Add("BoughtHeartBullet", PlayerPrefs.GetString("BoughtHeartBullet", "False"))
                .Add("BoughtShadowBullet", PlayerPrefs.GetString("BoughtShadowBullet", "False"))

                .Add("TutorialShown", PlayerPrefs.GetString("TutorialShown", "False"))
                .Add("ragdoll_explanation", PlayerPrefs.GetInt("ragdoll_explanation", 0))
                .Add("versus_explanation", PlayerPrefs.GetInt("versus_explanation", 0))

                .Add("AchievementProgress_0", PlayerPrefs.GetInt("AchievementProgress_0", 0))
                .Add("AchievementProgress_1", PlayerPrefs.GetInt("AchievementProgress_1", 0))
                .Add("AchievementProgress_2", PlayerPrefs.GetInt("AchievementProgress_2", 0))
                .Add("AchievementProgress_3", PlayerPrefs.GetInt("AchievementProgress_3", 0))
                .Add("AchievementProgress_4", PlayerPrefs.GetInt("AchievementProgress_4", 0))
                .Add("AchievementProgress_5", PlayerPrefs.GetInt("AchievementProgress_5", 0))
                .Add("AchievementProgress_6", PlayerPrefs.GetInt("AchievementProgress_6", 0))
                .Add("AchievementProgress_7", PlayerPrefs.GetInt("AchievementProgress_7", 0))
                .Add("AchievementProgress_8", PlayerPrefs.GetInt("AchievementProgress_8", 0))
                .Add("AchievementProgress_9", PlayerPrefs.GetInt("AchievementProgress_9", 0))
                .Add("AchievementProgress_10", PlayerPrefs.GetInt("AchievementProgress_10", 0))
                .Add("AchievementProgress_11", PlayerPrefs.GetInt("AchievementProgress_11", 0))
                .Add("AchievementProgress_12", PlayerPrefs.GetInt("AchievementProgress_12", 0))
                .Add("AchievementProgress_13", PlayerPrefs.GetInt("AchievementProgress_13", 0))
                .Add("AchievementProgress_14", PlayerPrefs.GetInt("AchievementProgress_14", 0))
                .Add("AchievementProgress_15", PlayerPrefs.GetInt("AchievementProgress_15", 0))
                .Add("AchievementProgress_16", PlayerPrefs.GetInt("AchievementProgress_16", 0))
                .Add("AchievementProgress_17", PlayerPrefs.GetInt("AchievementProgress_17", 0))
                .Add("AchievementProgress_18", PlayerPrefs.GetInt("AchievementProgress_18", 0))
                .Add("AchievementProgress_19", PlayerPrefs.GetInt("AchievementProgress_19", 0))
                .Add("AchievementProgress_20", PlayerPrefs.GetInt("AchievementProgress_20", 0))
                .Add("AchievementProgress_21", PlayerPrefs.GetInt("AchievementProgress_21", 0))
                .Add("AchievementProgress_22", PlayerPrefs.GetInt("AchievementProgress_22", 0))
                .Add("AchievementProgress_23", PlayerPrefs.GetInt("AchievementProgress_23", 0))
                .Add("AchievementProgress_24", PlayerPrefs.GetInt("AchievementProgress_24", 0))
                .Add("AchievementProgress_25", PlayerPrefs.GetInt("AchievementProgress_25", 0))
                .Add("AchievementProgress_26", PlayerPrefs.GetInt("AchievementProgress_26", 0))
                .Add("AchievementProgress_27", PlayerPrefs.GetInt("AchievementProgress_27", 0))
                .Add("AchievementProgress_28", PlayerPrefs.GetInt("AchievementProgress_28", 0))
                .Add("AchievementProgress_29", PlayerPrefs.GetInt("AchievementProgress_29", 0))
                .Add("AchievementProgress_30", PlayerPrefs.GetInt("AchievementProgress_30", 0))
                .Add("AchievementProgress_31", PlayerPrefs.GetInt("AchievementProgress_31", 0))
                .Add("AchievementProgress_32", PlayerPrefs.GetInt("AchievementProgress_32", 0))
                .Add("AchievementProgress_33", PlayerPrefs.GetInt("AchievementProgress_33", 0))
                .Add("AchievementProgress_34", PlayerPrefs.GetInt("AchievementProgress_34", 0))
                .Add("AchievementProgress_35", PlayerPrefs.GetInt("AchievementProgress_35", 0))
                .Add("AchievementProgress_36", PlayerPrefs.GetInt("AchievementProgress_36", 0))
                .Add("AchievementProgress_37", PlayerPrefs.GetInt("AchievementProgress_37", 0))
                .Add("AchievementProgress_38", PlayerPrefs.GetInt("AchievementProgress_38", 0))
                .Add("AchievementProgress_39", PlayerPrefs.GetInt("AchievementProgress_39", 0))
                .Add("AchievementProgress_40", PlayerPrefs.GetInt("AchievementProgress_40", 0))
                .Add("AchievementProgress_41", PlayerPrefs.GetInt("AchievementProgress_41", 0))
                .Add("AchievementProgress_42", PlayerPrefs.GetInt("AchievementProgress_42", 0))
                .Add("AchievementProgress_43", PlayerPrefs.GetInt("AchievementProgress_43", 0))
                .Add("AchievementProgress_44", PlayerPrefs.GetInt("AchievementProgress_44", 0))
                .Add("AchievementProgress_45", PlayerPrefs.GetInt("AchievementProgress_45", 0))
                .Add("AchievementProgress_46", PlayerPrefs.GetInt("AchievementProgress_46", 0))
                .Add("AchievementProgress_47", PlayerPrefs.GetInt("AchievementProgress_47", 0))
                .Add("AchievementProgress_48", PlayerPrefs.GetInt("AchievementProgress_48", 0))
                .Build();

        // Both outcomes only print; a failed upload is not retried and PlayerPrefs are not
        // changed.
        System.Action<SetPlayerDataRequest, SetPlayerDataResponse> SuccessDelegate =
        (SetPlayerDataRequest request, SetPlayerDataResponse response) =>
        {
            print("Player data set successfully!");
        };

        System.Action<SetPlayerDataRequest, SetPlayerDataError> FailedDelegate =
            (SetPlayerDataRequest request, SetPlayerDataError error) =>
            {
                print("An error occurred while setting player data: " + error.ErrorDescription);
            };

        // The same PlayerData key is read by GetPlayerData and removed by DeletePlayerData.
        SetPlayerDataRequestDesc requestDesc = new SetPlayerDataRequestDesc("PlayerData", dictionary);

        m_cloudData.SetPlayerData(requestDesc, SuccessDelegate, FailedDelegate);
    }

	/// <summary>
	/// Only Russian and Portuguese system languages map to their own names; every other language,
	/// including unknown, gives English. It is used only as the default when no Language preference
	/// is stored.
	/// </summary>
	static string getDeviceLanguage ()
	{
		if (Application.systemLanguage == SystemLanguage.Russian) {
			return "Russian";
		} else if (Application.systemLanguage == SystemLanguage.Portuguese) {
			return "Portuguese";
		} else {			
			return "English";
		}
	}

    /// <summary>
    /// Downloads the PlayerData key. No values means no cloud save, so GameData is enabled and
    /// local data used. Otherwise the cloud DataID is compared with the local one, defaulting to 0.
    /// If the cloud is equal or newer, every listed field is copied into PlayerPrefs, saved, and
    /// GameData is reloaded. Every success path enables GameData.
    /// </summary>
    public void GetPlayerData()
    {
        System.Action<GetPlayerDataRequest, GetPlayerDataResponse> SuccessDelegate =
        (GetPlayerDataRequest request, GetPlayerDataResponse response) =>
        {
            if (response.Values.Count == 0)
            {
                Debug.Log("No data for the requested cloud player data key.");

                m_gameData.enabled = true;

                return;
            }

            // Only the first returned value is read, since the request names a single key.
            MultiTypeDictionary dictionary = response.Values[0].Value.AsDictionary();

			int clouddataID = dictionary.GetInt("DataID");
            // Ties go to the cloud. Local 5 with cloud 5 copies the cloud values, local 5 with
            // cloud 3 keeps local data untouched, and a missing local DataID counts as 0.
            if ( clouddataID >= PlayerPrefs.GetInt("DataID", 0))
            {
				PlayerPrefs.SetInt ("DataID", clouddataID);

                // Language, settings, stats, purchases and tutorial flags are read back in the
                // same types they were uploaded with: strings, ints and floats.
                PlayerPrefs.SetString("Language", dictionary.GetString("Language"));

                PlayerPrefs.SetString("Blood", dictionary.GetString("Blood"));
                PlayerPrefs.SetString("Audio", dictionary.GetString("Audio"));
                PlayerPrefs.SetString("Capture", dictionary.GetString("Capture"));
                PlayerPrefs.SetFloat("Difficulty", dictionary.GetFloat("Difficulty"));

                PlayerPrefs.SetInt("Score", dictionary.GetInt("Score"));
                PlayerPrefs.SetInt("HighScore", dictionary.GetInt("HighScore"));
                PlayerPrefs.SetInt("Wave", dictionary.GetInt("Wave"));
                PlayerPrefs.SetInt("MaxWave", dictionary.GetInt("MaxWave"));
                PlayerPrefs.SetInt("Kills", dictionary.GetInt("Kills"));
                PlayerPrefs.SetInt("Deaths", dictionary.GetInt("Deaths"));
                PlayerPrefs.SetInt("Innocents", dictionary.GetInt("Innocents"));
                PlayerPrefs.SetInt("Shots", dictionary.GetInt("Shots"));
                PlayerPrefs.SetInt("Bottles", dictionary.GetInt("Bottles"));

                PlayerPrefs.SetInt("Lives", dictionary.GetInt("Lives"));
                PlayerPrefs.SetInt("Fame", dictionary.GetInt("Fame"));

                PlayerPrefs.SetInt("LVL", dictionary.GetInt("LVL"));
                PlayerPrefs.SetFloat("EXP", dictionary.GetFloat("EXP"));

                PlayerPrefs.SetString("CurrentAugment", dictionary.GetString("CurrentAugment"));

                PlayerPrefs.SetInt("Multiplier", dictionary.GetInt("Multiplier"));
                PlayerPrefs.SetInt("Speed", dictionary.GetInt("Speed"));
                PlayerPrefs.SetInt("Luck", dictionary.GetInt("Luck"));
                PlayerPrefs.SetFloat("RateOfFire", dictionary.GetFloat("RateOfFire"));

                PlayerPrefs.SetString("CurrentAmmo", dictionary.GetString("CurrentAmmo"));

                PlayerPrefs.SetInt("ExplosiveAmmo", dictionary.GetInt("ExplosiveAmmo"));
                PlayerPrefs.SetInt("AntigravAmmo", dictionary.GetInt("AntigravAmmo"));
                PlayerPrefs.SetInt("AbsorbingAmmo", dictionary.GetInt("AbsorbingAmmo"));
                PlayerPrefs.SetInt("InstantAmmo", dictionary.GetInt("InstantAmmo"));
                PlayerPrefs.SetInt("ControlAmmo", dictionary.GetInt("ControlAmmo"));

                PlayerPrefs.SetString("CurrentItem", dictionary.GetString("CurrentItem"));

                PlayerPrefs.SetString("BoughtElfEars", dictionary.GetString("BoughtElfEars"));
                PlayerPrefs.SetString("BoughtEars", dictionary.GetString("BoughtEars"));
                PlayerPrefs.SetString("BoughtPruzin", dictionary.GetString("BoughtPruzin"));
                PlayerPrefs.SetString("BoughtSantaHat", dictionary.GetString("BoughtSantaHat"));
                PlayerPrefs.SetString("BoughtDiadema", dictionary.GetString("BoughtDiadema"));
                PlayerPrefs.SetString("BoughtHorseMask", dictionary.GetString("BoughtHorseMask"));
                PlayerPrefs.SetString("BoughtWitchHat", dictionary.GetString("BoughtWitchHat"));
                PlayerPrefs.SetString("BoughtGoldFp", dictionary.GetString("BoughtGoldFp"));
                PlayerPrefs.SetString("BoughtTotemMask", dictionary.GetString("BoughtTotemMask"));
                PlayerPrefs.SetString("BoughtAqua", dictionary.GetString("BoughtAqua"));
                PlayerPrefs.SetString("BoughtHorns", dictionary.GetString("BoughtHorns"));
                PlayerPrefs.SetString("BoughtRobot", dictionary.GetString("BoughtRobot"));
                PlayerPrefs.SetString("BoughtSnakes", dictionary.GetString("BoughtSnakes"));

                PlayerPrefs.SetString("CurrentTrail", dictionary.GetString("CurrentTrail"));

                PlayerPrefs.SetString("BoughtRainbowBullet", dictionary.GetString("BoughtRainbowBullet"));
                PlayerPrefs.SetString("BoughtHeartBullet", dictionary.GetString("BoughtHeartBullet"));
                PlayerPrefs.SetString("BoughtShadowBullet", dictionary.GetString("BoughtShadowBullet"));

                PlayerPrefs.SetString("TutorialShown", dictionary.GetString("TutorialShown"));
                PlayerPrefs.SetInt("ragdoll_explanation", dictionary.GetInt("ragdoll_explanation"));
                PlayerPrefs.SetInt("versus_explanation", dictionary.GetInt("versus_explanation"));

                // Achievement progress is restored only when the save carries the last index, 48.
                // A save without that key leaves all 49 local progress values as they are.
                if (dictionary.ContainsKey("AchievementProgress_48") == true)
                {
                    PlayerPrefs.SetInt("AchievementProgress_0", dictionary.GetInt("AchievementProgress_0"));
                    PlayerPrefs.SetInt("AchievementProgress_1", dictionary.GetInt("AchievementProgress_1"));
                    PlayerPrefs.SetInt("AchievementProgress_2", dictionary.GetInt("AchievementProgress_2"));
                    PlayerPrefs.SetInt("AchievementProgress_3", dictionary.GetInt("AchievementProgress_3"));
                    PlayerPrefs.SetInt("AchievementProgress_4", dictionary.GetInt("AchievementProgress_4"));
                    PlayerPrefs.SetInt("AchievementProgress_5", dictionary.GetInt("AchievementProgress_5"));
                    PlayerPrefs.SetInt("AchievementProgress_6", dictionary.GetInt("AchievementProgress_6"));
                    PlayerPrefs.SetInt("AchievementProgress_7", dictionary.GetInt("AchievementProgress_7"));
                    PlayerPrefs.SetInt("AchievementProgress_8", dictionary.GetInt("AchievementProgress_8"));
                    PlayerPrefs.SetInt("AchievementProgress_9", dictionary.GetInt("AchievementProgress_9"));
                    PlayerPrefs.SetInt("AchievementProgress_10", dictionary.GetInt("AchievementProgress_10"));
                    PlayerPrefs.SetInt("AchievementProgress_11", dictionary.GetInt("AchievementProgress_11"));
                    PlayerPrefs.SetInt("AchievementProgress_12", dictionary.GetInt("AchievementProgress_12"));
                    PlayerPrefs.SetInt("AchievementProgress_13", dictionary.GetInt("AchievementProgress_13"));
                    PlayerPrefs.SetInt("AchievementProgress_14", dictionary.GetInt("AchievementProgress_14"));
                    PlayerPrefs.SetInt("AchievementProgress_15", dictionary.GetInt("AchievementProgress_15"));
                    PlayerPrefs.SetInt("AchievementProgress_16", dictionary.GetInt("AchievementProgress_16"));
                    PlayerPrefs.SetInt("AchievementProgress_17", dictionary.GetInt("AchievementProgress_17"));
                    PlayerPrefs.SetInt("AchievementProgress_18", dictionary.GetInt("AchievementProgress_18"));
                    PlayerPrefs.SetInt("AchievementProgress_19", dictionary.GetInt("AchievementProgress_19"));
                    PlayerPrefs.SetInt("AchievementProgress_20", dictionary.GetInt("AchievementProgress_20"));
                    PlayerPrefs.SetInt("AchievementProgress_21", dictionary.GetInt("AchievementProgress_21"));
                    PlayerPrefs.SetInt("AchievementProgress_22", dictionary.GetInt("AchievementProgress_22"));
                    PlayerPrefs.SetInt("AchievementProgress_23", dictionary.GetInt("AchievementProgress_23"));
                    PlayerPrefs.SetInt("AchievementProgress_24", dictionary.GetInt("AchievementProgress_24"));
                    PlayerPrefs.SetInt("AchievementProgress_25", dictionary.GetInt("AchievementProgress_25"));
                    PlayerPrefs.SetInt("AchievementProgress_26", dictionary.GetInt("AchievementProgress_26"));
                    PlayerPrefs.SetInt("AchievementProgress_27", dictionary.GetInt("AchievementProgress_27"));
                    PlayerPrefs.SetInt("AchievementProgress_28", dictionary.GetInt("AchievementProgress_28"));
                    PlayerPrefs.SetInt("AchievementProgress_29", dictionary.GetInt("AchievementProgress_29"));
                    PlayerPrefs.SetInt("AchievementProgress_30", dictionary.GetInt("AchievementProgress_30"));
                    PlayerPrefs.SetInt("AchievementProgress_31", dictionary.GetInt("AchievementProgress_31"));
                    PlayerPrefs.SetInt("AchievementProgress_32", dictionary.GetInt("AchievementProgress_32"));
                    PlayerPrefs.SetInt("AchievementProgress_33", dictionary.GetInt("AchievementProgress_33"));
                    PlayerPrefs.SetInt("AchievementProgress_34", dictionary.GetInt("AchievementProgress_34"));
                    PlayerPrefs.SetInt("AchievementProgress_35", dictionary.GetInt("AchievementProgress_35"));
                    PlayerPrefs.SetInt("AchievementProgress_36", dictionary.GetInt("AchievementProgress_36"));
                    PlayerPrefs.SetInt("AchievementProgress_37", dictionary.GetInt("AchievementProgress_37"));
                    PlayerPrefs.SetInt("AchievementProgress_38", dictionary.GetInt("AchievementProgress_38"));
                    PlayerPrefs.SetInt("AchievementProgress_39", dictionary.GetInt("AchievementProgress_39"));
                    PlayerPrefs.SetInt("AchievementProgress_40", dictionary.GetInt("AchievementProgress_40"));
                    PlayerPrefs.SetInt("AchievementProgress_41", dictionary.GetInt("AchievementProgress_41"));
                    PlayerPrefs.SetInt("AchievementProgress_42", dictionary.GetInt("AchievementProgress_42"));
                    PlayerPrefs.SetInt("AchievementProgress_43", dictionary.GetInt("AchievementProgress_43"));
                    PlayerPrefs.SetInt("AchievementProgress_44", dictionary.GetInt("AchievementProgress_44"));
                    PlayerPrefs.SetInt("AchievementProgress_45", dictionary.GetInt("AchievementProgress_45"));
                    PlayerPrefs.SetInt("AchievementProgress_46", dictionary.GetInt("AchievementProgress_46"));
                    PlayerPrefs.SetInt("AchievementProgress_47", dictionary.GetInt("AchievementProgress_47"));
                    PlayerPrefs.SetInt("AchievementProgress_48", dictionary.GetInt("AchievementProgress_48"));
                }

                // PlayerPrefs.Save writes the copied values to disk now instead of waiting for the
                // application to quit.
                PlayerPrefs.Save();

                print("Player data downloaded successfully!");

                m_gameData.enabled = true;               

                // Called after the copy and the save, so it runs once the new values are already
                // in PlayerPrefs.
                GameData.LoadDeviceData();
            }

            // Reached in both branches of the DataID comparison, so a kept local save also lets
            // the game continue.
            m_gameData.enabled = true;
        };

        System.Action<GetPlayerDataRequest, GetPlayerDataError> FailedDelegate =
            (GetPlayerDataRequest request, GetPlayerDataError error) =>
            {
                Debug.Log("An error occurred while getting player data: " + error.ErrorDescription);

                // Play goes on from local prefs, as when the cloud has no save.
                m_gameData.enabled = true;
            };

        // One key is requested, matching the single PlayerData entry written by SetPlayerData.
        List<string> keys = new List<string>() { "PlayerData" };
        m_cloudData.GetPlayerData(keys, SuccessDelegate, FailedDelegate);
    }

    /// <summary>
    /// Removes the PlayerData key from the cloud and only logs the outcome; local PlayerPrefs,
    /// including DataID, are left unchanged.
    /// </summary>
    public void DeletePlayerData()
    {
        System.Action<DeletePlayerDataRequest> SuccessDelegate =
        (DeletePlayerDataRequest request) =>
        {
            Debug.Log("Player data deleted successfully!");
        };

        System.Action<DeletePlayerDataRequest, DeletePlayerDataError> FailedDelegate =
            (DeletePlayerDataRequest request, DeletePlayerDataError error) =>
            {
                Debug.Log("An error occurred while setting player data: " + error.ErrorDescription);
            };

        DeletePlayerDataRequestDesc requestDesc = new DeletePlayerDataRequestDesc("PlayerData");

        m_cloudData.DeletePlayerData(requestDesc, SuccessDelegate, FailedDelegate);
    }

    /// <summary>
    /// Submits GameData.high_score to the HighScore board only when it is above zero, so a zero or
    /// negative score is never sent; both outcomes only log.
    /// </summary>
    public void LeaderboardsHighScore()
    {
        System.Action<AddScoreRequest, AddScoreResponse> SuccessDelegate =
        (AddScoreRequest request, AddScoreResponse response) =>
        {
            Debug.Log("New score was succesfully added: ");
        };

        System.Action<AddScoreRequest, AddScoreError> FailedDelegate =
            (AddScoreRequest request, AddScoreError error) =>
            {
                Debug.Log("An error occurred while adding score: " + error.ErrorDescription);
            };

        if (GameData.high_score > 0)
        {
            AddScoreRequestDesc requestDesc = new AddScoreRequestDesc(GameData.high_score, "HighScore");
            m_leaderboards.AddScore(requestDesc, SuccessDelegate, FailedDelegate);
        }
    }

    /// <summary>
    /// Same pattern for the MaxWave board, using GameData.high_wave and skipping values of zero or
    /// less.
    /// </summary>
    public void LeaderboardsMaxWave()
    {
        System.Action<AddScoreRequest, AddScoreResponse> SuccessDelegate =
        (AddScoreRequest request, AddScoreResponse response) =>
        {
            Debug.Log("New score was succesfully added: ");
        };

        System.Action<AddScoreRequest, AddScoreError> FailedDelegate =
            (AddScoreRequest request, AddScoreError error) =>
            {
                Debug.Log("An error occurred while adding score: " + error.ErrorDescription);
            };

        if (GameData.high_wave > 0)
        {
            AddScoreRequestDesc requestDesc = new AddScoreRequestDesc(GameData.high_wave, "MaxWave");
            m_leaderboards.AddScore(requestDesc, SuccessDelegate, FailedDelegate);
        }
    }

    /// <summary>
    /// Same pattern for the Bottles board, using GameData.max_bottles and skipping values of zero
    /// or less.
    /// </summary>
    public void LeaderboardsBottles()
    {
        System.Action<AddScoreRequest, AddScoreResponse> SuccessDelegate =
        (AddScoreRequest request, AddScoreResponse response) =>
        {
            Debug.Log("New score was succesfully added: ");
        };

        System.Action<AddScoreRequest, AddScoreError> FailedDelegate =
            (AddScoreRequest request, AddScoreError error) =>
            {
                Debug.Log("An error occurred while adding score: " + error.ErrorDescription);
            };

        if (GameData.max_bottles > 0)
        {
            AddScoreRequestDesc requestDesc = new AddScoreRequestDesc(GameData.max_bottles, "Bottles");
            m_leaderboards.AddScore(requestDesc, SuccessDelegate, FailedDelegate);
        }
    }

    /// <summary>
    /// Fills the HighScore name and score texts. Page 1 clears both texts, appends its rows, then
    /// requests page 2, which appends below them without clearing; calling with 2 directly only
    /// appends. For example, 20 rows on page 1 and 7 on page 2 give 27 lines. Failure replaces only
    /// the names text with an error and leaves the scores text as it was.
    /// </summary>
    public void LoadLeaderboardsHighScore(int page)
    {
        System.Action<GetScoresRequest, GetScoresResponse> SuccessDelegate =
        (GetScoresRequest request, GetScoresResponse response) =>
        {
            if (response.Page == 1)
            {
                m_menu.leaderboards_Hi_Scores_Names.text = string.Empty;
                m_menu.leaderboards_Hi_Scores_Scores.text = string.Empty;
            }

            // At most 20 rows per page are shown; a page of 25 scores shows its first 20. Names
            // and scores are appended together, so line n of each text belongs to the same entry.
            for (int i = 0; i < 20 && i < response.Scores.Count; i++)
            {
                if (response.Scores[i].UserName == string.Empty || response.Scores[i].UserName == null)
                {
                    // Players without a UserName appear as Player_ plus the first six characters
                    // of their ChilliConnect id; Substring(0, 6) needs an id at least six
                    // characters long.
                    m_menu.leaderboards_Hi_Scores_Names.text += "Player_" + response.Scores[i].ChilliConnectId.Substring(0, 6) + "\n";               
                }
                else
                {
                    m_menu.leaderboards_Hi_Scores_Names.text += response.Scores[i].UserName + "\n";
                }

                m_menu.leaderboards_Hi_Scores_Scores.text += response.Scores[i].Score + "\n";
            }

            // Only page 1 chains a request, so the chain stops after page 2.
            if (response.Page == 1)
            {
                LoadLeaderboardsHighScore(2);
            }
        };

        System.Action<GetScoresRequest, GetScoresError> FailedDelegate =
            (GetScoresRequest request, GetScoresError error) =>
            {
                Debug.Log("An error occurred while getting scores: " + error.ErrorDescription);               

                m_menu.leaderboards_Hi_Scores_Names.text = "Can't load leaderboards";
            };

        GetScoresRequestDesc requestDesc = new GetScoresRequestDesc("HighScore");
        requestDesc.Page = page;

        m_leaderboards.GetScores(requestDesc, SuccessDelegate, FailedDelegate);
    }

	/// <summary>
	/// Shows the player's global rank and score on the HighScore board. The name comes from the
	/// local UserName preference, not from the response, so it is blank when none is stored; a
	/// failure only logs and leaves the previous texts.
	/// </summary>
	public void LoadPlayerLeaderboardsHighScore()
    {
        System.Action<GetPlayerScoreRequest, GetPlayerScoreResponse> SuccessDelegate =
        (GetPlayerScoreRequest request, GetPlayerScoreResponse response) =>
        {
            m_menu.leaderboards_Hi_Scores_Player_Pos.text = response.GlobalRank.ToString();
            m_menu.leaderboards_Hi_Scores_Player_Name.text = PlayerPrefs.GetString("UserName", string.Empty);
            m_menu.leaderboards_Hi_Scores_Player_Score.text = response.Score.ToString();
        };

        System.Action<GetPlayerScoreRequest, GetPlayerScoreError> FailedDelegate =
            (GetPlayerScoreRequest request, GetPlayerScoreError error) =>
            {
                Debug.Log("An error occurred while getting score: " + error.ErrorDescription);                
            };

        m_leaderboards.GetPlayerScore("HighScore", SuccessDelegate, FailedDelegate);
    }

    /// <summary>
    /// The MaxWave counterpart of LoadLeaderboardsHighScore: page 1 clears the wave texts and
    /// chains page 2, each page adds up to 20 rows, and failure replaces only the names text.
    /// </summary>
    public void LoadLeaderboardsMaxWave(int page)
    {
        System.Action<GetScoresRequest, GetScoresResponse> SuccessDelegate =
        (GetScoresRequest request, GetScoresResponse response) =>
        {
            if (response.Page == 1)
            {
                m_menu.leaderboards_Top_Waves_Names.text = string.Empty;
                m_menu.leaderboards_Top_Waves_Scores.text = string.Empty;
            }

            for (int i = 0; i < 20 && i < response.Scores.Count; i++)
            {
                if (response.Scores[i].UserName == string.Empty || response.Scores[i].UserName == null)
                {
                    // Unnamed players get the same Player_ label built from the first six
                    // characters of their id.
                    m_menu.leaderboards_Top_Waves_Names.text += "Player_" + response.Scores[i].ChilliConnectId.Substring(0, 6) + "\n";
                }
                else
                {
                    m_menu.leaderboards_Top_Waves_Names.text += response.Scores[i].UserName + "\n";
                }

                m_menu.leaderboards_Top_Waves_Scores.text += response.Scores[i].Score + "\n";
            }

            // Page 2 does not chain, so a call with 1 loads exactly two pages.
            if (response.Page == 1)
            {
                LoadLeaderboardsMaxWave(2);
            }
        };

        System.Action<GetScoresRequest, GetScoresError> FailedDelegate =
            (GetScoresRequest request, GetScoresError error) =>
            {
                Debug.Log("An error occurred while getting scores: " + error.ErrorDescription);

                m_menu.leaderboards_Top_Waves_Names.text = "Can't load leaderboards";
            };

        GetScoresRequestDesc requestDesc = new GetScoresRequestDesc("MaxWave");
        requestDesc.Page = page;

        m_leaderboards.GetScores(requestDesc, SuccessDelegate, FailedDelegate);
    }

	/// <summary>
	/// Shows the player's rank and score on the MaxWave board, with the name taken from the local
	/// UserName preference; failure only logs.
	/// </summary>
	public void LoadPlayerLeaderboardsMaxWave()
    {
        System.Action<GetPlayerScoreRequest, GetPlayerScoreResponse> SuccessDelegate =
        (GetPlayerScoreRequest request, GetPlayerScoreResponse response) =>
        {
            m_menu.leaderboards_Top_Waves_Player_Pos.text = response.GlobalRank.ToString();
            m_menu.leaderboards_Top_Waves_Player_Name.text = PlayerPrefs.GetString("UserName", string.Empty);
            m_menu.leaderboards_Top_Waves_Player_Score.text = response.Score.ToString();
        };

        System.Action<GetPlayerScoreRequest, GetPlayerScoreError> FailedDelegate =
            (GetPlayerScoreRequest request, GetPlayerScoreError error) =>
            {
                Debug.Log("An error occurred while getting score: " + error.ErrorDescription);
            };

        m_leaderboards.GetPlayerScore("MaxWave", SuccessDelegate, FailedDelegate);
    }


    /// <summary>
    /// The Bottles counterpart of the paged loaders: page 1 clears the bottle texts and requests
    /// page 2, rows are capped at 20 per page, and failure replaces only the names text.
    /// </summary>
    public void LoadLeaderboardsBottles(int page)
    {
        System.Action<GetScoresRequest, GetScoresResponse> SuccessDelegate =
        (GetScoresRequest request, GetScoresResponse response) =>
        {
            if( response.Page == 1)
            {
                m_menu.leaderboards_Bottles_Names.text = string.Empty;
                m_menu.leaderboards_Bottles_Scores.text = string.Empty;
            }            

            for (int i = 0; i < 20 && i < response.Scores.Count; i ++)
            {
                if (response.Scores[i].UserName == string.Empty || response.Scores[i].UserName == null)
                {
                    // Unnamed players are labelled from the first six characters of their
                    // ChilliConnect id, as on the other boards.
                    m_menu.leaderboards_Bottles_Names.text += "Player_" + response.Scores[i].ChilliConnectId.Substring(0, 6) + "\n";
                }
                else
                {
                    m_menu.leaderboards_Bottles_Names.text += response.Scores[i].UserName + "\n";
                }

                m_menu.leaderboards_Bottles_Scores.text += response.Scores[i].Score + "\n";                
            }

            // Only page 1 triggers the follow-up request for page 2.
            if(response.Page == 1)
            {
                LoadLeaderboardsBottles(2);
            }
        };

        System.Action<GetScoresRequest, GetScoresError> FailedDelegate =
            (GetScoresRequest request, GetScoresError error) =>
            {
                Debug.Log("An error occurred while getting scores: " + error.ErrorDescription);

                m_menu.leaderboards_Bottles_Names.text = "Can't load leaderboards";
            };

        GetScoresRequestDesc requestDesc = new GetScoresRequestDesc("Bottles");
        requestDesc.Page = page;

        m_leaderboards.GetScores(requestDesc, SuccessDelegate, FailedDelegate);
    }

    /// <summary>
    /// Shows the player's rank and score on the Bottles board, with the name taken from the local
    /// UserName preference; failure only logs and leaves the previous texts.
    /// </summary>
    public void LoadPlayerLeaderboardsBottles()
    {
        System.Action<GetPlayerScoreRequest, GetPlayerScoreResponse> SuccessDelegate =
        (GetPlayerScoreRequest request, GetPlayerScoreResponse response) =>
        {
            m_menu.leaderboards_Bottles_Player_Pos.text = response.GlobalRank.ToString();
            m_menu.leaderboards_Bottles_Player_Name.text = PlayerPrefs.GetString("UserName", string.Empty);
            m_menu.leaderboards_Bottles_Player_Score.text = response.Score.ToString();
        };

        System.Action<GetPlayerScoreRequest, GetPlayerScoreError> FailedDelegate =
            (GetPlayerScoreRequest request, GetPlayerScoreError error) =>
            {
                Debug.Log("An error occurred while getting score: " + error.ErrorDescription);                
            };

        m_leaderboards.GetPlayerScore("Bottles", SuccessDelegate, FailedDelegate);
    }

}
