/*
 * Shows a banner and slides DepthMask to x 3.15 over three seconds after a one-second delay. After
 * three seconds it shows an interstitial, and one second later it loads the scene named by
 * GetName._currentObj. Null or empty loads 2_selection, and a name outside the listed scenes loads
 * nothing.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class Loading : MonoBehaviour {

	// Use this for initialization
	void Start () {
		Mediation.Instance.ShowBanner ();
		GameObject.Find ("DepthMask").transform.DOMoveX (3.15f, 3f, false).SetEase (Ease.Linear).SetDelay(1f);
		print (GetName._currentObj);
		StartCoroutine (Load ());
	}
	
	IEnumerator Load(){
		yield return new WaitForSeconds (3f);
		Mediation.Instance.ShowInterstitial ();
		yield return new WaitForSeconds (1f);
		// The null and empty test comes first, so an unset name falls back to the selection scene.
		if (GetName._currentObj == string.Empty || GetName._currentObj == null) {
			SceneManager.LoadSceneAsync ("2_selection");
		}
		if(GetName._currentObj == "3_GamePlay_Factory_1"){
			SceneManager.LoadSceneAsync ("3_GamePlay_Factory_1");
		}
		if(GetName._currentObj == "3_GamePlay_Factory_2"){
			SceneManager.LoadSceneAsync ("3_GamePlay_Factory_2");
		}
		if(GetName._currentObj == "3_GamePlay_Factory_3"){
			SceneManager.LoadSceneAsync ("3_GamePlay_Factory_3");
		}
		if(GetName._currentObj == "3_GamePlay_Factory_4"){
			SceneManager.LoadSceneAsync ("3_GamePlay_Factory_4");
		}
		if(GetName._currentObj == "3_GamePlay_Factory_5"){
			SceneManager.LoadSceneAsync ("3_GamePlay_Factory_5");
		}
		if(GetName._currentObj == "3_0_DesignGamePlay"){
			SceneManager.LoadSceneAsync ("3_0_DesignGamePlay");
		}
	}
}
