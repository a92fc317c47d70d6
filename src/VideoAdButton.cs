/*
 * Reports whether the default Unity Ads placement has an ad ready.
 */
using UnityEngine;
using UnityEngine.Advertisements;

public class VideoAdButton : MonoBehaviour {

	public bool IsVidReady (){
		return Advertisement.IsReady ();
	}
}
