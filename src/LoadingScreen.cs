/*
 * Survives scene changes and loads a scene by build index, unpausing first.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LoadingScreen : MonoBehaviour {

	void Awake (){
		DontDestroyOnLoad (gameObject);
	}

	public void LoadLevel (int level){
		GameData.UnPause ();
		SceneManager.LoadScene (level, LoadSceneMode.Single);
	}
}
