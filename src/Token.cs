/*
 * Gives fame when the token's trigger is hit. Touching the floor, or the player outside the
 * Ragdoll scene, adds the token's own fame value. A player bullet adds a fixed 25 and unlocks
 * achievement 44. In either case it plays the Fame animation if that object exists, plays the coin
 * sound, spawns particles and destroys itself.
 */
using UnityEngine;

public class Token : MonoBehaviour {

	public int fame;
	public GameObject token_particles;

	void OnTriggerEnter2D(Collider2D coll) {
		// && binds tighter than ||, so a floor contact counts even in the Ragdoll scene.
		if (coll.tag == "Floor" || coll.tag == "Player" && UnityEngine.SceneManagement.SceneManager.GetActiveScene().name != "Ragdoll") {

			if (GameObject.Find ("Fame")) {
				GameObject.Find("Fame").GetComponent<Animator>().Play("GotFame");
			}

			GameObject.Find ("Coin").GetComponent<AudioSource>().Play();
			Instantiate (token_particles, transform.position, transform.rotation);
			GameData.fame_tokens += fame;
			GameData.fame_earned = GameData.fame_earned + fame;
			Destroy (this.gameObject);
		}

		if (coll.tag == "P_Bullet") {
			GameData.UnlockAchievement(44);
			GameData.fame_tokens += 25;
			GameData.fame_earned = GameData.fame_earned + 25;

			if (GameObject.Find ("Fame")) {
				GameObject.Find("Fame").GetComponent<Animator>().Play("GotFame");
			}

			GameObject.Find ("Coin").GetComponent<AudioSource> ().Play ();
			Instantiate (token_particles, transform.position, transform.rotation);
			Destroy (this.gameObject);
		}
	}
}
