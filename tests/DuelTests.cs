using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Survival (scene 2) and Bottles (scene 4). Each scene's dice are fixed by seeding Random just before it loads; seeds:
/// 0 and 5 the enemy shoots the player, 1 a slow-motion duel, 2 and 13 an innocent, 4 a plain duel (its lowest decoration token at y < 0), 18 the enemy misfires,
/// 20 an innocent with one token in the air (and, in Bottles, 4 throws a bottle that a tap hits).</summary>
public class DuelTests
{
	/// <summary>
	/// Looked up on every use because each scene load brings a new Rules object. A reference kept
	/// across Load points at the old one, so the tests set r = R again after each load.
	/// </summary>
	static Rules R { get { return Object.FindObjectOfType<Rules>(); } }

	/// <summary>A fresh device at the menu as guest Johnny, then its first duel, tutorial still up.</summary>
	static Game Duel(int seed, bool online = false) { return Load(Menu(online), seed, "press PlaySurvival"); }

	static Game Menu(bool online)
	{
		Game game = new Game(online);
		game.Do("wait 1", "type guest_player_nickname Johnny", "press Okay");
		Assert.True(game.WaitFor(() => Game.Visible("main_menu"), 10));
		return game;
	}

	static Game Play(int seed, bool online = false) { Game game = Duel(seed, online); game.Do("press HideTutorial"); return game; }

	/// <summary>Loads the next scene by a button or swipe with the dice of the given seed.</summary>
	static Game Load(Game game, int seed, string command)
	{
		// Seed first, then the command. The scene rolls its dice as it loads, so seeding after the
		// command would leave them unfixed.
		Random.InitState(seed);
		game.Do(command, "wait 1");
		return game;
	}

	static void Until(Game game, string visible, float seconds = 15) { Assert.True(game.WaitFor(() => Game.Visible(visible), seconds), visible); }

	static int Board(Game game, string board)
	{
		// The board file is keyed by the CCId held in PlayerPrefs, so this only works after the
		// menu has stored one for the guest.
		JsonElement scores = JsonDocument.Parse(File.ReadAllText(game.Server)).RootElement.GetProperty("Boards").GetProperty(board);
		return scores.GetProperty(PlayerPrefs.GetString("CCId")).GetInt32();
	}

	[Fact]
	public void DuelKillGivesExperienceAndTheResultScreen()
	{
		Game game = Play(1);
		Rules r = R;
		Assert.Contains("Record=Johnny tries to beat the record.", game.Log.ToString());
		Assert.Equal(1, GameData.wave);
		// Difficulty is 1 + 0.25 × wave across these tests: 1.25 at wave 1, 1.5 at wave 2 and 1.75
		// at wave 3.
		Assert.Equal(1.25f, GameData.difficulty, 3);
		Assert.Equal("1", r.DeulNum.text);
		Assert.True(r.Enemies[0].activeSelf);
		Assert.Single(r.Backgrounds, b => b.activeSelf);
		Assert.True(r.WillHappen);
		Assert.True(game.WaitFor(() => r.Enemy.DecisionMade, 5));
		game.Do("wait 0.2", "tap E_Torso");
		// Read straight after the shot because time scale is back at 1 by the end of the round.
		bool slowMotion = game.WaitFor(() => Time.timeScale == 0.25f, 1);
		Until(game, "restartNotification");
		Assert.True(r.Enemy.Dead && !r.Player.Dead);
		Assert.Equal(1, GameData.kills);
		Assert.InRange(GameData.experience, 190, 201);
		Assert.InRange(float.Parse(r.Reaction.text), 0.15f, 0.5f);
		Assert.Equal("1.25", r.Difficulty.text);
		Assert.False(Game.Visible("CurrentAmmoCounter"));
		Assert.True(slowMotion, "a kill in a slow-motion duel drops time to 0.25");
		Assert.True(game.WaitFor(() => Time.timeScale == 1, 10));
	}

	[Fact]
	public void DeathRecordsTheRunAndContinueRestoresIt()
	{
		Game game = Play(2);
		Until(game, "restartNotification");
		Assert.Equal(1, GameData.score);
		Load(game, 0, "press NextDuelButton");
		Rules r = R;
		Until(game, "DeathScreen");
		Assert.True(r.Enemy.ShotMade && r.Player.Dead && !r.Enemy.Dead);
		Assert.False(Game.Visible("Canvas") || Game.Visible("restartNotification"));
		Assert.Equal(1, GameData.deaths);
		Assert.Equal(1, GameData.high_score);
		Assert.Equal(2, GameData.high_wave);
		Assert.Equal(1, PlayerPrefs.GetInt("LastScore"));
		Assert.Equal("NEW HI-SCORE: 1", r.DeathScreenScore.text);
		// After the high score, high wave and LastScore are recorded, the run's score, wave and
		// difficulty are reset to zero.
		Assert.Equal(0, GameData.score);
		Assert.Equal(0, GameData.wave);
		Assert.Equal(0, GameData.difficulty);
		Assert.Equal("CONTINUE", r.BuyLifeText.text);
		Load(game, 4, "press Continue");
		// Continue costs one of the 5 starting lives. It resumes at the wave after the recorded
		// high wave (2, so 3) with that wave's difficulty.
		Assert.Equal(4, GameData.lives);
		Assert.Equal(1, GameData.score);
		Assert.Equal(3, GameData.wave);
		Assert.Equal(1.75f, GameData.difficulty, 3);
		Assert.False(Game.Visible("DeathScreen"));
	}

	[Fact]
	public void NextDuelBySwipeAndButtonContinueBySwipeShopWithoutLives()
	{
		Game game = Play(4);
		game.Do("tap E_Torso");
		Until(game, "restartNotification");
		// A swipe with these arguments leaves the wave at 1, while the next one starts a duel.
		game.Do("swipe 300 340", "wait 0.5");
		Assert.Equal(1, GameData.wave);
		Load(game, 0, "swipe 300 360");
		Assert.Equal(2, GameData.wave);
		Assert.Equal(1.5f, GameData.difficulty, 3);
		Until(game, "DeathScreen");
		Load(game, 5, "swipe 200 300");
		Assert.Equal(1, GameData.Sessions);
		Assert.Equal(4, GameData.lives);
		Assert.Equal(3, GameData.wave);
		Until(game, "DeathScreen");
		// Set directly so the death screen offers BUY LIVES, and Continue opens the shop instead
		// of resuming.
		GameData.lives = 0;
		game.Do("wait 0.1");
		Assert.Equal("BUY LIVES", R.BuyLifeText.text);
		game.Do("press Continue", "wait 0.5");
		Assert.True(Game.Visible("shop"));
		Assert.True(Game.Visible("DeathScreen"));
		Assert.Equal(0, GameData.wave);
	}

	[Fact]
	public void SparedInnocentEnemyMissDrawAndKilledInnocent()
	{
		Game game = Play(13);
		Rules r = R;
		Until(game, "restartNotification");
		Assert.True(r.Enemy.Innocent && r.Enemy.ShotMade && !r.Enemy.Dead && !r.Player.Dead);
		Assert.Equal(1, GameData.score);
		game.Do("tap 640 360");
		Assert.Equal(0, GameData.shots_made);
		Assert.InRange(GameData.experience, 10, 100); // 21 a second at level 1, whatever the frame rate
		Load(game, 18, "press NextDuelButton");
		r = R;
		Until(game, "restartNotification");
		Assert.True(r.Enemy.Misfired && !r.Player.Dead && !r.Player.ShotMade);
		Load(game, 4, "press NextDuelButton");
		r = R;
		game.Do("tap E_Pistol");
		Until(game, "restartNotification");
		Assert.True(r.Enemy.GunLost && !r.Enemy.Dead && !r.Player.Dead);
		Load(game, 20, "press NextDuelButton");
		r = R;
		game.Do("tap E_Head");
		Until(game, "restartNotification");
		Assert.True(r.Enemy.Innocent && r.Enemy.Dead);
		Assert.Equal(1, GameData.innocents_died);
		Assert.Equal(0, GameData.kills);
		Assert.Equal(1, GameData.score);
	}

	[Fact]
	public void LevelUpAtAThousandChooseBulletSpeed()
	{
		Game game = Play(4);
		// 850 plus this kill crosses 1000. The level rises and the experience past 1000 is kept,
		// here 0.1.
		GameData.experience = 850;
		game.Do("tap E_Torso");
		Until(game, "LevelUpScreen");
		Assert.Equal(2, GameData.level);
		Assert.Equal(0.1f, GameData.experience, 3);
		Assert.True(GameData.pause);
		Assert.Equal("YOU'RE NOW LEVEL 2!", R.LvlNum.text);
		Assert.Equal("RAZOR BULLETS UNLOCKED", R.UnlockText.text);
		game.Do("press IncreaseBulletSpeed");
		Assert.Equal(2, GameData.bullet_speed_augment);
		Assert.False(GameData.pause || Game.Visible("LevelUpScreen"));
		Assert.True(Game.Visible("Canvas"));
	}

	[Fact]
	public void LevelUpThresholdsOneLevelAtATimeAndUnlocks()
	{
		Game game = Play(4);
		game.Do("tap E_Torso");
		Until(game, "restartNotification");
		// Just under 1000 does nothing. Exactly 1000 raises the level by one, here from 4 to 5.
		GameData.experience = 999.9f;
		game.Do("wait 0.1");
		Assert.Equal(1, GameData.level);
		GameData.level = 4;
		GameData.experience = 1000;
		game.Do("wait 0.1");
		Assert.Equal(5, GameData.level);
		Assert.Equal("ABSORBING BULLETS UNLOCKED", R.UnlockText.text);
		game.Do("press IncreaseLuckSkill");
		Assert.Equal(2, GameData.luck_augment);
		// Even 5000 raises only one level per check, from 5 to 6, not several.
		GameData.experience = 5000;
		game.Do("wait 0.1", "press IncreaseLuckSkill");
		Assert.Equal(6, GameData.level);
		Assert.Equal("", R.UnlockText.text);
		game.Do("press OpenBulletShop");
		Assert.False(Game.Visible("Lock02") || Game.Visible("Lock05"));
		Assert.True(Game.Visible("Lock10") && Game.Visible("Lock12"));
		GameData.experience = 1000;
		// Escape from a pending level-up must still reach the menu with pause off and time scale
		// back at 1.
		game.Do("wait 0.1", "key Escape", "wait 0.1");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.False(GameData.pause || Time.timeScale < 1);
	}

	[Fact]
	public void BulletShopBuysChoosesAndCountsAmmo()
	{
		Game game = Play(4);
		GameData.fame_tokens = 1000;
		game.Do("press OpenBulletShop");
		Assert.True(Game.Visible("BulletShop") && !Game.Visible("Canvas") && Game.Visible("Lock02"));
		game.Do("press BuyExplosiveBullet", "press BuyAntigravAmmo", "press BuyAbsorbingBullet", "press BuyInstantBullet", "wait 0.1");
		// 1000 − (100 + 150 + 200 + 500) = 50, using the prices checked in
		// ShopPricesWithTooFewTokens.
		Assert.Equal(50, GameData.fame_tokens);
		Assert.Equal(new[] { 10, 10, 10, 10 }, new[] { GameData.razor_ammo, GameData.antigravity_ammo, GameData.absorbing_ammo, GameData.instant_ammo });
		Assert.Equal("50", R.FamePoints.text);
		Assert.Equal("X 10", R.InstantAmmo.text);
		game.Do("press ChooseAbsorbingAmmo");
		Assert.Equal("AbsorbingAmmo", GameData.equipped_ammo);
		Assert.True(Game.Visible("Canvas") && !Game.Visible("BulletShop"));
		Assert.Equal("ABSORBING AMMO", R.CurrentAmmoName.text);
		game.Do("tap E_Torso");
		Assert.Equal(9, GameData.absorbing_ammo);
		Assert.Equal("9", R.CurrentAmmoCounter.text);
		Until(game, "restartNotification");
		Assert.True(R.absorbed);
	}

	[Fact]
	public void ShopPricesWithTooFewTokens()
	{
		Game game = Play(4);
		// Each price is tried one token short, which leaves the balance unchanged, then exact,
		// which leaves 0. The Explosive buttons act on razor_ammo, and cSnakes sets
		// bought_medusa_hat.
		foreach ((string buy, int price) in new[] { ("BuyExplosiveBullet", 100), ("BuyAntigravAmmo", 150), ("BuyAbsorbingBullet", 200), ("BuyInstantBullet", 500), ("cElfEars", 1000), ("cSnakes", 28000), ("cRainbowBullet", 5000) })
		{
			GameData.fame_tokens = price - 1;
			game.Do("press " + buy);
			Assert.Equal(price - 1, GameData.fame_tokens);
			GameData.fame_tokens = price;
			game.Do("press " + buy);
			Assert.Equal(0, GameData.fame_tokens);
		}
		Assert.True(Game.Visible("shop"));
		Assert.Equal("Yes", GameData.bought_elf_ears);
		Assert.Equal("Yes", GameData.bought_medusa_hat);
		Assert.Equal(10, GameData.razor_ammo);
		GameData.razor_ammo = 0;
		// With razor ammo at 0, choosing it keeps the bullet shop open and the ammo stays at
		// default.
		game.Do("press OpenBulletShop", "press ChooseExplosiveAmmo");
		Assert.True(Game.Visible("BulletShop"));
		Assert.Equal("DefaultAmmo", GameData.equipped_ammo);
	}

	[Fact]
	public void AmmoFallsBackToDefaultAtZero()
	{
		Game game = Play(4);
		GameData.razor_ammo = 1;
		game.Do("press OpenBulletShop", "press ChooseExplosiveAmmo");
		Assert.Equal("RAZOR AMMO", R.CurrentAmmoName.text);
		game.Do("tap E_Torso");
		Assert.Equal(0, GameData.razor_ammo);
		Assert.Equal("DefaultAmmo", GameData.equipped_ammo);
		Assert.Equal("", R.CurrentAmmoName.text);
		Until(game, "restartNotification");
		Assert.True(R.Enemy.Dead);
		GameData.antigravity_ammo = 0;
		GameData.equipped_ammo = "AntigravAmmo";
		game.Do("wait 0.1");
		Assert.Equal("DefaultAmmo", GameData.equipped_ammo);
	}

	static readonly string[] Hats = { "cElfEars", "cEars", "cPruzin", "cSantaHat", "cDiadema", "cHorseMask", "cWitchHat", "cGoldFp", "cTotemMask", "cAquaMask", "cHorns", "cRobot", "cSnakes" };
	static readonly string[] Worn = { "elfelf", "earsears", "pruzinpruzin", "santasanta", "diadia", "horhor", "witchwitch", "gol1", "totmsk", "aquams", "horn", "robo", "snake" };
	static readonly string[] Trails = { "cRainbowBullet", "cHeartBullet", "cShadowBullet" };

	[Fact]
	public void CustomizeBuysEveryHatAndTrailAtItsPrice()
	{
		Game game = Play(4);
		// Exactly the total price of all thirteen hats and three trails, so buying each once ends
		// at 0.
		GameData.fame_tokens = 195000;
		game.Do("press ShowHideCustomize");
		Assert.True(Game.Visible("Customize") && !Game.Visible("buylivescont"));
		foreach (string item in Hats.Concat(Trails)) game.Do("press " + item);
		Assert.Equal(0, GameData.fame_tokens);
		Assert.False(Game.Visible("elftext") || Game.Visible("snakestext") || Game.Visible("shadowtext"));
		// Buying an item does not put it on.
		Assert.DoesNotContain(Worn, Game.Visible);
		game.Do("press cWitchHat", "press cHeartBullet");
		Assert.True(Game.Visible("witchwitch") && Game.Visible("witchwitch2"));
		Assert.Equal("HeartBullet", GameData.equipped_trail);
		Load(game, 4, "press NextDuelButton");
		Assert.True(Game.Visible("witchwitch"));
		game.Do("tap E_Torso");
		Assert.True(Game.Visible("HeartBullet") && !Game.Visible("ShadowBullet"));
	}

	[Fact]
	public void OneHatAtATimeAndTrailsExclusive()
	{
		Game game = Play(4);
		GameData.fame_tokens = 195000;
		foreach (string item in Hats.Concat(Trails)) game.Do("press " + item);
		for (int i = 0; i < Hats.Length; i++)
		{
			game.Do("press " + Hats[i]);
			Assert.Equal(new[] { Worn[i] }, Worn.Where(Game.Visible));
		}
		// Pressing the hat already worn takes it off, leaving none.
		game.Do("press cSnakes");
		Assert.DoesNotContain(Worn, Game.Visible);
		// Reversed so Rainbow is pressed last. Each trail pressed replaces the one before, and
		// pressing the equipped trail again goes back to Default.
		foreach (string trail in Trails.Reverse()) game.Do("press " + trail);
		Assert.Equal("RainbowBullet", GameData.equipped_trail);
		Assert.Equal("No", PlayerPrefs.GetString("ShadowBulletEnabled"));
		game.Do("press cRainbowBullet");
		Assert.Equal("Default", GameData.equipped_trail);
	}

	[Fact]
	public void InAppPurchasesCreditOnlyWhenPaid()
	{
		Game game = Play(4);
		int fame = GameData.fame_tokens;
		Assert.Contains("Purchase of fame_5000 failed", game.Do("press BuyIAP 2", "wait 0.1"));
		Assert.Equal(fame, GameData.fame_tokens);
		Assert.Equal(5, GameData.lives);
		try
		{
			// Static switch, reset in finally so that later tests see unpaid purchases again.
			UnityEngine.Purchasing.StoreController.Paying = true;
			game.Do("press BuyIAP 1", "press BuyIAP 2", "press BuyIAP 3", "press BuyIAP 4", "press BuyIAP 5", "wait 0.1");
		}
		finally { UnityEngine.Purchasing.StoreController.Paying = false; }
		Assert.Equal(10, GameData.lives);
		Assert.Equal(fame + 135000, GameData.fame_tokens);
		// A fresh start reloads the stored values, so this checks the credit was saved and not
		// just held in memory.
		game.Start();
		Assert.Equal(fame + 135000, GameData.fame_tokens);
	}

	[Fact]
	public void TutorialOnceThenHidden()
	{
		Game game = Duel(4);
		Assert.True(Game.Visible("tutorial"));
		game.Do("wait 5");
		Assert.False(R.Enemy.DecisionMade);
		Assert.Equal(0, GameData.fame_tokens);
		game.Do("press HideTutorial");
		Assert.False(Game.Visible("tutorial") || GameData.pause);
		Assert.Equal("True", GameData.m_TutorialShown);
		game.Do("tap E_Torso");
		Until(game, "restartNotification");
		Load(game, 4, "press NextDuelButton");
		Assert.False(Game.Visible("tutorial") || GameData.pause);
	}

	[Fact]
	public void FameTokenShotThenFallsToFloorAndLostOnDeath()
	{
		Game game = Play(20);
		Assert.Equal(0, GameData.fame_tokens);
		game.Do("tap token(Clone)", "wait 1");
		Assert.Equal(25, GameData.fame_tokens);
		Assert.Equal(1, GameData.achievements_progress[44]);
		Until(game, "restartNotification");
		Assert.True(game.WaitFor(() => GameData.fame_tokens == 125, 5));
		Load(game, 0, "press NextDuelButton");
		Until(game, "DeathScreen");
		// From 125 before the death to −75 after: the death takes 200, even if that leaves the
		// balance below zero.
		Assert.Equal(-75, GameData.fame_tokens);
	}

	[Fact]
	public void AchievementsUnlockedInPlayAreKept()
	{
		Game game = Play(4);
		game.Do("tap E_Torso");
		Until(game, "restartNotification");
		Assert.Equal(1, GameData.achievements_progress[2]);
		Assert.Equal(1, PlayerPrefs.GetInt("AchievementProgress_2"));
		Assert.Equal(0, GameData.achievements_progress[8]);
	}

	[Fact]
	public void QuitSavesAndSendsHighScoreAndMaxWave()
	{
		Game game = Play(2, online: true);
		Until(game, "restartNotification");
		Load(game, 0, "press NextDuelButton");
		Until(game, "DeathScreen");
		game.Do("press Quit", "wait 1");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
		Assert.Equal(1, Board(game, "HighScore"));
		Assert.Equal(2, Board(game, "MaxWave"));
		game.Start().Do("wait 1");
		Assert.Equal(new[] { 1, 2, 1 }, new[] { GameData.high_score, GameData.high_wave, GameData.deaths });
	}

	[Fact]
	public void WatchVideoButtonOnlyWhenAnAdIsReady()
	{
		Game game = Play(0);
		Until(game, "DeathScreen");
		game.Do("wait 0.5");
		Assert.False(Game.Visible("watchVideoForLives"));
		try
		{
			// Static flag, reset in finally so that later tests see no ad ready.
			UnityEngine.Advertisements.Advertisement.ready = true;
			game.Do("wait 0.1");
			Assert.True(Game.Visible("watchVideoForLives"));
		}
		finally { UnityEngine.Advertisements.Advertisement.ready = false; }
	}

	[Fact]
	public void BottlesThrownShotCountedDeathSlowMotionRetryAndBoardOnce()
	{
		Game game = Menu(online: true);
		GameData.razor_ammo = 5;
		GameData.equipped_ammo = "ExplosiveAmmo";
		Random.InitState(4);
		game.Do("press PlayBottles", "wait 0.1");
		Rules r = R;
		Assert.Equal("DefaultAmmo", GameData.equipped_ammo);
		GameObject bottle = null;
		// Polls up to 90 steps of 0.033 s, about 3 s, for a thrown bottle between x 3 and 10. The
		// !bottle check relies on GameObject's bool conversion.
		for (int frame = 0; frame < 90 && !bottle; frame++)
			if (!(bottle = GameObject.FindGameObjectsWithTag("Bottle").FirstOrDefault(b => b.transform.position.x > 3 && b.transform.position.x < 10))) game.Do("wait 0.033");
		Rigidbody2D body = bottle.GetComponent<Rigidbody2D>();
		Assert.Contains(bottle.transform.localScale.x, new[] { 1f, 2f, 3f });
		// A scale-1 bottle has mass 3, while the larger ones have 3.5.
		Assert.Equal(bottle.transform.localScale.x == 1 ? 3 : 3.5f, body.mass);
		Assert.True(body.velocity.x < 0 && !body.isKinematic);
		// The tap needs screen pixels, so the bottle is mapped through the camera and truncated to
		// whole pixels.
		Vector3 at = Camera.main.WorldToScreenPoint(bottle.transform.position);
		game.Do("tap " + (int)at.x + " " + (int)at.y);
		Assert.True(game.WaitFor(() => Time.timeScale == 0.05f, 1));
		Assert.True(game.WaitFor(() => GameData.max_bottles == 1, 5));
		Assert.True(game.WaitFor(() => Time.timeScale == 1, 1)); // the near pair is gone
		Assert.Equal(1, GameData.achievements_progress[24]);
		Assert.True(game.WaitFor(() => r.Player.Dead, 30));
		Assert.True(r.bottleKill);
		Assert.Equal(0.5f, Time.timeScale);
		Assert.False(Game.Visible("repeat_canvas"));
		Until(game, "repeat_canvas", 10);
		// A bottle and bullet made after the round has ended must not add to the count.
		// max_bottles stays at 0 and the board keeps 1.
		GameObject late = Object.Instantiate(Object.FindObjectOfType<ThrowingBottles>().bottleToClone, new Vector3(10, 5), Quaternion.identity);
		Object.Instantiate(r.playerBullet, late.transform.position, Quaternion.identity);
		game.Do("wait 0.1");
		Assert.Equal("ExplosiveAmmo", GameData.equipped_ammo);
		Assert.Equal(0, GameData.max_bottles);
		Assert.Equal(1, Board(game, "Bottles"));
		// The prefix must match the logged text letter for letter. Exactly one line shows the
		// score was sent only once.
		Assert.Single(game.Log.ToString().Split('\n'), line => line.StartsWith("New score was succesfully added"));
		game.Do("press Restart", "wait 0.5");
		Assert.Equal("Bottles", SceneManager.GetActiveScene().name);
		Assert.False(Game.Visible("repeat_canvas"));
		game.Do("press QuitToMenu", "wait 0.5");
		Assert.Equal("Menu", SceneManager.GetActiveScene().name);
	}
}
