/*
 * Runs one duel scene of a shooting game. On load it picks the enemy, background and ambient sound
 * and raises difficulty and wave. Each frame it watches for the outcomes that end a duel, awards
 * or removes experience, score and fame, and shows the restart, level-up and death screens. Nearly
 * all lasting state lives in static GameData fields and PlayerPrefs strings, so this component
 * mostly reads and writes those and drives UI objects wired in the inspector. Awake prepares the
 * round, Start applies saved cosmetics and ammo labels, Update scores the duel, and LateUpdate
 * handles swipes, slow motion and the tutorial. UI buttons call the public methods for the
 * cosmetic shop, the ammo shop, level-up choices, continuing after death and quitting, and most of
 * these end by refreshing labels through CheckCustomize, CountAmmo or Translator.Translate.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Analytics;
using System;
using UnityEngine.Purchasing;
using CodeStage.AntiCheat.ObscuredTypes;

/// <summary>
/// Most branches test the active scene name: "Survival" drives the duel, experience and death
/// screen, while "Bottles" swaps the player's ammo for default ammo and submits a bottle
/// leaderboard when the player dies. Several references are null-checked before use, so one class
/// can serve scenes where some objects are not wired.
/// </summary>
public class Rules : MonoBehaviour {
	public BulbBreak bulb;
	public P_Bullet pBullet;
	public Text DeulNum;
	public Text DeulNumSh;
	public Text Score;
	public Text Reaction;
	public Text Fame;
	public Text DeathScreenScore;
	public Text FamePoints;
	public Text ExplosiveAmmo;
	public Text AbsorbingAmmo;
	public Text AntigravAmmo;
	public Text InstantAmmo;
	public Text Level;
	public Text LvlNum;
	public Text Difficulty;
	public Text CurrentAmmoCounter;
	public Text CurrentAmmoName;
	public Text UnlockText;
	public Text BuyLifeText;
	public Text BuyLifeTextShadow;
	public Text Lifes;
	public Text LifesShadow;
	/// <summary>
	/// No method in this class sets these flags. Update only reads them, and while
	/// GameData.achievement_unlocked is false it turns each true flag into an UnlockAchievement
	/// call on every frame the flag stays true.
	/// </summary>
	public bool enemyLostGunAfterDeath;
	public bool hitHundredBottles;
	public bool glassesOff;
	public bool smashedBottle;
	public bool instantKill;
	public bool absorbed;
	public bool blewHead;
	public bool blewHand;
	public bool blewLeg;
	public bool bottleKill;
	public bool FpsOn;
	/// <summary>
	/// Besides achievement 13, this flag triggers the one-time reward guarded by CalculatedWin3
	/// (experience, 200 fame, 3 score). It also stops the near-miss slow motion and makes Update
	/// tell the physics engine to ignore collisions between every current player and enemy bullet
	/// pair.
	/// </summary>
	public bool BulletsCollideHappened;
	public bool pause;
	bool sentscore;
	public bool CalculatedWin;
	/// <summary>
	/// One-shot guards for the per-duel experience awards in Update: 1 for killing a non-innocent
	/// enemy, 2 for the enemy losing its gun, 3 for a bullet collision. Nothing in this class
	/// clears them.
	/// </summary>
	public bool CalculatedWin1;
	public bool CalculatedWin2;
	public bool CalculatedWin3;
	/// <summary>
	/// These guard the death fame loss and the death-screen bookkeeping. Update sees Player.Dead on
	/// every frame after death, and without these guards both would repeat every frame.
	/// </summary>
	public bool CalculatedDeathFame;
	public bool CalculatedDeath;
	/// <summary>
	/// Set by the death bookkeeping when the score beat high_score. It switches the death screen
	/// text from the last score to the new record.
	/// </summary>
	public bool NewHiScore;
	/// <summary>
	/// True while LateUpdate holds timeScale at 0.25 after a death, and cleared once time is back
	/// at 1.
	/// </summary>
	public bool Slowmo;
	/// <summary>
	/// Decided once in Awake with a one-in-three chance, because Random.Range(0, 3) returns 0, 1 or
	/// 2. Only when it is true does LateUpdate run the post-death slow motion.
	/// </summary>
	public bool WillHappen;
	public bool once;
	public bool hitAllThree;
	public bool bullet;
	public bool enemyPistol;
	public bool enemy;
	public bool floor;
	public bool gotAchievement;
	/// <summary>
	/// Awake sets at most one of these three, based on which entry of Enemies is active, testing in
	/// index order.
	/// </summary>
	public bool FirstEnemy;
	public bool SecondEnemy;
	public bool ThirdEnemy;
	public bool antigravKill;
	private bool adshown = false;
	/// <summary>
	/// LateUpdate shows this object on the death screen only when videoAdButtonObj reports a ready
	/// video. Once it is active, it is no longer rechecked.
	/// </summary>
	[SerializeField]
	private GameObject watchVideoForLives;
	[SerializeField]
	private VideoAdButton videoAdButtonObj;
	public GameObject shop;
	public GameObject restartNotification;
	public GameObject FPS;
	public GameObject Mood;
	public GameObject cameraObject;
	public GameObject PlayerFollowPart;
	public GameObject EnemyFollowPart;
	public GameObject Fade;
	public GameObject Canvas;
	public GameObject ExpBar;
	public GameObject BulletShop;
	public GameObject LevelUpScreen;
	public GameObject DeathFade;
	public GameObject DeathScreen;
	public GameObject Blocker;
	public GameObject Hearts;
	public GameObject playerBullet;
	public GameObject UnlockBack;
	public GameObject Lock02;
	public GameObject Lock05;
	public GameObject Lock10;
	public GameObject Lock12;
	public GameObject GainLoss;
	public GameObject expBarParticles;
	public GameObject expBarParticles2;
	public GameObject videoAdButton;
	public GameObject Customize;
	public GameObject Hide;
	public GameObject buylivescont;
	public GameObject elfEars;
	public GameObject ears;
	public GameObject pruzin;
	public GameObject santahat;
	public GameObject diadema;
	public GameObject horsemask;
	public GameObject witchhat;
	public GameObject goldfp1;
	public GameObject goldfp2;
	public GameObject totemmask;
	public GameObject aquamsk;
	public GameObject horns;
	public GameObject robot;
	public GameObject snakes;
	public GameObject rainbowbul;
	public GameObject heartbul;
	public GameObject shadowbul;
	public GameObject elfelf;
	public GameObject earsears;
	public GameObject pruzinpruzin;
	public GameObject santasanta;
	public GameObject diadia;
	public GameObject horhor;
	public GameObject witchwitch;
	public GameObject gol1;
	public GameObject gol2;
	public GameObject totmsk;
	public GameObject aquams;
	public GameObject horn;
	public GameObject robo;
	public GameObject snake;
	public GameObject elfelf2;
	public GameObject earsears2;
	public GameObject pruzinpruzin2;
	public GameObject santasanta2;
	public GameObject diadia2;
	public GameObject horhor2;
	public GameObject witchwitch2;
	public GameObject gol12;
	public GameObject gol22;
	public GameObject totmsk2;
	public GameObject aquams2;
	public GameObject horn2;
	public GameObject robo2;
	public GameObject snake2;
	public GameObject elftext;
	public GameObject earstext;
	public GameObject pruzintext;
	public GameObject santatext;
	public GameObject diatext;
	public GameObject hortext;
	public GameObject witchtext;
	public GameObject goldfptext;
	public GameObject totemtext;
	public GameObject aquatext;
	public GameObject hornstext;
	public GameObject robotext;
	public GameObject snakestext;
	public GameObject rainbtext;
	public GameObject hearttext;
	public GameObject shadowtext;
	public GameObject tutorial;
	public Player Player;
	public Enemy Enemy;
	/// <summary>
	/// Awake activates one of the first three entries according to GameData.level. Entry 3 is only
	/// tested when the flags are set, and never activated here.
	/// </summary>
	public GameObject[] Enemies;
	/// <summary>
	/// Both arrays are refilled by tag search on every Survival frame, so they hold only the
	/// bullets alive in that frame.
	/// </summary>
	public GameObject[] P_Bullets;
	public GameObject[] E_Bullets;
	/// <summary>
	/// Awake activates one random entry. In Survival, indexes 0 to 5 select the ambient sound, and
	/// an active index 2 turns off the camera follow in Update.
	/// </summary>
	public GameObject[] Backgrounds;
	Text[] Texts;
	AudioSource[] AllAudioSources;
	public AudioSource click;
	public AudioSource purchaseSound;
	public AudioSource Shot;
	public AudioSource FloorHit;
	public AudioSource Misfire;
	public AudioSource Reload;
	public AudioSource Shell;
	public AudioSource Ricochet;
	public AudioSource Blood;
	public AudioSource Flesh;
	public AudioSource Pistol;
	public AudioSource RoomBottles;
	public AudioSource Redeemer;
	public AudioSource ChinaWall;
	public AudioSource Russia;
	public AudioSource London;
	/// <summary>
	/// Both are reset to the origin in Awake. bulletLastPosition is where the 200-fame reward
	/// spawns when bullets collide, and no method here writes it afterwards.
	/// </summary>
	public Vector2 bulletLastPosition;
	public Vector2 enemyBulletLastPosition;
	/// <summary>
	/// Indexes 0 to 13 are the cosmetic slots in the order the c methods use: 0 elf ears, 1 cat
	/// ears, 2 pruzin, 3 santa hat, 4 diadema, 5 horse mask, 6 witch hat, 7 and 8 the two gold
	/// necklace renderers, 9 totem, 10 aqua, 11 horns, 12 robot, 13 snakes. The Enabled and
	/// Disabled arrays must keep the same order.
	/// </summary>
	public Sprite [] CustomizeSprites;
	public Sprite [] CustomizeSpritesDisabled;
	public Sprite [] CustomizeSpritesEnabled;

	/// <summary>
	/// Swipe tracking shared by the restart notification and the death screen, in screen pixels. An
	/// upward drag of 60 or more (y2 minus y1) counts as a swipe. dist is a field and keeps its
	/// last value between gestures.
	/// </summary>
	public float y1, y2, dist;

	/// <summary>
	/// DrawTimer, ResetTimer, EnemyMissedTimer and InnocentTimer count down in Update and end the
	/// duel through RestartLevel, and all but EnemyMissedTimer are pinned at 1 while the player is
	/// dead. DeathScreenTimer delays the death screen. SlomoTimer and SlomoTimerReset time the slow
	/// motion. AchievementTimer is set to 1 in Awake. ReactionTimer counts up.
	/// </summary>
	public float DrawTimer;
	public float ResetTimer;
	public float EnemyMissedTimer;
	public float DeathScreenTimer;
	public float NextFunTimer;
	public float SlomoTimer;
	public float SlomoTimerReset;
	public float AchievementTimer;
	public float ReactionTimer;
	public float InnocentTimer;
	public float achievementTimer;

	/// <summary>
	/// Captured when the death screen appears, just before difficulty and wave are zeroed. Continue
	/// and the death-screen swipe write them back when a life is spent.
	/// </summary>
	float difficultyToRestore;
	public int waveToRestore;

	string innocent_died_before;

	public GameObject buylivesfametokens_deathscreen;
	public bool bulb_shot = false;

	bool buy_lives_label_set = false;
	bool continue_label_set = false;
	bool ammo_name_set = false;
	bool innocent_reward_paid = false;
	/// <summary>
	/// Static, so it is shared by every instance and outlives scene loads. Start sets it back to 1
	/// whenever a scene with this component starts.
	/// </summary>
	public static int bottle_combo;
	public GameObject lives_counter_ds;

	bool everyplayshown;

	public GameObject share_button_win;
	public GameObject share_button_lose;

	/// <summary>
	/// The pref is written first and then read back into GameData.m_TutorialShown, so the cached
	/// copy matches the stored value. LateUpdate stops reopening the tutorial once the pref is
	/// "True", and UnPause undoes the Pause that LateUpdate applied while showing it.
	/// </summary>
	public void HideTutorial(){
		PlayerPrefs.SetString ("TutorialShown", "True");
		GameData.m_TutorialShown = PlayerPrefs.GetString ("TutorialShown", "False");
		tutorial.SetActive (false);
		GameData.UnPause ();
	}

	/// <summary>
	/// Maps button indexes 1 to 5 onto the matching GameData purchase methods, and any other index
	/// does nothing. FindObjectOfType searches on each call, so a GameData component has to be
	/// present in the loaded scene.
	/// </summary>
	public void BuyIAP(int i){
		if (i == 1) {
			FindObjectOfType<GameData> ().BuyIAP1 ();
		} else if (i == 2) {
			FindObjectOfType<GameData> ().BuyIAP2 ();
		} else if (i == 3) {
			FindObjectOfType<GameData> ().BuyIAP3 ();
		} else if (i == 4) {
			FindObjectOfType<GameData> ().BuyIAP4 ();
		} else if (i == 5) {
			FindObjectOfType<GameData> ().BuyIAP5 ();
		}
	}

	/// <summary>
	/// The order matters. The static combo resets, saved cosmetics are applied, the audio listener
	/// is unpaused so sounds play after a paused scene, and the ammo label is refreshed, all before
	/// Translate localizes the resulting labels.
	/// </summary>
	void Start (){
		bottle_combo = 1;
		CheckCustomize ();
		AudioListener.pause = false;
		CountAmmo ();
		if(SceneManager.GetActiveScene ().name == "Survival"){
			Analytics.CustomEvent ("Game Mode", new Dictionary<string, object>
			{
				{ "Record", GameData.nickname + " tries to beat the record." }
			});
			// Decorative tokens come from the Resources prefab "token", with trails off and
			// kinematic bodies so they stay where placed, inside x 1 to 18 and y -3 to 17. The
			// bound Random.Range(0, 11) is drawn again at every loop test, so at most 10 spawn,
			// and the loop ends at the first draw not above the counter.
			for(int i = 0; i < UnityEngine.Random.Range (0, 11); i++){
				GameObject token = Instantiate (Resources.Load ("token"), transform.position, transform.rotation) as GameObject;
				token.GetComponent<TrailRenderer> ().enabled = false;
				token.transform.position = new Vector2 (UnityEngine.Random.Range (1f, 18f), UnityEngine.Random.Range (-3f, 17f));
				token.GetComponent<Rigidbody2D> ().isKinematic = true;
			}
		}
		Translator.Translate ();
	}

	/// <summary>
	/// The pattern shared by every head cosmetic. If the item is owned, a press toggles it on or
	/// off. If it is not owned, a press buys it for 1000 fame tokens when there are enough, and
	/// otherwise opens the fame shop. Buying only marks the item owned, so a second press is needed
	/// to wear it.
	/// </summary>
	public void cElfEars(){
		if(GameData.bought_elf_ears == "Yes"){
			click.Play ();
			// GetString without a default gives a value that is not "Yes" for a key never written,
			// so an unset key counts as not worn.
			if (PlayerPrefs.GetString ("ElfEarsEnabled") != "Yes") {
				// Turning this item on writes "No" for every other head slot and gives each of
				// them its disabled sprite, so at most one head cosmetic is worn at a time. The
				// bullet trail keys are left alone.
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [0];
				PlayerPrefs.SetString ("ElfEarsEnabled", "Yes");
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				// Pressing a worn item takes it off: only its own sprite and key change.
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
			}
		} else {
			// The tokens are deducted and ownership is set in GameData only. The price label is
			// hidden by the CheckCustomize call that follows.
			if (GameData.fame_tokens >= 1000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 1000;
				GameData.bought_elf_ears = "Yes";
			} else {
				showShop ();
			}
		}
		// Runs on every branch, so the price labels, the sprites and the worn objects in the scene
		// match the new state before the method returns.
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars for slot 1 (cat ears), priced at 1500 tokens.
	/// </summary>
	public void cEars(){
		if(GameData.bought_cat_ears == "Yes"){
			click.Play ();
			if (PlayerPrefs.GetString ("EarsEnabled") != "Yes") {
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [1];
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("EarsEnabled", "Yes");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				PlayerPrefs.SetString ("EarsEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 1500) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 1500;
				GameData.bought_cat_ears = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars for slot 2, priced at 3000 tokens.
	/// </summary>
	public void cPruzin(){
		if (GameData.bought_alien_antennas == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("PruzinEnabled") != "Yes") {
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [2];
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "Yes");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				PlayerPrefs.SetString ("PruzinEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 3000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 3000;
				GameData.bought_alien_antennas = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars for slot 3 (santa hat), priced at 3500 tokens.
	/// </summary>
	public void cSantaHat(){
		if (GameData.bought_santa_hat == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("SantaHatEnabled") != "Yes") {
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [3];
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "Yes");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 3500) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 3500;
				GameData.bought_santa_hat = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars for slot 4, priced at 5000 tokens.
	/// </summary>
	public void cDiadema(){
		if (GameData.bought_diadem == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("DiademaEnabled") != "Yes") {
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [4];
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "Yes");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
 				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				PlayerPrefs.SetString ("DiademaEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 5000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 5000;
				GameData.bought_diadem = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars for slot 5 (horse mask), priced at 10000 tokens.
	/// </summary>
	public void cHorseMask(){
		if (GameData.bought_horse_mask == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("HorseMaskEnabled") != "Yes") {
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [5];
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "Yes");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 10000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 10000;
				GameData.bought_horse_mask = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars for slot 6 (witch hat), priced at 15000 tokens.
	/// </summary>
	public void cWitchHat(){
		if (GameData.bought_witch_hat == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("WitchHatEnabled") != "Yes") {
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [6];
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "Yes");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 15000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 15000;
				GameData.bought_witch_hat = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars, except that this item uses two renderers, sprites 7 and 8, which
	/// always switch together. It is priced at 25000 tokens.
	/// </summary>
	public void cGoldFp(){
		if (GameData.bought_gold_ft_necklace == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("GoldFpEnabled") != "Yes") {
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [8];
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "Yes");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 25000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 25000;
				GameData.bought_gold_ft_necklace = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars for slot 9 (totem mask), priced at 30000 tokens.
	/// </summary>
	public void cTotemMask(){
		if (GameData.bought_totem_mask == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("TotemMaskEnabled") != "Yes") {
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [9];
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "Yes");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 30000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 30000;
				GameData.bought_totem_mask = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars for slot 10, priced at 8000 tokens. The prices do not rise with the
	/// slot index.
	/// </summary>
	public void cAquaMask(){
		if (GameData.bought_diving_mask == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("AquaEnabled") != "Yes") {
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [10];
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "Yes");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				PlayerPrefs.SetString ("AquaEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 8000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 8000;
				GameData.bought_diving_mask = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars for slot 11 (horns), priced at 20000 tokens.
	/// </summary>
	public void cHorns(){
		if (GameData.bought_devil_horns == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("HornsEnabled") != "Yes") {
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [11];
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "Yes");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				PlayerPrefs.SetString ("HornsEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 20000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 20000;
				GameData.bought_devil_horns = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars for slot 12 (robot), priced at 22000 tokens.
	/// </summary>
	public void cRobot(){
		if (GameData.bought_terminator_mask == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("RobotEnabled") != "Yes") {
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [12];
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "Yes");
				PlayerPrefs.SetString ("SnakesEnabled", "No");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
			} else {
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
				PlayerPrefs.SetString ("RobotEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 22000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 22000;
				GameData.bought_terminator_mask = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Same flow as cElfEars for slot 13 (snakes), priced at 28000 tokens.
	/// </summary>
	public void cSnakes(){
		if (GameData.bought_medusa_hat == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("SnakesEnabled") != "Yes") {
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [13];
				PlayerPrefs.SetString ("EarsEnabled", "No");
				PlayerPrefs.SetString ("ElfEarsEnabled", "No");
				PlayerPrefs.SetString ("PruzinEnabled", "No");
				PlayerPrefs.SetString ("SantaHatEnabled", "No");
				PlayerPrefs.SetString ("DiademaEnabled", "No");
				PlayerPrefs.SetString ("HorseMaskEnabled", "No");
				PlayerPrefs.SetString ("WitchHatEnabled", "No");
				PlayerPrefs.SetString ("GoldFpEnabled", "No");
				PlayerPrefs.SetString ("TotemMaskEnabled", "No");
				PlayerPrefs.SetString ("AquaEnabled", "No");
				PlayerPrefs.SetString ("HornsEnabled", "No");
				PlayerPrefs.SetString ("RobotEnabled", "No");
				PlayerPrefs.SetString ("SnakesEnabled", "Yes");
				elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [0];
				ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [1];
				pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [2];
				santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [3];
				diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [4];
				horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [5];
				witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [6];
				goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [7];
				goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [8];
				totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [9];
				aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [10];
				horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [11];
				robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [12];
			} else {
				snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesDisabled [13];
				PlayerPrefs.SetString ("SnakesEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 28000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 28000;
				GameData.bought_medusa_hat = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// The three bullet trails follow the same buy-or-toggle flow but change no sprites. Turning
	/// one on stores its name in GameData.equipped_trail and writes "No" for the other two trail
	/// keys. Turning it off sets equipped_trail to "Default". This trail costs 5000 tokens.
	/// </summary>
	public void cRainbowBullet(){
		if (GameData.bought_rainbow_trail == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("RainbowBulletEnabled") != "Yes") {
				GameData.equipped_trail = "RainbowBullet";
				PlayerPrefs.SetString ("RainbowBulletEnabled", "Yes");
				PlayerPrefs.SetString ("HeartBulletEnabled", "No");
				PlayerPrefs.SetString ("ShadowBulletEnabled", "No");
			} else {
				GameData.equipped_trail = "Default";
				PlayerPrefs.SetString ("RainbowBulletEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 5000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 5000;
				GameData.bought_rainbow_trail = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Heart trail, priced at 8000 tokens. It uses the same flow as cRainbowBullet.
	/// </summary>
	public void cHeartBullet(){
		if (GameData.bought_love_trail == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("HeartBulletEnabled") != "Yes") {
				GameData.equipped_trail = "HeartBullet";
				PlayerPrefs.SetString ("HeartBulletEnabled", "Yes");
				PlayerPrefs.SetString ("RainbowBulletEnabled", "No");
				PlayerPrefs.SetString ("ShadowBulletEnabled", "No");
			} else {
				GameData.equipped_trail = "Default";
				PlayerPrefs.SetString ("HeartBulletEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 8000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 8000;
				GameData.bought_love_trail = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// Shadow trail, priced at 10000 tokens. It uses the same flow as cRainbowBullet.
	/// </summary>
	public void cShadowBullet(){
		if (GameData.bought_shadow_trail == "Yes") {
			click.Play ();
			if (PlayerPrefs.GetString ("ShadowBulletEnabled") != "Yes") {
				GameData.equipped_trail = "ShadowBullet";
				PlayerPrefs.SetString ("ShadowBulletEnabled", "Yes");
				PlayerPrefs.SetString ("HeartBulletEnabled", "No");
				PlayerPrefs.SetString ("RainbowBulletEnabled", "No");
			} else {
				GameData.equipped_trail = "Default";
				PlayerPrefs.SetString ("ShadowBulletEnabled", "No");
			}
		} else {
			if (GameData.fame_tokens >= 10000) {
				purchaseSound.Play ();
				GameData.fame_tokens -= 10000;
				GameData.bought_shadow_trail = "Yes";
			} else {
				showShop ();
			}
		}
		CheckCustomize ();
	}

	/// <summary>
	/// The shop and the buy-lives container are swapped so only one of them shows. showShop is also
	/// the fallback for failed cosmetic purchases and for continuing with no lives.
	/// </summary>
	public void hideShop(){
		click.Play ();
		buylivescont.SetActive (true);
		shop.SetActive (false);
	}

	public void showShop(){
		click.Play ();
		buylivescont.SetActive (false);
		shop.SetActive (true);
	}

	/// <summary>
	/// Toggles between the customize panel and the buy-lives and Hide objects, keyed on whether
	/// Customize is currently active.
	/// </summary>
	public void ShowHideCustomize(){
		click.Play ();
		if (Customize.activeSelf) {
			buylivescont.SetActive (true);
			Hide.SetActive (true);
			Customize.SetActive (false);
		} else {
			buylivescont.SetActive (false);
			Hide.SetActive (false);
			Customize.SetActive (true);
		}
	}

	/// <summary>
	/// On the death screen, a continue with lives left reloads level 2, restores the score saved as
	/// LastScore at death, spends one life, and puts back the difficulty and wave captured before
	/// they were zeroed. With no lives it opens the shop. When a Survival scene's Awake runs next,
	/// it adds one wave and a difficulty step on top of the restored values, so a death at wave 7
	/// resumes as wave 8.
	/// </summary>
	public void Continue(){
		click.Play ();
		if (DeathScreen.activeSelf) {
			if (GameData.lives > 0) {
				GameObject.Find ("LoadingScreen").SendMessage ("LoadLevel", 2);
				GameData.score = PlayerPrefs.GetInt("LastScore");
				GameData.lives -= 1;
				GameData.difficulty = difficultyToRestore;
				GameData.wave = waveToRestore;
			} else {
				showShop ();
			}
		}
		// Pressing this button while the restart notification is showing opens the shop instead of
		// continuing.
		if(restartNotification.activeSelf){
			showShop ();
		}
		Translator.Translate ();
	}

	/// <summary>
	/// Prepares the round before Start runs. It advances the wave, fills the wave labels, clears
	/// the bullet positions, arms the achievement timer and rolls WillHappen. It then chooses the
	/// enemy and background, tints the camera, raises difficulty, starts the fade and selects the
	/// ambient sound.
	/// </summary>
	void Awake (){
		if(SceneManager.GetActiveScene ().name == "Survival"){
			GameData.wave += 1;
		}
		if (DeulNum != null) {
			DeulNum.text = GameData.wave.ToString();
		}
		if (DeulNumSh != null) {
			DeulNumSh.text = GameData.wave.ToString();
		}
		bulletLastPosition = new Vector2 (0, 0);
		enemyBulletLastPosition = new Vector2 (0, 0);
		AchievementTimer = 1;
		// Bottles always uses default ammo. The equipped type is parked in PlayerPrefs and
		// restored by Update when the player dies there.
		if(SceneManager.GetActiveScene ().name == "Bottles"){
			PlayerPrefs.SetString ("RememberAmmoType", GameData.equipped_ammo);
			GameData.equipped_ammo = "DefaultAmmo";
		}
		if (UnityEngine.Random.Range (0, 3) == 0) {
			WillHappen = true;
		}
		Reload.Play ();
		if(SceneManager.GetActiveScene ().name == "Survival"){
			if (Enemy != null) {
				// The enemy pool grows with level. Below 4, Random.Range(0, 1) always returns 0,
				// so only Enemies[0] appears. From 4 to 6 it is index 0 or 1, and from 7 upward
				// index 0, 1 or 2. These thresholds match the "ENEMY ... UNLOCKED" texts at levels
				// 4 and 7 in Update.
				if (GameData.level < 4) {
					Enemies [UnityEngine.Random.Range (0, 1)].SetActive (true);
				} else if (GameData.level >= 4 && GameData.level < 7) {
					Enemies [UnityEngine.Random.Range (0, 2)].SetActive (true);
				} else if (GameData.level >= 7) {
					Enemies [UnityEngine.Random.Range (0, 3)].SetActive (true);
				}
			}
			if (Enemies [0].gameObject.activeSelf) {
				FirstEnemy = true;
			} else if (Enemies [1].gameObject.activeSelf) {
				SecondEnemy = true;
			} else if (Enemies [2].gameObject.activeSelf) {
				ThirdEnemy = true;
			} else if (Enemies [3].gameObject.activeSelf) {
				SecondEnemy = true;
			}
		}
		// Integer Random.Range excludes its max, so Length lets every background come up.
		Backgrounds [UnityEngine.Random.Range (0, Backgrounds.Length)].SetActive (true);
		// Each channel is drawn from 0.2 to 0.5, so the tint stays dark, and alpha is drawn from
		// 0.1 to 0.5.
		Camera.main.backgroundColor = new Color (UnityEngine.Random.Range (0.2f, 0.5f), UnityEngine.Random.Range (0.2f, 0.5f), UnityEngine.Random.Range (0.2f, 0.5f), UnityEngine.Random.Range (0.1f, 0.5f));
		// Difficulty grows by shrinking steps: +0.25 below 8, +0.15 up to 9, +0.1 up to 10, and
		// +0.01 after that. For example, 7.9 becomes 8.15, and 9.95 becomes 10.05. Each branch
		// tests the value from before the step.
		if(GameData.difficulty < 8){
			GameData.difficulty += 0.25f;
		} else if(GameData.difficulty >= 8 && GameData.difficulty < 9){
			GameData.difficulty += 0.15f;
		} else if (GameData.difficulty >= 9 && GameData.difficulty < 10){
			GameData.difficulty += 0.1f;
		} else if (GameData.difficulty >= 10){
			GameData.difficulty += 0.01f;
		}
		if (Fade != null) {
			Fade.SetActive (true);
			Fade.GetComponent<Animator> ().Play ("Fade_Outro");
		}
		if (Reaction != null) {
			Reaction.text = string.Empty;
		}
		// Only the sound that matches the active background plays, and the others are deactivated.
		// Backgrounds 0 and 2 both use RoomBottles, 1 uses Redeemer, 3 Russia, 4 ChinaWall and 5
		// London. This block indexes Backgrounds up to 5, so Survival needs at least six entries.
		if(SceneManager.GetActiveScene ().name == "Survival"){
			if(Backgrounds [0].gameObject.activeSelf){
				RoomBottles.Play ();
				Redeemer.gameObject.SetActive (false);
				Russia.gameObject.SetActive (false);
				ChinaWall.gameObject.SetActive (false);
				London.gameObject.SetActive (false);
			}
			if(Backgrounds [1].gameObject.activeSelf){
				Redeemer.Play ();
				RoomBottles.gameObject.SetActive (false);
				Russia.gameObject.SetActive (false);
				ChinaWall.gameObject.SetActive (false);
				London.gameObject.SetActive (false);
			}
			if(Backgrounds [2].gameObject.activeSelf){
				RoomBottles.Play ();
				Redeemer.gameObject.SetActive (false);
				Russia.gameObject.SetActive (false);
				ChinaWall.gameObject.SetActive (false);
				London.gameObject.SetActive (false);
			}
			if (Backgrounds [3].gameObject.activeSelf) {
				Russia.Play ();
				RoomBottles.gameObject.SetActive (false);
				Redeemer.gameObject.SetActive (false);
				ChinaWall.gameObject.SetActive (false);
				London.gameObject.SetActive (false);
			}
			if(Backgrounds [4].gameObject.activeSelf){
				ChinaWall.Play ();
				RoomBottles.gameObject.SetActive (false);
				Redeemer.gameObject.SetActive (false);
				Russia.gameObject.SetActive (false);
				London.gameObject.SetActive (false);
			}
			if (Backgrounds [5].gameObject.activeSelf) {
				London.Play ();
				ChinaWall.gameObject.SetActive (false);
				Redeemer.gameObject.SetActive (false);
				Russia.gameObject.SetActive (false);
				RoomBottles.gameObject.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Applies saved cosmetic state to the scene. In Survival it hides the price label of each
	/// owned item, shows the enabled sprite of the worn item, sets the alpha of each trail preview,
	/// and activates the worn item's in-game objects. It only switches sprites on; the c methods
	/// set the disabled sprites.
	/// </summary>
	void CheckCustomize(){
		if(SceneManager.GetActiveScene ().name == "Survival"){
		if(GameData.bought_elf_ears == "Yes"){
			elftext.SetActive (false);
		}
		if(GameData.bought_cat_ears == "Yes"){
			earstext.SetActive (false);
		}
		if(GameData.bought_alien_antennas == "Yes"){
			pruzintext.SetActive (false);
		}
		if(GameData.bought_santa_hat == "Yes"){
			santatext.SetActive (false);
		}
		if(GameData.bought_diadem == "Yes"){
			diatext.SetActive (false);
		}
		if(GameData.bought_horse_mask == "Yes"){
			hortext.SetActive (false);
		}
		if(GameData.bought_witch_hat == "Yes"){
			witchtext.SetActive (false);
		}
		if(GameData.bought_gold_ft_necklace == "Yes"){
			goldfptext.SetActive (false);
		}
		if(GameData.bought_totem_mask == "Yes"){
			totemtext.SetActive (false);
		}
		if(GameData.bought_diving_mask == "Yes"){
			aquatext.SetActive (false);
		}
		if(GameData.bought_devil_horns == "Yes"){
			hornstext.SetActive (false);
		}
		if(GameData.bought_terminator_mask == "Yes"){
			robotext.SetActive (false);
		}
		if(GameData.bought_medusa_hat == "Yes"){
			snakestext.SetActive (false);
		}
		if(GameData.bought_rainbow_trail == "Yes"){
			rainbtext.SetActive (false);
		}
		if(GameData.bought_love_trail == "Yes"){
			hearttext.SetActive (false);
		}
		if(GameData.bought_shadow_trail == "Yes"){
			shadowtext.SetActive (false);
		}
		if (PlayerPrefs.GetString ("ElfEarsEnabled") == "Yes") {
			elfEars.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [0];
		}
		if (PlayerPrefs.GetString ("EarsEnabled") == "Yes") {
			ears.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [1];
		}
		if (PlayerPrefs.GetString ("PruzinEnabled") == "Yes") {
			pruzin.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [2];
		}
		if (PlayerPrefs.GetString ("SantaHatEnabled") == "Yes") {
			santahat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [3];
		}
		if (PlayerPrefs.GetString ("DiademaEnabled") == "Yes") {
			diadema.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [4];
		}
		if (PlayerPrefs.GetString ("HorseMaskEnabled") == "Yes") {
			horsemask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [5];
		}
		if (PlayerPrefs.GetString ("WitchHatEnabled") == "Yes") {
			witchhat.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [6];
		}
		// The gold necklace key controls both renderers, 7 and 8.
		if (PlayerPrefs.GetString ("GoldFpEnabled") == "Yes") {
			goldfp1.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [7];
		}
		if (PlayerPrefs.GetString ("GoldFpEnabled") == "Yes") {
			goldfp2.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [8];
		}
		if (PlayerPrefs.GetString ("TotemMaskEnabled") == "Yes") {
			totemmask.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [9];
		}
		if (PlayerPrefs.GetString ("AquaEnabled") == "Yes") {
			aquamsk.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [10];
		}
		if (PlayerPrefs.GetString ("HornsEnabled") == "Yes") {
			horns.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [11];
		}
		if (PlayerPrefs.GetString ("RobotEnabled") == "Yes") {
			robot.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [12];
		}
		if (PlayerPrefs.GetString ("SnakesEnabled") == "Yes") {
			snakes.GetComponent<SpriteRenderer> ().sprite = CustomizeSpritesEnabled [13];
		}
		// A worn trail's preview particles get full alpha, and the others fade to 0.3.
		// equipped_trail is reassigned in rainbow, heart, shadow order, so if several keys ever
		// read "Yes", the last one checked wins. The c methods keep at most one of them "Yes".
		if (PlayerPrefs.GetString ("RainbowBulletEnabled") == "Yes") {
			rainbowbul.GetComponent<ParticleSystem> ().startColor = new Color(1f,1f,1f,1f);
			GameData.equipped_trail = "RainbowBullet";
		} else {
			rainbowbul.GetComponent<ParticleSystem> ().startColor = new Color(1f,1f,1f,0.3f);
				}
		if(PlayerPrefs.GetString("HeartBulletEnabled") == "Yes"){
			heartbul.GetComponent<ParticleSystem> ().startColor = new Color(1f,1f,1f,1f);
			GameData.equipped_trail = "HeartBullet";
		} else {
			heartbul.GetComponent<ParticleSystem> ().startColor = new Color(1f,1f,1f,0.3f);
		}
		if(PlayerPrefs.GetString("ShadowBulletEnabled") == "Yes"){
			shadowbul.GetComponent<ParticleSystem> ().startColor = new Color(1f,1f,1f,1f);
			GameData.equipped_trail = "ShadowBullet";
		} else {
			shadowbul.GetComponent<ParticleSystem> ().startColor = new Color(1f,1f,1f,0.3f);
		}
		}
		// Each worn item has two scene objects, activated together (four for the gold necklace).
		// Everything not worn is deactivated, so this block also removes an item that was just
		// taken off.
		if(SceneManager.GetActiveScene ().name == "Survival"){
			if(PlayerPrefs.GetString ("ElfEarsEnabled") == "Yes"){
				elfelf.SetActive (true);
 				elfelf2.SetActive (true);
			} else {
				elfelf.SetActive (false);
				elfelf2.SetActive (false);
			}
			if(PlayerPrefs.GetString ("EarsEnabled") == "Yes"){
				earsears.SetActive (true);
				earsears2.SetActive (true);
			} else {
				earsears.SetActive (false);
				earsears2.SetActive (false);
			}
			if(PlayerPrefs.GetString ("PruzinEnabled") == "Yes"){
				pruzinpruzin.SetActive (true);
				pruzinpruzin2.SetActive (true);
			} else {
				pruzinpruzin.SetActive (false);
				pruzinpruzin2.SetActive (false);
			}
			if(PlayerPrefs.GetString ("SantaHatEnabled") == "Yes"){
				santasanta.SetActive (true);
				santasanta2.SetActive (true);
			} else {
				santasanta.SetActive (false);
				santasanta2.SetActive (false);
			}
			if(PlayerPrefs.GetString ("DiademaEnabled") == "Yes"){
				diadia.SetActive (true);
				diadia2.SetActive (true);
			} else {
				diadia.SetActive (false);
				diadia2.SetActive (false);
			}
			if(PlayerPrefs.GetString ("HorseMaskEnabled") == "Yes"){
				horhor.SetActive (true);
				horhor2.SetActive (true);
			} else {
				horhor.SetActive (false);
				horhor2.SetActive (false);
			}
			if(PlayerPrefs.GetString ("WitchHatEnabled") == "Yes"){
				witchwitch.SetActive (true);
				witchwitch2.SetActive (true);
			} else {
				witchwitch.SetActive (false);
				witchwitch2.SetActive (false);
			}
			if(PlayerPrefs.GetString ("GoldFpEnabled") == "Yes"){
				gol1.SetActive (true);
				gol12.SetActive (true);
				gol2.SetActive (true);
				gol22.SetActive (true);
			} else {
				gol1.SetActive (false);
				gol12.SetActive (false);
				gol2.SetActive (false);
				gol22.SetActive (false);
			}
			if(PlayerPrefs.GetString ("TotemMaskEnabled") == "Yes"){
				totmsk.SetActive (true);
				totmsk2.SetActive (true);
			} else {
				totmsk.SetActive (false);
				totmsk2.SetActive (false);
			}
			if(PlayerPrefs.GetString ("AquaEnabled") == "Yes"){
				aquams.SetActive (true);
				aquams2.SetActive (true);
			} else {
				aquams.SetActive (false);
				aquams2.SetActive (false);
			}
			if(PlayerPrefs.GetString ("HornsEnabled") == "Yes"){
				horn.SetActive (true);
				horn2.SetActive (true);
			} else {
				horn.SetActive (false);
				horn2.SetActive (false);
			}
			if(PlayerPrefs.GetString ("RobotEnabled") == "Yes"){
				robo.SetActive (true);
				robo2.SetActive (true);
			} else {
				robo.SetActive (false);
				robo2.SetActive (false);
			}
			if(PlayerPrefs.GetString ("SnakesEnabled") == "Yes"){
				snake.SetActive (true);
				snake2.SetActive (true);
			} else {
				snake.SetActive (false);
				snake2.SetActive (false);
			}
		}
	}

	/// <summary>
	/// Runs after Update. It handles the ad button, the swipe-to-continue gestures, the post-death
	/// slow motion, the music fade and the tutorial, in that order.
	/// </summary>
	void LateUpdate (){
		if (DeathScreen.activeSelf && watchVideoForLives && !watchVideoForLives.activeSelf) {
			if (videoAdButtonObj.IsVidReady ()) {
				watchVideoForLives.SetActive (true);
			} else {
				watchVideoForLives.SetActive (false);
			}
		}
		if(restartNotification != null){
			if(restartNotification.activeSelf){
				// Desktop players use the mouse, and mobile players use the first touch. An upward
				// drag of at least 60 pixels starts the next duel. For example, a press at y 200
				// and a release at y 275 gives dist 75, which calls NextDuelButton.
				if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer){
					if(Input.GetMouseButtonDown(0)){
						y1 = Input.mousePosition.y;
					}
					if(Input.GetMouseButtonUp(0)){
						y2 = Input.mousePosition.y;
						// dist is only recomputed when neither coordinate is exactly 0. A press on
						// the bottom pixel row therefore reuses the dist from the previous
						// gesture.
						if(y1 != 0 && y2 != 0){
							dist = y2 - y1;
						}
						if(dist >= 60){
							NextDuelButton();
						}
					}
				} else if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player){
					if (Input.touchCount > 0) {
						if(Input.GetTouch(0).phase == TouchPhase.Began){
							y1 = Input.GetTouch(0).position.y;
						}
						if(Input.GetTouch(0).phase == TouchPhase.Ended){
							y2 = Input.GetTouch(0).position.y;
							if(y1 != 0 && y2 != 0){
								dist = y2 - y1;
							}
							if(dist >= 60){
								NextDuelButton();
							}
						}
					}

				}
			}
		}
		// The death screen swipe repeats the Continue logic, spending a life or opening the shop,
		// but it plays no click and ignores the restart notification.
		if(DeathScreen != null){
			if(DeathScreen.activeSelf){
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player){
					if (Input.touchCount > 0) {
						if(Input.GetTouch(0).phase == TouchPhase.Began){
							y1 = Input.GetTouch(0).position.y;
						}
						if(Input.GetTouch(0).phase == TouchPhase.Ended){
							y2 = Input.GetTouch(0).position.y;
							if(y1 != 0 && y2 != 0){
								dist = y2 - y1;
							}
							if(dist >= 60){
								if(GameData.lives > 0){
									GameObject.Find ("LoadingScreen").SendMessage ("LoadLevel", 2);
									GameData.score = PlayerPrefs.GetInt("LastScore");
									GameData.lives -= 1;
									GameData.difficulty = difficultyToRestore;
									GameData.wave = waveToRestore;
								} else {
									showShop ();
								}
							}
						}
					}
				} else if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.OSXPlayer){
					if(Input.GetMouseButtonDown(0)){
						y1 = Input.mousePosition.y;
					}
					if(Input.GetMouseButtonUp(0)){
						y2 = Input.mousePosition.y;
						if(y1 != 0 && y2 != 0){
							dist = y2 - y1;
						}
						if(dist >= 60){
							if(GameData.lives > 0){
								GameObject.Find ("LoadingScreen").SendMessage ("LoadLevel", 2);
								GameData.score = PlayerPrefs.GetInt("LastScore");
								GameData.lives -= 1;
								GameData.difficulty = difficultyToRestore;
								GameData.wave = waveToRestore;
							} else {
								showShop ();
							}
						}
					}
				}
			}
		}
		// On a one-in-three round, any death slows time to 0.25 until SlomoTimer runs out. After
		// that, each frame adds twice the scaled frame time back to timeScale. Once timeScale
		// passes 1, it is set to exactly 1 and SlomoTimer is refilled from SlomoTimerReset. Every
		// step is skipped while the game is paused, so the pause keeps its own time scale.
		if(WillHappen){
			if (Enemy != null) {
			if ((Player.Dead || Enemy.Dead) && !GameData.pause && SlomoTimer > 0) {
				Slowmo = true;
				SlomoTimer -= Time.deltaTime;
				Time.timeScale = 0.25f;
			} else if (SlomoTimer <= 0 && !GameData.pause) {
				if(Time.timeScale < 1){
					Time.timeScale += 2f * Time.deltaTime;
				}
				if(Time.timeScale > 1){
					if(!GameData.pause){
						Time.timeScale = 1f;
					}
					SlomoTimer = SlomoTimerReset;
					Slowmo = false;
				}
			}
		}
		}
		// After the player dies, the object tagged "Music" loses deltaTime/10 of volume per frame,
		// about 0.1 per second of game time. Full volume fades in roughly 10 seconds, and more
		// slowly under slow motion because deltaTime is scaled.
		if(SceneManager.GetActiveScene ().name == "Survival" && Player.Dead){
			if(GameObject.FindWithTag ("Music")){
				GameObject.FindWithTag ("Music").GetComponent<AudioSource> ().volume -= Time.deltaTime / 10;
			}
		}
		// The tutorial waits until the fade image is disabled. It then pauses the game and reopens
		// on every frame until HideTutorial stores "True" in the pref.
		if(SceneManager.GetActiveScene ().name == "Survival" && PlayerPrefs.GetString ("TutorialShown") != "True" && Fade.GetComponent<Image> ().enabled != true){
			GameData.Pause ();
			if (tutorial != null) {
				tutorial.SetActive (true);
			}
		}
	}

	/// <summary>
	/// Runs the achievement checks, the tilt control and, in Survival, the whole duel: experience
	/// flow, camera, level-up, death, HUD, bullet near-miss slow motion and the four ways a duel
	/// restarts. After that come the Escape key, the ammo fallbacks, the Survival HUD labels and
	/// the Bottles death handling.
	/// </summary>
	void Update (){
		// The whole achievement block, including the Bottles checks nested inside it, runs only
		// while GameData.achievement_unlocked is false. Each check calls UnlockAchievement again
		// on every frame its condition holds.
		if(GameData.achievement_unlocked == false){
			if(SceneManager.GetActiveScene ().name == "Survival"){
				if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.WP8Player){
					// Achievement 1 needs a device tilt beyond ±0.4 on the x axis while the player
					// is dead, and it applies only on mobile platforms.
					if(Input.acceleration.x < -0.4f || Input.acceleration.x > 0.4f){
						if(Player.Dead){
							GameData.UnlockAchievement(1);
						}
					}
				}
			if(Enemy.Dead){
				GameData.UnlockAchievement(2);
			}
			if(floor){
				GameData.UnlockAchievement(3);
			}
			if(Enemy.Misfired && Player.Misfired){
				GameData.UnlockAchievement(4);
			}
			if(Enemy.Dead && enemyLostGunAfterDeath){
				GameData.UnlockAchievement(5);
			}
			if(Player.GunLost){
				GameData.UnlockAchievement(6);
			}
			if(!Enemy.Dead && Enemy.GunLost){
				GameData.UnlockAchievement(7);
			}
			if(InnocentTimer <= 0 && !Player.Dead && !Enemy.Dead){
				GameData.UnlockAchievement(8);
			}
			if(Enemy.Innocent && Enemy.Dead){
				GameData.UnlockAchievement(9);
			}
			if(Player.Misfired){
				GameData.UnlockAchievement(10);
			}
			if(Player.Dead){
				GameData.UnlockAchievement(11);
			}
			if(bullet && enemyPistol && Enemy.Dead){
				GameData.UnlockAchievement(12);
			}
			if(BulletsCollideHappened){
				GameData.UnlockAchievement(13);
			}
			// Achievement 14 requires that the player misfired, the enemy fired at a non-innocent
			// target, and the player lived. AchievementTimer starts at 1 in Awake and only runs
			// while this holds, so the player must survive about one second still holding the gun.
			if(!Player.Dead && Player.Misfired && Enemy.ShotMade && !Enemy.Innocent){
				AchievementTimer -= Time.deltaTime;
				if(!Player.Dead && !Player.GunLost && AchievementTimer <= 0){
					GameData.UnlockAchievement(14);
				}
			}
			// Level achievements fire while the level-up screen is open, at levels 2, 5, 10 and
			// 12, the same levels that unlock new ammo.
			if(LevelUpScreen.activeSelf){
				if(GameData.level == 2){
					GameData.UnlockAchievement(16);
				}
				if(GameData.level == 5){
					GameData.UnlockAchievement(20);
				}
				if(GameData.level == 10){
					GameData.UnlockAchievement(22);
				}
				if(GameData.level == 12){
					GameData.UnlockAchievement(31);
				}
			}
			if(blewHead){
				GameData.UnlockAchievement(17);
			}
			if(blewLeg){
				GameData.UnlockAchievement(18);
			}
			if(blewHand){
				GameData.UnlockAchievement(19);
			}
			if(absorbed){
				GameData.UnlockAchievement(21);
			}
			if(instantKill){
				GameData.UnlockAchievement(23);
			}
			if(glassesOff){
				GameData.UnlockAchievement(26);
			}
			if(Player.Dead && Enemy.Dead){
				GameData.UnlockAchievement(29);
			}
			if(!Player.Dead && !Enemy.Dead && Player.GunLost && Enemy.GunLost){
				GameData.UnlockAchievement(28);
			}
			if(!Player.Dead && !Player.ShotMade && Enemy.ShotMade && !Enemy.Dead && restartNotification.activeSelf){
				GameData.UnlockAchievement(37);
			}
			if(antigravKill){
				GameData.UnlockAchievement(32);
			}
		}
			if(SceneManager.GetActiveScene ().name == "Bottles"){
				if(smashedBottle){
					GameData.UnlockAchievement(24);
				}
				if(bottleKill){
					GameData.UnlockAchievement(15);
				}
				if(hitHundredBottles){
					GameData.UnlockAchievement(25);
				}
			}
		}
		// Tilt past ±0.15 pushes every non-kinematic body tagged "Player" sideways by acceleration
		// × 18 × deltaTime per frame. For example, a tilt of 0.5 at a 0.02 s frame adds 0.18 to
		// the x velocity. FindObjectsOfType runs every frame on devices with an accelerometer.
		if(SystemInfo.supportsAccelerometer){
			Rigidbody2D [] rigidbodies = FindObjectsOfType<Rigidbody2D>();
			if (Input.acceleration.x < -0.15f){
				foreach (Rigidbody2D body in rigidbodies) {
					if (body.transform.tag == "Player" && !body.isKinematic && body.tag != "P_Bullet" && body.tag != "E_Bullet") { 
								body.velocity += new Vector2 (Input.acceleration.x * 18f * Time.deltaTime, 0);
					}   
				}
			} else if (Input.acceleration.x > 0.15f) {
				foreach (Rigidbody2D body in rigidbodies) {
					if (body.transform.tag == "Player" && !body.isKinematic && body.tag != "P_Bullet" && body.tag != "E_Bullet") { 
								body.velocity += new Vector2 (Input.acceleration.x * 18f * Time.deltaTime, 0);
					}
				}
			}
		}
		if (SceneManager.GetActiveScene ().name == "Survival") {
			// While the player lives, experience rises during a standoff with a living innocent
			// enemy and drains otherwise, with particle effects showing which way it moves. Both
			// stop once the restart notification is up.
			if (!Player.Dead && GameData.experience >= 0) {
				if (Enemy.Innocent && !Enemy.Dead && !restartNotification.activeSelf) {
					// Innocent-enemy gain: 1/level plus 10/(level/2) per second, so 10.5 per
					// second at level 2 whatever the frame rate.
					GameData.experience += (1f / (GameData.level) + 10f / (GameData.level / 2f)) * Time.deltaTime;
					if (GameObject.Find ("Hearts").GetComponent<ParticleSystem> ().isPlaying == false) {
						GameObject.Find ("Hearts").GetComponent<ParticleSystem> ().Play ();
					}
					if (expBarParticles.GetComponent<ParticleSystem> ().isPlaying == false) {
						expBarParticles.GetComponent<ParticleSystem> ().Play ();
					}
					if (expBarParticles2.GetComponent<ParticleSystem> ().isPlaying == true) {
						expBarParticles2.GetComponent<ParticleSystem> ().Stop ();
					}
				} else {
					if (!restartNotification.activeSelf) {
						// The drain is 1/(level/2) per second: 1 per second at level 2 and 0.5 per
						// second at level 4. The bar fills at 1000.
						GameData.experience -= 1f / (GameData.level / 2f) * Time.deltaTime;
						if (GameObject.Find ("Hearts").GetComponent<ParticleSystem> ().isPlaying == true) {
							GameObject.Find ("Hearts").GetComponent<ParticleSystem> ().Stop ();
						}
						if (expBarParticles2.GetComponent<ParticleSystem> ().isPlaying == false) {
							expBarParticles2.GetComponent<ParticleSystem> ().Play ();
						}
						if (expBarParticles.GetComponent<ParticleSystem> ().isPlaying == true) {
							expBarParticles.GetComponent<ParticleSystem> ().Stop ();
						}
					}
				}
			}
			if (restartNotification.activeSelf) {
				if (expBarParticles2.GetComponent<ParticleSystem> ().isPlaying == true) {
					expBarParticles2.GetComponent<ParticleSystem> ().Stop ();
				}
				if (expBarParticles.GetComponent<ParticleSystem> ().isPlaying == true) {
					expBarParticles.GetComponent<ParticleSystem> ().Stop ();
				}
			}
			// Looked up by name every frame, so an enemy torso object named "E_Torso" must exist
			// in Survival.
			EnemyFollowPart = GameObject.Find ("E_Torso");
			// The camera eases toward whichever side died, or toward the midpoint when both died,
			// at a factor of 5 × deltaTime. The midpoint branch stops once the camera x is exactly
			// 0. An active Backgrounds[2] keeps the camera still.
			if (Backgrounds[2].gameObject.activeSelf == false) {
				if (!Player.Dead && Enemy.Dead) {
					Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, EnemyFollowPart.transform.position, 5 * Time.deltaTime);
				}
				if (Player.Dead && !Enemy.Dead) {
					Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, PlayerFollowPart.transform.position, 5 * Time.deltaTime);
				}
				if (Player.Dead && Enemy.Dead) {
					if (Camera.main.transform.position.x != 0) {
						Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, Vector3.Lerp (EnemyFollowPart.transform.position, PlayerFollowPart.transform.position, 0.5f), 5 * Time.deltaTime);
					}
				}
			}
			// Whatever the follow did, height and depth are pinned to 5 and -10, so only x ever
			// moves.
			Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, 5, -10);
			// One-time rewards scale down with level as N/(level/2). A kill (N = 100) gives 200 at
			// level 1, 100 at level 2 and 50 at level 4. Disarming the enemy gives half of that,
			// and a bullet collision one and a half times that.
			if (Enemy.Dead && !Enemy.Innocent) {
				if (!CalculatedWin1) {
					GameData.experience += 100f / (GameData.level / 2f);
					CalculatedWin1 = true;
				}
			}
			if (!Enemy.Dead && Enemy.GunLost) {
				if (!CalculatedWin2) {
					GameData.experience += 50f/ (GameData.level / 2f);
					CalculatedWin2 = true;
				}
			}
			if (BulletsCollideHappened) {
				if (!CalculatedWin3) {
					GameData.experience += 150f / (GameData.level / 2f);
					// The collision reward also spawns a 200-fame token at the collision point and
					// adds 3 to the score.
					FameGainLoss (bulletLastPosition, 200, true);
					GameData.score += 3;
					CalculatedWin3 = true;
				}
			}
			// The bar width is experience over 1000: 500 experience draws it at half width.
			ExpBar.GetComponent<RectTransform> ().localScale = new Vector3 (GameData.experience / 1000, 1, 1);
			// The floor of 0.01 keeps experience positive, so the experience >= 0 test above stays
			// true and the bar never collapses to zero.
			if(GameData.experience <= 0.01f){
				GameData.experience = 0.01f;
			}
			// Level-up pauses the game, resets experience to 0.1 rather than carrying over the
			// excess, and raises the level by exactly one. A single frame can therefore never skip
			// a level. The game stays paused until IncreaseBulletSpeed or IncreaseLuckSkill calls
			// UnPause, or a level load (LoadingScreen.LoadLevel) does.
			if (GameData.experience >= 1000) {
				Analytics.CustomEvent ("Level Up", new Dictionary<string, object>
				{
					{ GameData.level.ToString (), GameData.nickname + " got level up."}
				});
				GameData.Pause ();
				GameData.experience = 0.1f;
				GameData.level += 1;
				LevelUpScreen.SetActive (true);
				LevelUpScreen.GetComponent<Animator> ().Play ("LvlUP");
				// The unlock messages match the gates elsewhere: ammo locks in OpenBulletShop at
				// levels 2, 5, 10 and 12, and the enemy pool in Awake at levels 4 and 7. Any other
				// level clears the text.
				if(GameData.level == 2){
					UnlockText.text = "RAZOR BULLETS UNLOCKED";
					UnlockBack.SetActive (true);
				} else if (GameData.level == 4){
					UnlockText.text = "ENEMY FRANK UNLOCKED";
					UnlockBack.SetActive (true);
				} else if (GameData.level == 5){
					UnlockText.text = "ABSORBING BULLETS UNLOCKED";
					UnlockBack.SetActive (true);
				} else if (GameData.level == 7){
					UnlockText.text = "ENEMY GILZA UNLOCKED";
					UnlockBack.SetActive (true);
				} else if (GameData.level == 10){
					UnlockText.text = "INSTANT BULLETS UNLOCKED";
					UnlockBack.SetActive (true);
				} else if (GameData.level == 12){
					UnlockText.text = "ANTIGRAVI BULLETS UNLOCKED";
					UnlockBack.SetActive (true);
				} else {
					UnlockText.text = string.Empty;
				}
				// Only English, Russian and Portuguese get a level line. Any other language
				// setting leaves LvlNum as it was, and Translate runs after it.
				if(GameData.language_settings == "English"){
					LvlNum.text = "YOU'RE NOW LEVEL " + GameData.level + "!";
				}else if(GameData.language_settings == "Russian"){
					LvlNum.text = "ПОЛУЧЕН УРОВЕНЬ " + GameData.level + "!";
				}else if(GameData.language_settings == "Portuguese"){
					LvlNum.text = "Você está" + " agora no" + " nível " + GameData.level + "!";
				}
				Translator.Translate ();
				// The HUD canvas stays hidden until IncreaseBulletSpeed or IncreaseLuckSkill turns
				// it back on.
				Canvas.SetActive (false);
			}
			if (Player.Dead) {
				if (!sentscore) {
					sentscore = true;
				}
				if(!CalculatedDeathFame){
					if(SceneManager.GetActiveScene ().name == "Survival"){
						// Dying costs 200 fame at once, at the player's body position, through the
						// loss branch of FameGainLoss.
						FameGainLoss (Player.Body.transform.position, 200, false);
					}
					CalculatedDeathFame = true;
				}
				// The restart timers are held at 1 while the player is dead, so no draw or
				// enemy-death restart can fire and the death screen takes over.
				InnocentTimer = 1;
				DrawTimer = 1;
				ResetTimer = 1;
				DeathScreenTimer -= Time.deltaTime;
				// This runs once, after DeathScreenTimer expires. For example, dying with score 42
				// against a high score of 30 sets high_score to 42, sets NewHiScore, and stores 42
				// as LastScore. Score, wave and difficulty are then zeroed, after their values
				// have been saved for a continue.
				if (DeathScreenTimer <= 0 && CalculatedDeath == false) {
					DeathFade.SetActive (true);
					DeathScreen.SetActive (true);
					Canvas.SetActive(false);
					difficultyToRestore = GameData.difficulty;
					waveToRestore = GameData.wave;
					GameData.difficulty = 0;
					GameData.deaths += 1;
					if(GameData.score > GameData.high_score){
						GameData.high_score = GameData.score;
						NewHiScore = true;
					}
					if(GameData.wave > GameData.high_wave){
						GameData.high_wave = GameData.wave;
					}
					PlayerPrefs.SetInt ("LastScore", GameData.score);
					GameData.score = 0;
					GameData.wave = 0;
					CalculatedDeath = true;
				}
			}
			// Rewritten every frame. The Portuguese record line also shrinks the font to 40.
			if(NewHiScore){
				if(GameData.language_settings == "English"){
					DeathScreenScore.text = "NEW HI-SCORE: " + GameData.high_score.ToString();
				}else if(GameData.language_settings == "Russian"){
					DeathScreenScore.text = "НОВЫЙ РЕКОРД: " + GameData.high_score.ToString();
				}else if(GameData.language_settings == "Portuguese"){
					DeathScreenScore.fontSize = 40;
					DeathScreenScore.text = "NOVA PONTUAÇÃO MÁXIMA: " + GameData.high_score.ToString();
				}
			} else {
				if(GameData.language_settings == "English"){
					DeathScreenScore.text = "SCORE: " + PlayerPrefs.GetInt ("LastScore").ToString();
				}else if(GameData.language_settings == "Russian"){
					DeathScreenScore.text = "ВАШ СЧЕТ: " + PlayerPrefs.GetInt ("LastScore").ToString();
				}else if(GameData.language_settings == "Portuguese"){
					DeathScreenScore.text = "SUA PONTUAÇÃO: " + PlayerPrefs.GetInt ("LastScore").ToString();
				}
			}
			// A score of zero or a score below the record shows white, and a score above the
			// record shows orange. A nonzero score exactly equal to the record keeps whatever
			// color it had.
			if (GameData.score == 0 || GameData.score < GameData.high_score) {
				Score.color = Color.white;
			}
			if (GameData.score > GameData.high_score) {
				Score.color = new Color (1, 0.569f, 0.157f);
			}
			Score.text = GameData.score.ToString ();
			Fame.text = GameData.fame_tokens.ToString ();
			// Reaction time counts from the enemy's decision until someone fires. It is shown to
			// four decimals only once the player has fired without a misfire.
			if(!Player.ShotMade && Enemy.DecisionMade && !Enemy.ShotMade){
				ReactionTimer += Time.deltaTime;
			} else {
				if (!Player.Misfired && Player.ShotMade && Enemy.DecisionMade) {
					Reaction.text = ReactionTimer.ToString ("0.0000");
				}
			}
			// Every player bullet is compared with every enemy bullet each frame. A pair within 5
			// units before any collision drops timeScale to 0.025, and any other pair lifts it
			// back to 1. Because pairs are visited in order, the last pair checked decides the
			// frame's time scale. A pause is never overridden.
			P_Bullets = GameObject.FindGameObjectsWithTag ("P_Bullet");
			E_Bullets = GameObject.FindGameObjectsWithTag ("E_Bullet");
			foreach (GameObject P_Bullet in P_Bullets){
				foreach (GameObject E_Bullet in E_Bullets){
					if(!BulletsCollideHappened && Vector3.Distance (P_Bullet.transform.position, E_Bullet.transform.position) <= 5){
						if(!GameData.pause){
							Time.timeScale = 0.025f;
						}
					} else {
						if(!GameData.pause){
							if(Time.timeScale < 1){
								Time.timeScale = 1f;
							}
						}
					}
				}
			}
			// After the first collision, the colliders of all bullet pairs present are ignored by
			// each other, so the remaining bullets pass through one another.
			if(BulletsCollideHappened){
				foreach (GameObject P_Bullet in P_Bullets){
					foreach (GameObject E_Bullet in E_Bullets){
						if(P_Bullet != null && E_Bullet != null){
							Physics2D.IgnoreCollision (P_Bullet.GetComponent<Collider2D> (), E_Bullet.GetComponent<Collider2D> ());
						}
					}
				}
			}
			// If the enemy fired at a non-innocent target and missed, and the player has not
			// fired, the duel restarts once EnemyMissedTimer runs out with both alive.
			if(!Enemy.Dead && Enemy.ShotMade && !Enemy.Innocent && !Player.ShotMade && !Player.Dead){
				EnemyMissedTimer -= Time.deltaTime;
				if(EnemyMissedTimer <= 0 && !Player.Dead && !Enemy.Dead){
					RestartLevel ();
				}
			}
			// InnocentTimer only runs after an innocent enemy has acted. Reaching 0 with both
			// alive also satisfies achievement 8 in the block above.
			if (Enemy.ShotMade && Enemy.Innocent) {
				InnocentTimer -= Time.deltaTime;

				// Sparing an innocent enemy pays 1 score and a 100-fame token after InnocentTimer,
				// then restarts. innocent_reward_paid stops the reward repeating every frame, because
				// RestartLevel only shows a notification and the scene stays loaded.
				if (InnocentTimer <= 0 && !Player.Dead && !Enemy.Dead && !innocent_reward_paid) {
					GameData.score += 1;
					if (Enemy != null) {
						FameGainLoss (Enemy.transform.position, 100, true);
					}
					RestartLevel ();

					// Looked up by name, so an object named "Cheer" with an AudioSource must be in
					// the scene.
					GameObject.Find ("Cheer").GetComponent<AudioSource> ().Play ();

					innocent_reward_paid = true;
				}
			}
			// A draw covers both having fired at a non-innocent target, both misfiring, either
			// side losing its gun, or the enemy misfiring before the player fires. DrawTimer then
			// restarts the duel if nobody has died.
			if((Player.ShotMade && Enemy.ShotMade && !Enemy.Innocent) || (Player.Misfired && Enemy.Misfired) ||Player.GunLost || Enemy.GunLost || (!Player.ShotMade && Enemy.Misfired)){
				DrawTimer -= Time.deltaTime;
				if(DrawTimer <= 0 && !Player.Dead && !Enemy.Dead){
					RestartLevel ();
				}
			}
			// After the enemy dies, ResetTimer gives the kill a moment on screen before the
			// restart notification appears.
			if(SceneManager.GetActiveScene ().name == "Survival" && Enemy.Dead){
				ResetTimer -= Time.deltaTime;
				if(ResetTimer <= 0){
					RestartLevel ();
				}
			}
		}
		// Escape, which is also the Android back button, loads level 1 from any scene.
		if (Input.GetKeyDown (KeyCode.Escape)) {
			GameObject.Find ("LoadingScreen").SendMessage ("LoadLevel", 1);
		}
		// A special ammo type that has run out falls back to default ammo every frame, in every
		// scene.
		if(GameData.equipped_ammo == "ExplosiveAmmo" && GameData.razor_ammo == 0){
			GameData.equipped_ammo = "DefaultAmmo";
		}
		if(GameData.equipped_ammo == "AbsorbingAmmo" && GameData.absorbing_ammo == 0){
			GameData.equipped_ammo = "DefaultAmmo";
		}
		if(GameData.equipped_ammo == "InstantAmmo" && GameData.instant_ammo == 0){
			GameData.equipped_ammo = "DefaultAmmo";
		}
		if(GameData.equipped_ammo == "AntigravAmmo" && GameData.antigravity_ammo == 0){
			GameData.equipped_ammo = "DefaultAmmo";
		}
		if(SceneManager.GetActiveScene ().name == "Survival"){
			FamePoints.text = GameData.fame_tokens.ToString ();
			ExplosiveAmmo.text = "X " + GameData.razor_ammo;
			AbsorbingAmmo.text = "X " + GameData.absorbing_ammo;
			InstantAmmo.text = "X " + GameData.instant_ammo;
			AntigravAmmo.text = "X " + GameData.antigravity_ammo;
			// The button label is written once per state through buy_lives_label_set and
			// continue_label_set. After that it is left alone, so the translated text Translator puts
			// there is not overwritten each frame.
			if(GameData.lives <= 0){
				if(!buy_lives_label_set){
					BuyLifeText.text = "BUY LIVES";
					BuyLifeTextShadow.text = "BUY LIVES";
					buy_lives_label_set = true;
				}
				Lifes.gameObject.SetActive (false);
				LifesShadow.gameObject.SetActive (false);
			} else {
				if(!continue_label_set){
					BuyLifeText.text = "CONTINUE";
					BuyLifeTextShadow.text = "CONTINUE";
					continue_label_set = true;
				}
				Lifes.gameObject.SetActive (true);
				LifesShadow.gameObject.SetActive (true);
				Lifes.text = "x" + GameData.lives;
				LifesShadow.text = "x" + GameData.lives;
			}
			// While the death screen is open and the label still holds one of the untranslated
			// English strings written above, Translate runs again.
			if(DeathScreen.activeSelf){
				if(BuyLifeText.text == "CONTINUE" || BuyLifeText.text == "BUY LIVES"){
					Translator.Translate ();
				}
			}
		}
		// In Bottles, death eases the camera toward the player's follow point, restores the ammo
		// type parked in Awake, and submits the bottles leaderboard once. Zeroing max_bottles
		// stops the submission from repeating on later frames.
		if(SceneManager.GetActiveScene ().name == "Bottles"){
			if(Player.Dead){
				Camera.main.transform.position = Vector3.Lerp (Camera.main.transform.position, PlayerFollowPart.transform.position, 0.5f * Time.deltaTime);
				Camera.main.transform.position = new Vector3 (Camera.main.transform.position.x, 5, -10);
				GameData.equipped_ammo = PlayerPrefs.GetString ("RememberAmmoType");
				if(GameData.max_bottles > 0){
					GameData.m_gameDataChilliConnect.LeaderboardsBottles ();
					GameData.max_bottles = 0;
				}
			}
		}
	}

	/// <summary>
	/// Shows the restart notification with the current level and difficulty. Update calls this on
	/// every frame once a restart timer has expired. The ammo counter is hidden on the first call,
	/// so the active-counter test limits Translate to one run.
	/// </summary>
	public void RestartLevel(){
		if(SceneManager.GetActiveScene ().name == "Survival"){
			Level.text = GameData.level.ToString();
			Difficulty.text = GameData.difficulty.ToString("0.00");
		}
		restartNotification.SetActive (true);
		if (CurrentAmmoCounter.gameObject.activeSelf) {
			Translator.Translate ();
		}
		CurrentAmmoCounter.gameObject.SetActive (false);
		CurrentAmmoName.gameObject.SetActive (false);
	}

	/// <summary>
	/// Counts a session and reloads level 2 for the next duel. It is called from the button and
	/// from the upward swipe in LateUpdate.
	/// </summary>
	public void NextDuelButton(){
		GameData.Sessions += 1;
		click.Play ();
		GameObject.Find ("LoadingScreen").SendMessage ("LoadLevel", 2);
	}

	/// <summary>
	/// The ammo locks open at levels 2, 5, 10 and 12. The ≥ tests reopen every earlier lock each
	/// time the shop opens.
	/// </summary>
	public void OpenBulletShop(){
		BulletShop.SetActive (true);
		Canvas.SetActive (false);
		click.Play ();
		if(GameData.level >= 2){
			Lock02.SetActive (false);
		}
		if(GameData.level >= 5){
			Lock05.SetActive (false);
		}
		if(GameData.level >= 10){
			Lock10.SetActive (false);
		}
		if(GameData.level >= 12){
			Lock12.SetActive (false);
		}
	}

	public void ChooseDefaultAmmo(){
		GameData.equipped_ammo = "DefaultAmmo";
		CloseBulletShop ();
	}

	/// <summary>
	/// Each purchase adds 10 rounds: razor for 100 tokens, absorbing for 200, instant for 500 and
	/// antigrav for 150. With too few tokens, nothing happens and no sound plays.
	/// </summary>
	public void BuyExplosiveBullet(){
		if(GameData.fame_tokens >= 100){
			click.Play ();
			GameData.fame_tokens -= 100;
			GameData.razor_ammo += 10;
		}
	}
	/// <summary>
	/// Equipping needs at least one round. Otherwise the shop stays open and the choice is ignored.
	/// </summary>
	public void ChooseExplosiveAmmo(){
		if(GameData.razor_ammo > 0){
			GameData.equipped_ammo = "ExplosiveAmmo";
			CloseBulletShop ();
		}
	}

	public void BuyAbsorbingBullet(){
		if(GameData.fame_tokens >= 200){
			click.Play ();
			GameData.fame_tokens -= 200;
			GameData.absorbing_ammo += 10;
		}
	}
	public void ChooseAbsorbingAmmo(){
		if(GameData.absorbing_ammo > 0){
			GameData.equipped_ammo = "AbsorbingAmmo";
			CloseBulletShop ();
		}
	}

	public void BuyInstantBullet(){
		if(GameData.fame_tokens >= 500){
			click.Play ();
			GameData.fame_tokens -= 500;
			GameData.instant_ammo += 10;
		}
	}
	public void ChooseInstantAmmo(){
		if(GameData.instant_ammo > 0){
			GameData.equipped_ammo = "InstantAmmo";
			CloseBulletShop ();
		}
	}	

	public void BuyAntigravAmmo(){
		if(GameData.fame_tokens >= 150){
			click.Play ();
			GameData.fame_tokens -= 150;
			GameData.antigravity_ammo += 10;
		}
	}
	public void ChooseAntigravAmmo(){
		if(GameData.antigravity_ammo > 0){
			GameData.equipped_ammo = "AntigravAmmo";
			CloseBulletShop ();
		}
	}

	/// <summary>
	/// Clears ammo_name_set so CountAmmo writes the new ammo name once, then restores the HUD and
	/// localizes the labels.
	/// </summary>
	public void CloseBulletShop(){
		purchaseSound.Play ();
		BulletShop.SetActive (false);
		Canvas.SetActive (true);
		ammo_name_set = false;
		CountAmmo ();
		Translator.Translate ();
	}

	/// <summary>
	/// The two level-up choices each add 1 to their skill, close the level-up screen, bring back
	/// the canvas and release the pause set at level-up.
	/// </summary>
	public void IncreaseBulletSpeed(){
		click.Play ();
		GameData.bullet_speed_augment += 1;
		LevelUpScreen.SetActive (false);
		Canvas.SetActive (true);
		GameData.UnPause ();	
	}

	public void IncreaseLuckSkill(){
		click.Play ();
		GameData.luck_augment += 1;
		LevelUpScreen.SetActive (false);
		Canvas.SetActive (true);
		GameData.UnPause ();	
	}

	/// <summary>
	/// Only shows the restart notification. The next duel loads when the player presses or swipes
	/// through NextDuelButton.
	/// </summary>
	public void PlayAgain() {
		click.Play ();
		RestartLevel ();
	}

	/// <summary>
	/// Saves device data, submits the high-score and max-wave leaderboards only when
	/// GameData.device_start_connected is set, then loads level 1.
	/// </summary>
	public void Quit() {
		if(GameObject.Find ("Click")){
			GameObject.Find ("Click").GetComponent<AudioSource>().Play ();
		}
		GameData.SaveDeviceData ();
		if (GameData.device_start_connected) {
			GameData.m_gameDataChilliConnect.LeaderboardsHighScore();
			GameData.m_gameDataChilliConnect.LeaderboardsMaxWave();
		}
		GameObject.Find ("LoadingScreen").SendMessage ("LoadLevel", 1);
		Dictionary<string, string> end_points = new Dictionary<string, string>();
		end_points.Add ("score", GameData.score.ToString());
		end_points.Add ("wave", GameData.wave.ToString());
		end_points.Add ("lives", GameData.lives.ToString());
	}

	/// <summary>
	/// Does nothing unless both labels are wired. The counter shows the equipped special ammo's
	/// count. A type that has run out is switched to default ammo on the same call, so for example
	/// instant ammo at 0 ends with a counter of "0" and an empty name.
	/// </summary>
	public void CountAmmo(){
		if (CurrentAmmoCounter != null && CurrentAmmoName != null) {
			CurrentAmmoCounter.text = string.Empty;
			if (GameData.equipped_ammo == "ExplosiveAmmo") {
				// ammo_name_set keeps the ammo name to one write per choice in the shop (CloseBulletShop
				// clears it). Default ammo clears the name.
				if (!ammo_name_set) {
					CurrentAmmoName.text = "RAZOR AMMO";
					ammo_name_set = true;
				}
				CurrentAmmoCounter.text = GameData.razor_ammo.ToString ();
			}
			if (GameData.equipped_ammo == "AbsorbingAmmo") {
				if (!ammo_name_set) {
					CurrentAmmoName.text = "ABSORBING AMMO";
					ammo_name_set = true;
				}
				CurrentAmmoCounter.text = GameData.absorbing_ammo.ToString ();
			}
			if (GameData.equipped_ammo == "InstantAmmo") {
				if (!ammo_name_set) {
					CurrentAmmoName.text = "INSTANT AMMO";
					ammo_name_set = true;
				}
				CurrentAmmoCounter.text = GameData.instant_ammo.ToString ();
			}
			if (GameData.equipped_ammo == "AntigravAmmo") {
				if (!ammo_name_set) {
					CurrentAmmoName.text = "ANTIGRAV AMMO";
					ammo_name_set = true;
				}
				CurrentAmmoCounter.text = GameData.antigravity_ammo.ToString ();
			}
			if(GameData.equipped_ammo == "ExplosiveAmmo" && GameData.razor_ammo == 0){
				GameData.equipped_ammo = "DefaultAmmo";
			}
			if(GameData.equipped_ammo == "AbsorbingAmmo" && GameData.absorbing_ammo == 0){
				GameData.equipped_ammo = "DefaultAmmo";
			}
			if(GameData.equipped_ammo == "InstantAmmo" && GameData.instant_ammo == 0){
				GameData.equipped_ammo = "DefaultAmmo";
			}
			if(GameData.equipped_ammo == "AntigravAmmo" && GameData.antigravity_ammo == 0){
				GameData.equipped_ammo = "DefaultAmmo";
			}
			if (GameData.equipped_ammo == "DefaultAmmo") {
				CurrentAmmoName.text = string.Empty;
			}
		}
	}

	/// <summary>
	/// A gain spawns a GainLoss clone at the given point, kicks it with a random impulse (x from -5
	/// to 5, y from 0.5 to 5), and hands the amount to its Token component without crediting
	/// GameData here. A loss subtracts the fame straight away and plays the "LostFame" animation
	/// when the Fame label is wired.
	/// </summary>
	public void FameGainLoss(Vector2 position, int fame, bool isGain){
		if(isGain){
			GameObject gainloss = Instantiate (GainLoss, position, GainLoss.transform.rotation);
			gainloss.SetActive (true);
			gainloss.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-5f,5f),UnityEngine.Random.Range(0.5f,5f)),ForceMode2D.Impulse);
			gainloss.GetComponent<Token> ().fame = fame;
		} else {
			if (Fame != null) {
				Fame.GetComponent<Animator> ().Play ("LostFame");
			}
			GameData.fame_tokens -= fame;
		}
	}
}
