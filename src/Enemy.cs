/*
 * Runs one enemy's side of a duel. After a random wait of 1 to 4 seconds it makes its decision.
 * After a further delay that shrinks with difficulty, it takes its only shot at the player's
 * current position. Killed records its death once, as a kill or, for an innocent, as an innocent
 * death.
 */
using UnityEngine;

public class Enemy : MonoBehaviour {
	const float InnocentChance = 0.1f;
	const float MisfireChance = 0.1f;
	const float MinWait = 1f;
	const float MaxWait = 4f;
	const float ShotDelay = 2f;
	const float BulletSpeed = 30f;

	public bool Dead;
	public bool Misfired;
	public bool GunLost;
	public bool Innocent;
	public bool ShotMade;
	public bool DecisionMade;
	public GameObject bullet;
	public GameObject muzzle;

	Player player;
	float timer;

	void Start (){
		player = FindObjectOfType<Player> ();
		Innocent = Random.Range (0f, 1f) < InnocentChance;
		timer = Random.Range (MinWait, MaxWait);
	}

	void Update (){
		// A random wait, then the decision, then a shot after a delay that shrinks with
		// difficulty: 1.6 s at 0.25, 0.22 s at 8.
		if (!Dead && !GunLost && !ShotMade && !GameData.pause) {
			timer -= Time.deltaTime;
			if (timer <= 0) {
				if (!DecisionMade) {
					DecisionMade = true;
					timer = ShotDelay / (1 + GameData.difficulty);
				} else {
					Shoot ();
				}
			}
		}
	}

	void Shoot (){
		ShotMade = true;
		// Innocents, about one enemy in ten, and misfires, one shot in ten, still set ShotMade but
		// release no bullet.
		if (!Innocent) {
			if (Random.Range (0f, 1f) < MisfireChance) {
				Misfired = true;
			} else {
				GameObject clone = Instantiate (bullet, muzzle.transform.position, muzzle.transform.rotation);
				Vector2 aim = player.transform.position - muzzle.transform.position;
				clone.GetComponent<Rigidbody2D> ().velocity = aim.normalized * BulletSpeed;
			}
		}
	}

	public void Killed (){
		if (!Dead) {
			Dead = true;
			if (Innocent) {
				GameData.innocents_died += 1;
			} else {
				GameData.kills += 1;
			}
		}
	}
}
