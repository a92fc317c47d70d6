using UnityEngine;

public class P_Bullet : MonoBehaviour {
	const int HundredBottles = 100;

	public string ammo;

	void Start (){
		// The equipped trail is a child named after it; "Default" has none and keeps the plain trail.
		Transform trail = transform.Find (GameData.equipped_trail);
		if (trail != null) {
			trail.gameObject.SetActive (true);
		}
	}

	void OnTriggerEnter2D (Collider2D coll){
		Rules rules = FindObjectOfType<Rules> ();
		if (coll.tag == "E_Torso" || coll.tag == "E_Head" || coll.tag == "E_Leg" || coll.tag == "E_Hand") {
			rules.Enemy.Killed ();
			if (coll.tag == "E_Head") {
				rules.blewHead = true;
			}
			if (coll.tag == "E_Leg") {
				rules.blewLeg = true;
			}
			if (coll.tag == "E_Hand") {
				rules.blewHand = true;
			}
			if (ammo == "AbsorbingAmmo") {
				rules.absorbed = true;
			}
			if (ammo == "InstantAmmo") {
				rules.instantKill = true;
			}
			if (ammo == "AntigravAmmo") {
				rules.antigravKill = true;
			}
			Destroy (gameObject);
		} else if (coll.tag == "E_Pistol") {
			rules.Enemy.GunLost = true;
			rules.enemyPistol = true;
			Destroy (gameObject);
		} else if (coll.tag == "E_Bullet") {
			rules.BulletsCollideHappened = true;
			rules.bulletLastPosition = transform.position;
			Destroy (coll.gameObject);
			Destroy (gameObject);
		} else if (coll.tag == "Bottle") {
			// Bottles smashed after the player died are not counted: the Bottles board is already sent.
			if (!rules.Player.Dead) {
				GameData.max_bottles += 1;
				rules.smashedBottle = true;
				if (GameData.max_bottles >= HundredBottles) {
					rules.hitHundredBottles = true;
				}
			}
			Destroy (coll.gameObject);
			Destroy (gameObject);
		}
	}
}
