using UnityEngine;
using UnityEngine.SceneManagement;

public class Player : MonoBehaviour {
	const float MisfireChance = 0.2f;
	const float BulletSpeed = 30f;
	const float SpeedPerAugment = 3f;

	public bool Dead;
	public bool Misfired;
	public bool GunLost;
	public bool ShotMade;
	public GameObject Body;
	public GameObject muzzle;

	Rules rules;

	void Start (){
		rules = FindObjectOfType<Rules> ();
	}

	void Update (){
		// In Survival the player gets one shot per duel; elsewhere every tap fires. Nothing fires on the result or death screen.
		if (Input.GetMouseButtonDown (0) && !Dead && !GameData.pause && !(ShotMade && SceneManager.GetActiveScene ().name == "Survival")
			&& !rules.restartNotification.activeSelf && !rules.DeathScreen.activeSelf) {
			Shoot ();
		}
	}

	void Shoot (){
		ShotMade = true;
		GameData.shots_made += 1;
		// Each point of luck divides the misfire chance further: 10% at luck 1, 5% at luck 3.
		if (Random.Range (0f, 1f) < MisfireChance / (1 + GameData.luck_augment)) {
			Misfired = true;
			rules.Misfire.Play ();
		} else {
			rules.Shot.Play ();
			GameObject clone = Instantiate (rules.playerBullet, muzzle.transform.position, muzzle.transform.rotation);
			Vector2 aim = Camera.main.ScreenToWorldPoint (Input.mousePosition) - muzzle.transform.position;
			clone.GetComponent<Rigidbody2D> ().velocity = aim.normalized * (BulletSpeed + SpeedPerAugment * GameData.bullet_speed_augment);
			// The bullet keeps the ammo it was fired with, because spending the last round switches
			// the equipped ammo back to default before the bullet lands.
			clone.GetComponent<P_Bullet> ().ammo = GameData.equipped_ammo;
			if (GameData.equipped_ammo == "ExplosiveAmmo") {
				GameData.razor_ammo -= 1;
			} else if (GameData.equipped_ammo == "AbsorbingAmmo") {
				GameData.absorbing_ammo -= 1;
			} else if (GameData.equipped_ammo == "InstantAmmo") {
				GameData.instant_ammo -= 1;
			} else if (GameData.equipped_ammo == "AntigravAmmo") {
				GameData.antigravity_ammo -= 1;
			}
		}
		rules.CountAmmo ();
	}

	void OnTriggerEnter2D (Collider2D coll){
		if (coll.tag == "E_Bullet") {
			Dead = true;
		}
		if (coll.tag == "Bottle" && SceneManager.GetActiveScene ().name == "Bottles") {
			Dead = true;
			rules.bottleKill = true;
		}
	}
}
