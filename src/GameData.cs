/*
 * Holds the game's settings, progress, inventory and purchases in static fields that other scripts
 * such as Enemy and Player read and write directly. Awake keeps the object alive across scenes and
 * loads every field from PlayerPrefs. SaveDeviceData writes them back on quit and after each
 * processed purchase, and can sync to the cloud. It is also the in-app purchase listener: BuyIAP
 * methods start a purchase, and ProcessPurchase credits lives or fame tokens and saves. Pause and
 * UnPause pair the pause flag with Time.timeScale.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Purchasing;

public class GameData : MonoBehaviour, IStoreListener {
	public static bool device_connected;
	public static bool device_start_connected;
	public static string language_settings;
	public static string blood_settings;
	public static string audio_settings;
	public static bool language_switched;
	public static bool pause;
	/// <summary>
	/// Raised by UnlockAchievement and cleared by this object's next Update, so it is a short-lived
	/// signal that other scripts have to read soon after an unlock.
	/// </summary>
	public static bool achievement_unlocked;
	/// <summary>
	/// Progress for 49 achievements, index 0 to 48, each kept under the key AchievementProgress_
	/// plus its index; 0 means not unlocked.
	/// </summary>
	public static int[] achievements_progress = new int[49];
	public static string previous_message_of_the_day;
	public static string message_of_the_day_shown;
	/// <summary>
	/// Read from PlayerPrefs on every access rather than cached, and empty when no UserName key
	/// exists; LoadDeviceData and SaveDeviceData do not touch it.
	/// </summary>
	public static string nickname { get { return PlayerPrefs.GetString ("UserName"); } }
	public static int level;
	public static float experience;
	public static float difficulty;
	public static int score;
	public static int high_score;
	public static int wave;
	public static int high_wave;
	public static int lives;
	public static int fame_tokens;
	public static int fame_earned;
	public static int deaths;
	public static int kills;
	public static int shots_made;
	public static int innocents_died;
	public static int max_bottles;
	public static int Sessions;
	public static int bullet_speed_augment;
	public static int luck_augment;
	public static string equipped_ammo;
	public static int razor_ammo;
	public static int absorbing_ammo;
	public static int instant_ammo;
	public static int antigravity_ammo;
	public static string equipped_trail;
	public static string bought_elf_ears;
	public static string bought_cat_ears;
	public static string bought_alien_antennas;
	public static string bought_santa_hat;
	public static string bought_diadem;
	public static string bought_horse_mask;
	public static string bought_witch_hat;
	public static string bought_gold_ft_necklace;
	public static string bought_totem_mask;
	public static string bought_diving_mask;
	public static string bought_devil_horns;
	public static string bought_terminator_mask;
	public static string bought_medusa_hat;
	public static string bought_rainbow_trail;
	public static string bought_love_trail;
	public static string bought_shadow_trail;
	public static string m_TutorialShown;
	public static int m_ragdoll_explanation;
	public static int m_versus_explanation;
	public static int player1_versus_score;
	public static int player2_versus_score;
	/// <summary>
	/// Set in Awake; SaveDeviceData calls it for cloud sync, so a connected save needs this object
	/// to have woken first.
	/// </summary>
	public static GameDataChilliConnect m_gameDataChilliConnect;

	void Awake (){
		DontDestroyOnLoad (gameObject);
		m_gameDataChilliConnect = GetComponent<GameDataChilliConnect> ();
		LoadDeviceData ();
		// Scene 0 serves only to create this object: once it has woken there, scene 1 replaces it
		// at once, while in any other scene it stays put.
		if (SceneManager.GetActiveScene ().buildIndex == 0) {
			SceneManager.LoadScene (1, LoadSceneMode.Single);
		}
	}

	void OnApplicationQuit (){
		SaveDeviceData ();
	}

	void Update (){
		achievement_unlocked = false;
	}

	/// <summary>
	/// Missing keys give the defaults passed here, or 0 and the empty string where none is given.
	/// On a fresh install that means difficulty 1, 5 lives, level 1, speed and luck 1, and the
	/// language of the device.
	/// </summary>
	public static void LoadDeviceData (){
		previous_message_of_the_day = PlayerPrefs.GetString ("PreviousMessageOfTheDay");
		message_of_the_day_shown = PlayerPrefs.GetString ("MessageOfTheDayShown", "False");
		language_settings = PlayerPrefs.GetString ("Language", DeviceLanguage ());
		blood_settings = PlayerPrefs.GetString ("Blood", "Enabled");
		audio_settings = PlayerPrefs.GetString ("Audio", "Enabled");
		difficulty = PlayerPrefs.GetFloat ("Difficulty", 1);
		score = PlayerPrefs.GetInt ("Score");
		high_score = PlayerPrefs.GetInt ("HighScore");
		wave = PlayerPrefs.GetInt ("Wave");
		high_wave = PlayerPrefs.GetInt ("MaxWave");
		kills = PlayerPrefs.GetInt ("Kills");
		deaths = PlayerPrefs.GetInt ("Deaths");
		innocents_died = PlayerPrefs.GetInt ("Innocents");
		shots_made = PlayerPrefs.GetInt ("Shots");
		lives = PlayerPrefs.GetInt ("Lives", 5);
		fame_tokens = PlayerPrefs.GetInt ("Fame");
		level = PlayerPrefs.GetInt ("LVL", 1);
		experience = PlayerPrefs.GetFloat ("EXP", 0);
		bullet_speed_augment = PlayerPrefs.GetInt ("Speed", 1);
		luck_augment = PlayerPrefs.GetInt ("Luck", 1);
		equipped_ammo = PlayerPrefs.GetString ("CurrentAmmo", "DefaultAmmo");
		// Several keys differ from their field names, such as ExplosiveAmmo for razor_ammo.
		// SaveDeviceData writes each field under the same key, and changing one side only would
		// lose that value on the next start.
		razor_ammo = PlayerPrefs.GetInt ("ExplosiveAmmo");
		antigravity_ammo = PlayerPrefs.GetInt ("AntigravAmmo");
		absorbing_ammo = PlayerPrefs.GetInt ("AbsorbingAmmo");
		instant_ammo = PlayerPrefs.GetInt ("InstantAmmo");
		equipped_trail = PlayerPrefs.GetString ("CurrentTrail", "Default");
		// Purchases are strings defaulting to False, not bools, so any check has to compare text.
		bought_elf_ears = PlayerPrefs.GetString ("BoughtElfEars", "False");
		bought_cat_ears = PlayerPrefs.GetString ("BoughtEars", "False");
		bought_alien_antennas = PlayerPrefs.GetString ("BoughtPruzin", "False");
		bought_santa_hat = PlayerPrefs.GetString ("BoughtSantaHat", "False");
		bought_diadem = PlayerPrefs.GetString ("BoughtDiadema", "False");
		bought_horse_mask = PlayerPrefs.GetString ("BoughtHorseMask", "False");
		bought_witch_hat = PlayerPrefs.GetString ("BoughtWitchHat", "False");
		bought_gold_ft_necklace = PlayerPrefs.GetString ("BoughtGoldFp", "False");
		bought_totem_mask = PlayerPrefs.GetString ("BoughtTotemMask", "False");
		bought_diving_mask = PlayerPrefs.GetString ("BoughtAqua", "False");
		bought_devil_horns = PlayerPrefs.GetString ("BoughtHorns", "False");
		bought_terminator_mask = PlayerPrefs.GetString ("BoughtRobot", "False");
		bought_medusa_hat = PlayerPrefs.GetString ("BoughtSnakes", "False");
		bought_rainbow_trail = PlayerPrefs.GetString ("BoughtRainbowBullet", "False");
		bought_love_trail = PlayerPrefs.GetString ("BoughtHeartBullet", "False");
		bought_shadow_trail = PlayerPrefs.GetString ("BoughtShadowBullet", "False");
		m_TutorialShown = PlayerPrefs.GetString ("TutorialShown", "False");
		m_ragdoll_explanation = PlayerPrefs.GetInt ("ragdoll_explanation");
		m_versus_explanation = PlayerPrefs.GetInt ("versus_explanation");
		for (int i = 0; i < achievements_progress.Length; i++) {
			achievements_progress [i] = PlayerPrefs.GetInt ("AchievementProgress_" + i);
		}
	}

	/// <summary>
	/// Writes every field back under the key it was loaded from, bumps the DataID counter, flushes
	/// to disk, then uploads through m_gameDataChilliConnect when allowed.
	/// </summary>
	public static void SaveDeviceData (){
		PlayerPrefs.SetString ("PreviousMessageOfTheDay", previous_message_of_the_day);
		PlayerPrefs.SetString ("MessageOfTheDayShown", message_of_the_day_shown);
		PlayerPrefs.SetString ("Language", language_settings);
		PlayerPrefs.SetString ("Blood", blood_settings);
		PlayerPrefs.SetString ("Audio", audio_settings);
		PlayerPrefs.SetFloat ("Difficulty", difficulty);
		PlayerPrefs.SetInt ("Score", score);
		PlayerPrefs.SetInt ("HighScore", high_score);
		PlayerPrefs.SetInt ("Wave", wave);
		PlayerPrefs.SetInt ("MaxWave", high_wave);
		PlayerPrefs.SetInt ("Kills", kills);
		PlayerPrefs.SetInt ("Deaths", deaths);
		PlayerPrefs.SetInt ("Innocents", innocents_died);
		PlayerPrefs.SetInt ("Shots", shots_made);
		PlayerPrefs.SetInt ("Lives", lives);
		PlayerPrefs.SetInt ("Fame", fame_tokens);
		PlayerPrefs.SetInt ("LVL", level);
		PlayerPrefs.SetFloat ("EXP", experience);
		PlayerPrefs.SetInt ("Speed", bullet_speed_augment);
		PlayerPrefs.SetInt ("Luck", luck_augment);
		PlayerPrefs.SetString ("CurrentAmmo", equipped_ammo);
		PlayerPrefs.SetInt ("ExplosiveAmmo", razor_ammo);
		PlayerPrefs.SetInt ("AntigravAmmo", antigravity_ammo);
		PlayerPrefs.SetInt ("AbsorbingAmmo", absorbing_ammo);
		PlayerPrefs.SetInt ("InstantAmmo", instant_ammo);
		PlayerPrefs.SetString ("CurrentTrail", equipped_trail);
		PlayerPrefs.SetString ("BoughtElfEars", bought_elf_ears);
		PlayerPrefs.SetString ("BoughtEars", bought_cat_ears);
		PlayerPrefs.SetString ("BoughtPruzin", bought_alien_antennas);
		PlayerPrefs.SetString ("BoughtSantaHat", bought_santa_hat);
		PlayerPrefs.SetString ("BoughtDiadema", bought_diadem);
		PlayerPrefs.SetString ("BoughtHorseMask", bought_horse_mask);
		PlayerPrefs.SetString ("BoughtWitchHat", bought_witch_hat);
		PlayerPrefs.SetString ("BoughtGoldFp", bought_gold_ft_necklace);
		PlayerPrefs.SetString ("BoughtTotemMask", bought_totem_mask);
		PlayerPrefs.SetString ("BoughtAqua", bought_diving_mask);
		PlayerPrefs.SetString ("BoughtHorns", bought_devil_horns);
		PlayerPrefs.SetString ("BoughtRobot", bought_terminator_mask);
		PlayerPrefs.SetString ("BoughtSnakes", bought_medusa_hat);
		PlayerPrefs.SetString ("BoughtRainbowBullet", bought_rainbow_trail);
		PlayerPrefs.SetString ("BoughtHeartBullet", bought_love_trail);
		PlayerPrefs.SetString ("BoughtShadowBullet", bought_shadow_trail);
		PlayerPrefs.SetString ("TutorialShown", m_TutorialShown);
		PlayerPrefs.SetInt ("ragdoll_explanation", m_ragdoll_explanation);
		PlayerPrefs.SetInt ("versus_explanation", m_versus_explanation);
		for (int i = 0; i < achievements_progress.Length; i++) {
			PlayerPrefs.SetInt ("AchievementProgress_" + i, achievements_progress [i]);
		}
		// DataID counts saves across runs, for example 7 becomes 8; it is read back from
		// PlayerPrefs, not kept in a field.
		PlayerPrefs.SetInt ("DataID", PlayerPrefs.GetInt ("DataID") + 1);
		// PlayerPrefs.Save writes to disk now instead of waiting for a normal quit, so a crash
		// afterwards loses nothing saved.
		PlayerPrefs.Save ();
		// The cloud upload runs only when the device was connected at start and a CCId key exists;
		// otherwise data stays local.
		if (device_start_connected && PlayerPrefs.HasKey ("CCId")) {
			m_gameDataChilliConnect.SetPlayerData ();
		}
	}

	/// <summary>
	/// DeleteAll removes every PlayerPrefs key, including UserName and CCId, and the reload then
	/// sets all fields to their defaults. Nothing is written back until SaveDeviceData is called.
	/// </summary>
	public static void ClearDataAndLoadDefaultValues (){
		PlayerPrefs.DeleteAll ();
		LoadDeviceData ();
	}

	/// <summary>
	/// Only a progress of 0 becomes 1, so repeat calls neither rewrite the key nor raise the flag.
	/// The key is set without PlayerPrefs.Save, so it reaches disk at the next save. An id outside
	/// 0 to 48 throws.
	/// </summary>
	public static void UnlockAchievement (int id){
		if (achievements_progress [id] == 0) {
			achievements_progress [id] = 1;
			PlayerPrefs.SetInt ("AchievementProgress_" + id, 1);
			achievement_unlocked = true;
		}
	}

	/// <summary>
	/// Time.timeScale 0 stops physics and Time.deltaTime-driven motion, but Update still runs, so
	/// scripts check pause themselves, as Enemy does.
	/// </summary>
	public static void Pause (){
		pause = true;
		Time.timeScale = 0;
	}

	/// <summary>
	/// Always restores a time scale of 1, not whatever it was before Pause.
	/// </summary>
	public static void UnPause (){
		pause = false;
		Time.timeScale = 1;
	}

	/// <summary>
	/// Any system language other than Russian or Portuguese gives English, which Translator leaves
	/// untranslated.
	/// </summary>
	static string DeviceLanguage (){
		if (Application.systemLanguage == SystemLanguage.Russian) {
			return "Russian";
		} else if (Application.systemLanguage == SystemLanguage.Portuguese) {
			return "Portuguese";
		}
		return "English";
	}

	/// <summary>
	/// Each BuyIAP method asks for one product by id and passes this object as listener; rewards
	/// are granted in ProcessPurchase, not here.
	/// </summary>
	public void BuyIAP1 (){
		new StoreController (this).InitiatePurchase ("lives_5");
	}

	public void BuyIAP2 (){
		new StoreController (this).InitiatePurchase ("fame_5000");
	}

	public void BuyIAP3 (){
		new StoreController (this).InitiatePurchase ("fame_15000");
	}

	public void BuyIAP4 (){
		new StoreController (this).InitiatePurchase ("fame_35000");
	}

	public void BuyIAP5 (){
		new StoreController (this).InitiatePurchase ("fame_80000");
	}

	/// <summary>
	/// Credits the reward matching the product id: fame_15000 with 2000 tokens held gives 17000. An
	/// unknown id credits nothing but is still saved and marked Complete, which tells Unity IAP the
	/// purchase needs no further delivery.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase (PurchaseEventArgs e){
		switch (e.purchasedProduct.definition.id) {
		case "lives_5":
			lives += 5;
			break;
		case "fame_5000":
			fame_tokens += 5000;
			break;
		case "fame_15000":
			fame_tokens += 15000;
			break;
		case "fame_35000":
			fame_tokens += 35000;
			break;
		case "fame_80000":
			fame_tokens += 80000;
			break;
		}
		// Saving at once keeps the reward even if the app stops before quitting normally.
		SaveDeviceData ();
		return PurchaseProcessingResult.Complete;
	}

	/// <summary>
	/// A failed purchase is only logged; no fields change.
	/// </summary>
	public void OnPurchaseFailed (Product product, PurchaseFailureReason reason){
		Debug.Log ("Purchase of " + product.definition.id + " failed: " + reason);
	}
}
