/*
 * Hitting it with a player bullet sets Rules.bulb_shot and hides it.
 */
using UnityEngine;

public class BulbBreak : MonoBehaviour {

	void OnTriggerEnter2D (Collider2D coll){
		if (coll.tag == "P_Bullet") {
			FindObjectOfType<Rules> ().bulb_shot = true;
			gameObject.SetActive (false);
		}
	}
}
