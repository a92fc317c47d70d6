/*
 * Runs the game's main menu scene: at start it links to the persistent GameData object, sets the
 * connection indicators and picks which account panel or menu to show. Buttons then call the
 * public methods, which swap panels with SetActive, read and write the static GameData settings
 * and statistics, and keep account values in PlayerPrefs. Account work is handed to
 * m_gameDataChilliConnect, which gets a back reference to this menu in Start. While that work
 * runs, ShowSavingLoadingState clears the ready flag so the play and quit buttons do nothing until
 * HideSavingLoadingState sets it again. Every frame, Update watches for a language change and for
 * a finished message-of-the-day download.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using CodeStage.AntiCheat;

/// <summary>
/// Menu controller; only one instance is expected, because Start writes itself into
/// m_gameDataChilliConnect.m_menu.
/// </summary>
public class Menu : MonoBehaviour{

public GameDataChilliConnect m_gameDataChilliConnect;
public GameData m_gameData;

public GameObject heroiclabs_panel;
public GameObject wait_screen;
public GameObject saving_text;
public GameObject loading_text;
public GameObject checking_text;

public GameObject register_panel;
public InputField registration_player_name;
public InputField registration_player_nickname;
public InputField registration_player_email;
public InputField registration_player_password;
/// <summary>
/// Flipped by TogglePolicy; Register refuses to proceed while it is false.
/// </summary>
public bool agree_policy = false;

public InputField guest_player_nickname;

public GameObject login_panel;
public InputField login_player_email;
public InputField login_player_password;

public GameObject guest_panel;

public GameObject player_information_panel;
public InputField player_information_name;
public InputField player_information_nickname;
public InputField player_information_email;

private bool panel_button_pressed = false;

public GameObject error_message_panel;
public Text error_message_text;

public GameObject device_connected;
public GameObject device_not_connected;
public Text corner_player_nickname;
public GameObject account_type_icon;
public Sprite[] account_type_icons;
public GameObject logout_button;
public Text saving_loading_state;

/// <summary>
/// Gate for PlaySurvival, PlayVersus, PlayBottles, PlayRagdolls and Quit; false while a saving,
/// loading or checking state is on screen.
/// </summary>
private bool ready = false;

public GameObject message_of_the_day_button;
public GameObject vk_button;
public GameObject twitter_button;
public GameObject message_of_the_day;
public Text message_of_the_day_text;

/// <summary>
/// Downloads started by LoadDataFromWebsite and polled each frame; they stay null until Start calls
/// it.
/// </summary>
private WWW english_message_of_the_day;
private WWW russian_message_of_the_day;
private WWW portuguese_message_of_the_day;
/// <summary>
/// Latches true once the button is shown, so the check stops running for the rest of this scene
/// instance.
/// </summary>
private bool new_message_of_the_day_available = false;
private WWW vip_list;
private WWW ban_list;
/// <summary>
/// Language the scene was built with; Update compares it to GameData.language_settings to see
/// whether a reload is needed.
/// </summary>
private string menu_language;

public GameObject main_menu;
public GameObject mode_select;
public GameObject settings;
public GameObject statistics;
public GameObject achievements;
public GameObject achievements_button;
public Text achievementsStatusText;
public GameObject leaderboards;
public GameObject leaderboards_button;
public Text leaderboards_Hi_Scores_Names;
public Text leaderboards_Hi_Scores_Scores;
public Text leaderboards_Hi_Scores_Player_Pos;
public Text leaderboards_Hi_Scores_Player_Name;
public Text leaderboards_Hi_Scores_Player_Score;
public Text leaderboards_Bottles_Names;
public Text leaderboards_Bottles_Scores;
public Text leaderboards_Bottles_Player_Pos;
public Text leaderboards_Bottles_Player_Name;
public Text leaderboards_Bottles_Player_Score;
public Text leaderboards_Top_Waves_Names;
public Text leaderboards_Top_Waves_Scores;
public Text leaderboards_Top_Waves_Player_Pos;
public Text leaderboards_Top_Waves_Player_Name;
public Text leaderboards_Top_Waves_Player_Score;
public GameObject credits;
public GameObject quit_button;

public Text language_settings_value;
public Text blood_settings_value;
public Text audio_settings_value;
public Text level;
public Text score;
public Text wave;
public Text deaths;
public Text shots;
public Text innocents;
public Text kills;
public Text lifetime_leaderboard;
public Text monthly_leaderboard;
public Text waves_leaderboard;
public Text achievements_list;
public GameObject achievements_1;
public GameObject achievements_back_button;
public GameObject versus_button;

private List<GameObject> achievement_texts = new List<GameObject>();

void Start(){
    // Captured before the language branch below clears GameData.language_switched, so the final
    // choice of panel still knows a switch happened.
    bool reopen_settings = GameData.language_switched;
	// GameData lives outside this scene; without it, scene 0 is requested, but the rest of Start
	// still runs this frame with the two references left unset.
	if(GameObject.Find("GameData")){
		m_gameDataChilliConnect = GameObject.Find("GameData").GetComponent<GameDataChilliConnect>();
        m_gameDataChilliConnect.m_menu = this;

        m_gameData = GameObject.Find("GameData").GetComponent<GameData>();
	} else {
		SceneManager.LoadScene(0, LoadSceneMode.Single);
	}

	// Indicator rule: the connected icon shows only when the device is online now but was offline
	// at start; the offline icon shows only when it is offline now and was offline at start. If it
	// started online, both stay hidden.
	if(GameData.device_connected == true && GameData.device_start_connected == false){
		device_connected.SetActive(true);
	} else {
		device_connected.SetActive(false);
	}
	if(GameData.device_connected == false && GameData.device_start_connected == false){
		device_not_connected.SetActive(true);
	} else {
		device_not_connected.SetActive(false);
	}

	// The sign-in result is not used here.
	Social.localUser.Authenticate ((bool success) => {
	});

    // Starts the downloads early so the message-of-the-day check in Update can find them finished
    // later.
    LoadDataFromWebsite();

    ready = true;
    menu_language = GameData.language_settings;

    // Reached after ChangeLanguage reloaded the scene: the settings screen is rebuilt with its
    // labels so the player lands back where they were.
    if(GameData.language_switched == true){
        main_menu.SetActive(false);
        settings.SetActive(true);

        // Cleared at once so a later plain reload of the menu opens on the main menu.
        GameData.language_switched = false;

        // Only the label is chosen here; an unknown setting shows Russian when the system language
        // is Russian and English otherwise, without changing the stored value.
        switch(GameData.language_settings){
            case "English":
                language_settings_value.text = "ENGLISH";
                break;
            case "Russian":
                language_settings_value.text = "РУССКИЙ";
                break;
            default:
                if(Application.systemLanguage == SystemLanguage.Russian){
                    language_settings_value.text = "РУССКИЙ";
                } else {
                    language_settings_value.text = "ENGLISH";
                }
                break;
        }

        switch(GameData.blood_settings){
            case "Enabled":
                blood_settings_value.text = "ENABLED";
                break;
            case "Disabled":
                blood_settings_value.text = "DISABLED";
                break;
            default:
                blood_settings_value.text = "ENABLED";
                break;
        }

        switch(GameData.audio_settings){
            case "Enabled":
                audio_settings_value.text = "ENABLED";
                break;
            case "NoSounds":
                audio_settings_value.text = "MUTE SOUNDS";
                break;
            case "NoMusic":
                audio_settings_value.text = "MUTE MUSIC";
                break;
            case "Disabled":
                audio_settings_value.text = "DISABLED";
                break;
            default:
                audio_settings_value.text = "ENABLED";
                break;
        }

        // Translate runs after the labels are set so they are passed through the translator in the
        // new language.
        Translator.Translate();
    }

    // Reset on every menu visit; PlayBottles sets it to "True" just before loading the bottles
    // scene.
    PlayerPrefs.SetString("LoadedBottlesSceneFromMenu", "False");

    // No stored user name means no account yet, so the registration panel opens instead of the
    // main menu.
    if(PlayerPrefs.GetString("UserName") == null || PlayerPrefs.GetString("UserName") == string.Empty){
        main_menu.SetActive(false);
        heroiclabs_panel.SetActive(true);
        ShowRegistrationPanel();
    } else {
        main_menu.SetActive(true);
        heroiclabs_panel.SetActive(false);
        corner_player_nickname.text = PlayerPrefs.GetString("UserName");
    }

    // With an empty corner label the guest panel is opened, and ShowGuestPanel hides the
    // registration panel opened just above.
    if(corner_player_nickname.text == string.Empty){
        ShowGuestPanel();
    }

    // Decided last, after the branches above have set the main menu: a language switch reopens on
    // settings, any other visit on the main menu.
    if(reopen_settings){
        main_menu.SetActive(false);
    } else {
        settings.SetActive(false);
    }
}

void Update(){
    // Any code path that changes GameData.language_settings without also updating menu_language
    // triggers a reload of build index 1; menu_language is updated first so the reload is
    // requested only once.
    if(menu_language != GameData.language_settings){
        print("Menu language: " + menu_language + " Storage language: " + GameData.language_settings + " <color=red>Scene will be restarted.</color>");
        menu_language = GameData.language_settings;

        GameObject.Find("LoadingScreen").SendMessage("LoadLevel", 1);
    }

    // Polled every frame until a message is found; see CheckForNewMessageOfTheDay.
    CheckForNewMessageOfTheDay();

    if(Input.GetKeyDown(KeyCode.Escape)) {
      // The escape key goes through Quit, so it is ignored while ready is false.
      Quit();
    }
}

/// <summary>
/// Opens the account screen and chooses a panel: user name and email stored gives the information
/// panel; a user name without email gives the login panel with both nickname fields prefilled; no
/// user name gives a plain login panel.
/// </summary>
public void OpenPlayerScreen(){
    main_menu.SetActive(false);
    heroiclabs_panel.SetActive(true);
    corner_player_nickname.gameObject.SetActive(false);

    if(PlayerPrefs.GetString("UserName") != null && PlayerPrefs.GetString("UserName") != string.Empty){
        if(PlayerPrefs.GetString("Email") != null && PlayerPrefs.GetString("Email") != string.Empty){
            ShowPlayerInformationPanel();
        } else {
            ShowLoginPanel();
            // Must follow ShowLoginPanel, which empties these two fields.
            registration_player_nickname.text = PlayerPrefs.GetString("UserName");
            guest_player_nickname.text = PlayerPrefs.GetString("UserName");
        }
    } else {
        ShowLoginPanel();
    }
}

/// <summary>
/// Returns to the main menu, refreshing the corner nickname and connection indicators; with no
/// nickname stored it reopens the guest panel, so the player can't stay in the menu without a name.
/// </summary>
public void ClosePlayerScreen(){
    main_menu.SetActive(true);
    heroiclabs_panel.SetActive(false);
    corner_player_nickname.text = PlayerPrefs.GetString("UserName");
    corner_player_nickname.gameObject.SetActive(true);

    if(GameData.device_connected == true && GameData.device_start_connected == false){
        device_connected.SetActive(true);
    } else {
        device_connected.SetActive(false);
    }
    if(GameData.device_connected == false && GameData.device_start_connected == false){
        device_not_connected.SetActive(true);
    } else {
        device_not_connected.SetActive(false);
    }

    if(corner_player_nickname.text == string.Empty){
        ShowGuestPanel();
    }
}

/// <summary>
/// Each panel method shows its own panel and hides the other three only when it is not already
/// active, then resets its fields every time.
/// </summary>
public void ShowRegistrationPanel(){
    PlayButtonSound();
    if(register_panel.activeSelf == false){
        register_panel.SetActive(true);
        login_panel.SetActive(false);
        guest_panel.SetActive(false);
        player_information_panel.SetActive(false);
    }

    registration_player_name.text = string.Empty;
    // The stored user name, possibly from a guest session, is offered as the nickname to register
    // with.
    registration_player_nickname.text = PlayerPrefs.GetString("UserName");
    registration_player_email.text = string.Empty;
    registration_player_password.text = string.Empty;
}

/// <summary>
/// Checks run in order: policy agreed, online at start, field lengths (name and nickname at least 3
/// characters, password at least 6), then the account call. For example, a 2-letter name with the
/// policy agreed and the device online shows the formatting error.
/// </summary>
public void Register (){
    if(agree_policy){
        print("Trying to register with name: " + registration_player_name.text);
        if(GameData.device_start_connected == true){
            if(registration_player_name.text.Length > 2 && registration_player_nickname.text.Length > 2 && registration_player_password.text.Length > 5){
                // A new account is created only when neither stored key exists; if either key is
                // present the details are sent to the existing account.
                if(!PlayerPrefs.HasKey("CCId") && !PlayerPrefs.HasKey("CCSecret")){
                    m_gameDataChilliConnect.CreateNewAccount();
                } else {
                    m_gameDataChilliConnect.SetPlayerDetails(registration_player_name.text, registration_player_nickname.text, registration_player_email.text, registration_player_password.text);
                }
            } else {
                // This text is only shown here; the lengths actually checked are the ones in the
                // condition above.
                ShowErrorMessage("One or more of the provided fields were not correctly formatted. \n \n Name & NickName: 3-50 alpha, numeric, underscore or dash characters. \n Email: Unique email address. \n Password: 6 - 50 characters.");
            }
        } else {
            ShowErrorMessage("Your device is not connected to the internet. You can create a guest account and register with that account when connection is restored.");
        }
    } else {
        ShowErrorMessage("Please read and agree to the privacy policy before registering");
    }
}

public void TogglePolicy(){
    agree_policy = !agree_policy;
}

public void ShowPolicy(){
    Application.OpenURL("http://www.game-site.example/privacypolicy.htm");
}

public void ShowLoginPanel(){
    PlayButtonSound();
    if(login_panel.activeSelf == false){
        register_panel.SetActive(false);
        login_panel.SetActive(true);
        guest_panel.SetActive(false);
        player_information_panel.SetActive(false);
    }

    // Login fields are always emptied, so no earlier input is kept when the panel is reopened.
    login_player_email.text = string.Empty;
    login_player_password.text = string.Empty;

    // Clearing these means OpenPlayerScreen must write any prefill after calling this method.
    registration_player_nickname.text = string.Empty;
    guest_player_nickname.text = string.Empty;
}

public void LogIn(){
    print("Trying to log in with email: " + login_player_email.text);
    // Only the connection state at start is checked, not the current one.
    if(GameData.device_start_connected == true){
        m_gameDataChilliConnect.LogInUsingUserName(login_player_email.text, login_player_password.text);
    } else {
        ShowErrorMessage("Your device is not connected to the internet. You can create a guest account for now or try logging in when connection is restored.");
    }
}

public void ShowGuestPanel(){
    PlayButtonSound();
    if(guest_panel.activeSelf == false){
        register_panel.SetActive(false);
        login_panel.SetActive(false);
        guest_panel.SetActive(true);
        player_information_panel.SetActive(false);
    }

    guest_player_nickname.text = PlayerPrefs.GetString("UserName");
    registration_player_name.text = string.Empty;
}

/// <summary>
/// Starts a guest session. The nickname must be at least 3 characters and is saved as UserName
/// before any account call, so an offline guest still has a name. Offline, GameData is enabled and
/// the menu opens directly.
/// </summary>
public void Okay(){
    print("Trying to start as guest with nickname: " + guest_player_nickname.text);
    if(guest_player_nickname.text.Length > 2){
        PlayerPrefs.SetString("UserName", guest_player_nickname.text);
        if(GameData.device_start_connected == true){
            // Same rule as in Register: a new account is created only when neither stored key
            // exists.
            if(!PlayerPrefs.HasKey("CCId") && !PlayerPrefs.HasKey("CCSecret")){
                m_gameDataChilliConnect.CreateNewAccount();
            } else {
                m_gameDataChilliConnect.SetGuestDetails(guest_player_nickname.text);
            }
        } else {
            // Offline there is no account step, so GameData is enabled here.
            m_gameData.enabled = true;
            ClosePlayerScreen();
        }
    } else {
        ShowErrorMessage("The provided field was not correctly formatted. \n \n NickName: 3-50 alpha, numeric, underscore or dash characters.");
    }
}

public void ShowPlayerInformationPanel(){
    PlayButtonSound();
    if(player_information_panel.activeSelf == false){
        register_panel.SetActive(false);
        login_panel.SetActive(false);
        guest_panel.SetActive(false);
        player_information_panel.SetActive(true);
        // Filled only when the panel is newly opened; if it is already active the fields keep
        // their current text.
        player_information_name.text = PlayerPrefs.GetString("DisplayName");
        player_information_nickname.text = PlayerPrefs.GetString("UserName");
        player_information_email.text = PlayerPrefs.GetString("Email");
    }
}

/// <summary>
/// Clears the corner nickname and resets GameData to defaults, then shows the login panel; the
/// empty corner label later makes CloseErrorMessage and ClosePlayerScreen send the player to the
/// guest panel.
/// </summary>
public void LogOut(){
    print("Logging out");
    corner_player_nickname.text = string.Empty;
    GameData.ClearDataAndLoadDefaultValues();
    ShowLoginPanel();
}

/// <summary>
/// With no nickname the account screen stays open on the guest panel, so closing an error never
/// leads into the main menu without a name.
/// </summary>
public void CloseErrorMessage(){
    PlayButtonSound();
    if(corner_player_nickname.text == string.Empty){
        main_menu.SetActive(false);
        heroiclabs_panel.SetActive(true);
        ShowGuestPanel();
    }
    error_message_text.text = string.Empty;
    error_message_panel.SetActive(false);
}

/// <summary>
/// Translate runs after the text is set so the new message goes through the translator.
/// </summary>
public void ShowErrorMessage(string error_text){
    PlayButtonSound();
    error_message_text.text = error_text;
    Translator.Translate();
    error_message_panel.SetActive(true);
}

/// <summary>
/// Only "CHECKING", "SAVING" and "LOADING" turn on a matching text object; any other string is
/// still shown in saving_loading_state. Each call must be followed by HideSavingLoadingState, or
/// ready stays false and the play and quit buttons do nothing.
/// </summary>
public void ShowSavingLoadingState(string state){
    logout_button.SetActive(false);
    saving_loading_state.gameObject.SetActive(true);
    saving_loading_state.text = state;
    if(state == "CHECKING"){
        checking_text.SetActive(true);
    }
    if(state == "SAVING"){
        saving_text.SetActive(true);
    }
    if(state == "LOADING"){
        loading_text.SetActive(true);
    }
    wait_screen.SetActive(true);
    Translator.Translate();
    // Blocks starting a mode or quitting while the state is on screen.
    ready = false;
}

/// <summary>
/// Undoes ShowSavingLoadingState: turns off all three state texts whichever one was shown, restores
/// the logout button and sets ready again.
/// </summary>
public void HideSavingLoadingState(){
    saving_loading_state.gameObject.SetActive(false);
    logout_button.SetActive(true);
    wait_screen.SetActive(false);
    checking_text.SetActive(false);
    saving_text.SetActive(false);
    loading_text.SetActive(false);
    ready = true;
}

/// <summary>
/// Creates the five requests; only the message-of-the-day downloads are read in this class.
/// </summary>
public void LoadDataFromWebsite(){
    english_message_of_the_day = new WWW("http://www.game-site.example/motd_eng.txt");
    russian_message_of_the_day = new WWW("http://www.game-site.example/motd_rus.txt");
    portuguese_message_of_the_day = new WWW("http://www.game-site.example/motd_por.txt");
    vip_list = new WWW("http://www.game-site.example/vipsid.txt");
    ban_list = new WWW("http://www.game-site.example/blacklist.txt");
}

/// <summary>
/// The message for the menu language: Russian and Portuguese have their own, every other language reads English.
/// </summary>
private WWW MessageOfTheDayForLanguage(){
    if(menu_language == "Russian"){
        return russian_message_of_the_day;
    } else if(menu_language == "Portuguese"){
        return portuguese_message_of_the_day;
    }
    return english_message_of_the_day;
}

private void CheckForNewMessageOfTheDay(){
    WWW message = MessageOfTheDayForLanguage();
    // All conditions must hold: not already shown, request present and finished, no error,
    // non-empty text, and text different from the last one the player closed. For example, if the
    // Russian text equals GameData.previous_message_of_the_day, the button stays hidden.
    if(!new_message_of_the_day_available && message != null && message.isDone && message.error == null && message.text != string.Empty && message.text != GameData.previous_message_of_the_day){
        new_message_of_the_day_available = true;
        message_of_the_day_button.SetActive(true);
    }
}

public void ShowMessageOfTheDay(){
    PlayButtonSound();
    // Shows whatever the language's request holds right now; the button only appears once it has
    // finished without error.
    message_of_the_day_text.text = MessageOfTheDayForLanguage().text;
    message_of_the_day.SetActive(true);
}

public void CloseMessageOfTheDay(){
    PlayButtonSound();

    // Remembering the closed text keeps the same message from showing the button again; a changed
    // message on the server shows it once more.
    GameData.previous_message_of_the_day = message_of_the_day_text.text;
    PlayerPrefs.SetString("MessageOfTheDayShown", "True");
    GameData.message_of_the_day_shown = "True";

    message_of_the_day.SetActive(false);
}

public void Show_Mode_Select(){
    PlayButtonSound();
    main_menu.SetActive(false);
    mode_select.SetActive(true);
}

/// <summary>
/// Returning to the main menu reapplies the indicator rule from Start, as every Back method that
/// opens the main menu does.
/// </summary>
public void Back_From_Mode_Select(){
    PlayButtonSound();
    main_menu.SetActive(true);
    mode_select.SetActive(false);
    if(GameData.device_connected == true && GameData.device_start_connected == false){
        device_connected.SetActive(true);
    } else {
        device_connected.SetActive(false);
    }
    if(GameData.device_connected == false && GameData.device_start_connected == false){
        device_not_connected.SetActive(true);
    } else {
        device_not_connected.SetActive(false);
    }
}

/// <summary>
/// Build indices used by the mode buttons: 2 here, 3 versus, 4 bottles, 5 ragdolls; index 1 is what
/// Update and ChangeLanguage load to restart.
/// </summary>
public void PlaySurvival(){
    if(ready == true){
        PlayButtonSound();
        GameObject.Find("LoadingScreen").SendMessage("LoadLevel", 2);
    }
}

public void PlayVersus(){
    if(ready == true){
        PlayButtonSound();
        // Both versus scores are zeroed before the scene loads so each match from the menu starts
        // at 0 to 0.
        GameData.player1_versus_score = 0;
        GameData.player2_versus_score = 0;
        GameObject.Find("LoadingScreen").SendMessage("LoadLevel", 3);
    }
}

public void PlayBottles(){
    if(ready == true){
        PlayButtonSound();
        PlayerPrefs.SetString("LoadedBottlesSceneFromMenu", "True");
        GameObject.Find("LoadingScreen").SendMessage("LoadLevel", 4);
    }
}

public void Show_Settings(){
	PlayButtonSound();
	main_menu.SetActive(false);
	settings.SetActive(true);

    // Same label mapping as in Start; the values are only shown, not saved.
    switch(GameData.language_settings){
        case "English":
            language_settings_value.text = "ENGLISH";
            break;
        case "Russian":
            language_settings_value.text = "РУССКИЙ";
            break;
        default:
            if(Application.systemLanguage == SystemLanguage.Russian){
                language_settings_value.text = "РУССКИЙ";
            } else {
                language_settings_value.text = "ENGLISH";
            }
            break;
    }

    switch(GameData.blood_settings){
        case "Enabled":
            blood_settings_value.text = "ENABLED";
            break;
        case "Disabled":
            blood_settings_value.text = "DISABLED";
            break;
        default:
            blood_settings_value.text = "ENABLED";
            break;
    }

    switch(GameData.audio_settings){
        case "Enabled":
            audio_settings_value.text = "ENABLED";
            break;
        case "NoSounds":
            audio_settings_value.text = "MUTE SOUNDS";
            break;
        case "NoMusic":
            audio_settings_value.text = "MUTE MUSIC";
            break;
        case "Disabled":
            audio_settings_value.text = "DISABLED";
            break;
        default:
            audio_settings_value.text = "ENABLED";
            break;
    }

    Translator.Translate();
}

/// <summary>
/// Toggles English and Russian; any other stored value becomes Russian on a Russian system and
/// English otherwise. It marks language_switched, saves, and reloads the scene, whose Start then
/// reopens settings.
/// </summary>
public void ChangeLanguage(){
    PlayButtonSound();
    
    GameData.language_switched = true;

    switch(GameData.language_settings){
        case "English":
            GameData.language_settings = "Russian";
            // menu_language is set together with the setting so Update does not also request a
            // reload.
            menu_language = "Russian";
            language_settings_value.text = "РУССКИЙ";
            break;
        case "Russian":
            GameData.language_settings = "English";
            menu_language = "English";
            language_settings_value.text = "ENGLISH";
            break;
        default:
            if(Application.systemLanguage == SystemLanguage.Russian){
                GameData.language_settings = "Russian";
                menu_language = "Russian";
                language_settings_value.text = "РУССКИЙ";
            } else {
                GameData.language_settings = "English";
                menu_language = "English";
                language_settings_value.text = "ENGLISH";
            }
            break;
    }
    // Saved before the reload so the new language survives it.
    GameData.SaveDeviceData();
    GameObject.Find("LoadingScreen").SendMessage("LoadLevel", 1);
    
}

/// <summary>
/// Cycles Enabled and Disabled; any unknown value becomes Enabled. It is saved only when leaving
/// settings through Back_From_Settings.
/// </summary>
public void ChangeBlood(){
    PlayButtonSound();
    switch(GameData.blood_settings){
        case "Enabled":
            GameData.blood_settings = "Disabled";
            blood_settings_value.text = "DISABLED";
            break;
        case "Disabled":
            GameData.blood_settings = "Enabled";
            blood_settings_value.text = "ENABLED";
            break;
        default:
            GameData.blood_settings = "Enabled";
            blood_settings_value.text = "ENABLED";
            break;
    }
    Translator.Translate();
}

/// <summary>
/// Cycles Enabled, NoSounds, NoMusic, Disabled, then Enabled again; unknown values become Enabled.
/// The click sound is played only before the switch to NoMusic or Enabled, not before NoSounds or
/// Disabled.
/// </summary>
public void ChangeMuted(){
    switch(GameData.audio_settings){
        case "Enabled":
            GameData.audio_settings = "NoSounds";
            audio_settings_value.text = "MUTE SOUNDS";
            break;
        case "NoSounds":
            PlayButtonSound();
            GameData.audio_settings = "NoMusic";
            audio_settings_value.text = "MUTE MUSIC";
            break;
        case "NoMusic":
            GameData.audio_settings = "Disabled";
            audio_settings_value.text = "DISABLED";
            break;
        case "Disabled":
            PlayButtonSound();
            GameData.audio_settings = "Enabled";
            audio_settings_value.text = "ENABLED";
            break;
        default:
            PlayButtonSound();
            GameData.audio_settings = "Enabled";
            audio_settings_value.text = "ENABLED";
            break;
    }
    print(GameData.audio_settings);
    Translator.Translate();
}

public void Back_From_Settings(){
    // Settings changed by ChangeBlood and ChangeMuted are written here, before returning to the
    // main menu.
    GameData.SaveDeviceData();
	PlayButtonSound();
	settings.SetActive(false);
	main_menu.SetActive(true);
	if(GameData.device_connected == true && GameData.device_start_connected == false){
        device_connected.SetActive(true);
    } else {
        device_connected.SetActive(false);
    }
    if(GameData.device_connected == false && GameData.device_start_connected == false){
        device_not_connected.SetActive(true);
    } else {
        device_not_connected.SetActive(false);
    }
}

/// <summary>
/// Fills the labels from the static GameData values each time the screen opens, so they show the
/// current numbers.
/// </summary>
public void Show_Statistics(){
	PlayButtonSound();
	main_menu.SetActive(false);
	statistics.SetActive(true);

	level.text = GameData.level.ToString();
	score.text = GameData.high_score.ToString();
	wave.text = GameData.high_wave.ToString();
	shots.text = GameData.shots_made.ToString();
	innocents.text = GameData.innocents_died.ToString();
	deaths.text = GameData.deaths.ToString();
	kills.text = GameData.kills.ToString();
}

public void Back_From_Statistics(){
	PlayButtonSound();
	statistics.SetActive(false);
	main_menu.SetActive(true);
	if(GameData.device_connected == true && GameData.device_start_connected == false){
        device_connected.SetActive(true);
    } else {
        device_connected.SetActive(false);
    }
    if(GameData.device_connected == false && GameData.device_start_connected == false){
        device_not_connected.SetActive(true);
    } else {
        device_not_connected.SetActive(false);
    }
}

/// <summary>
/// Opened from the statistics screen. It asks for the player's own entries and the first page of
/// the three boards; the text fields are not filled here. It is refused when the device was offline
/// at start.
/// </summary>
public void Show_Leaderboards(){
    if(GameData.device_start_connected == true){
        corner_player_nickname.gameObject.SetActive(false);
    	m_gameDataChilliConnect.LoadPlayerLeaderboardsHighScore();
        m_gameDataChilliConnect.LoadPlayerLeaderboardsMaxWave();
        m_gameDataChilliConnect.LoadPlayerLeaderboardsBottles();
        m_gameDataChilliConnect.LoadLeaderboardsHighScore(1);
        m_gameDataChilliConnect.LoadLeaderboardsMaxWave(1);
        m_gameDataChilliConnect.LoadLeaderboardsBottles(1);
      	leaderboards.SetActive(true);
      	statistics.SetActive(false);
    } else {
        ShowErrorMessage("Leaderboards are unavailable at this time.");
    }
}

/// <summary>
/// Returns to statistics, not the main menu, and shows the corner nickname again.
/// </summary>
public void Back_From_Leaderboards(){
    corner_player_nickname.gameObject.SetActive(true);
    PlayButtonSound();
    leaderboards.SetActive(false);
    statistics.SetActive(true);
}

public void Show_Achievements(){
    PlayButtonSound();

    achievementsStatusText.text = string.Empty;

    // Fixed count of 41: GameData.achievements_progress must have at least 41 entries. Each one
    // adds one line: blank when progress is above 0, "Locked" otherwise, so the lines line up with
    // the list by index.
    for(int i = 0; i < 41; i++){
        if(GameData.achievements_progress[i] > 0){
            achievementsStatusText.text += "\n";
        } else {
            achievementsStatusText.text += "Locked\n";
        }
    }

    corner_player_nickname.gameObject.SetActive(false);
    statistics.SetActive(false);
    achievements.SetActive(true);
}

public void Back_From_Achievements(){
    PlayButtonSound();
    corner_player_nickname.gameObject.SetActive(true);
    statistics.SetActive(true);
    achievements.SetActive(false);
}

public void Show_Credits(){
	PlayButtonSound();
    credits.SetActive(true);
    main_menu.SetActive(false);
}

public void Back_From_Credits(){
    PlayButtonSound();
    credits.SetActive(false);
    main_menu.SetActive(true);
    if(GameData.device_connected == true && GameData.device_start_connected == false){
        device_connected.SetActive(true);
    } else {
        device_connected.SetActive(false);
    }
    if(GameData.device_connected == false && GameData.device_start_connected == false){
        device_not_connected.SetActive(true);
    } else {
        device_not_connected.SetActive(false);
    }
}

/// <summary>
/// Does nothing while ready is false, which covers both the button and the escape key.
/// </summary>
public void Quit(){
    if(ready == true){
        PlayButtonSound();
        Application.Quit();
    }
}

public void OpenSequel(){
    PlayButtonSound();
    Application.OpenURL("https://play.google.com/store/apps/details?id=com.examplestudio.sequel");
}

public void OpenDEULTwitter(){
    PlayButtonSound();
    Application.OpenURL("https://twitter.com/example_game");
}

public void OpenGreenlightGamesTwitter(){
    PlayButtonSound();
    Application.OpenURL("https://twitter.com/example_studio");
}

/// <summary>
/// Looks up the "Click" object on every call; each button method depends on it being in the scene.
/// </summary>
public void PlayButtonSound(){
	GameObject.Find("Click").GetComponent<AudioSource>().Play();
}

public void PlayRagdolls(){
    if(ready == true){
        PlayButtonSound();
        GameObject.Find("LoadingScreen").SendMessage("LoadLevel", 5);
    }
}

/// <summary>
/// Writes the reset values to PlayerPrefs, then reads them back into the GameData fields so the
/// values in memory match, and saves at once so the reset survives a crash or forced exit.
/// </summary>
public void ResetTutorials(){
    PlayButtonSound();
    PlayerPrefs.SetString("TutorialShown", "False");
    PlayerPrefs.SetInt("ragdoll_explanation", 0);
    PlayerPrefs.SetInt("versus_explanation", 0);
    GameData.m_TutorialShown = PlayerPrefs.GetString("TutorialShown", "False");
    GameData.m_ragdoll_explanation = PlayerPrefs.GetInt("ragdoll_explanation", 0);
    GameData.m_versus_explanation = PlayerPrefs.GetInt("versus_explanation", 0);
    PlayerPrefs.Save();
}

}
