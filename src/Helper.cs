using System.Collections;
using DG.Tweening;
using UnityEngine;

/// <summary>
/// Scene helper: plays sounds by object name, tweens the popup scale and holds the menu links.
/// </summary>
public class Helper : MonoBehaviour {

	public static Helper Instance;
	public string PolicyLink;
	public string MoreGameLink;

	void Awake () {
		Instance = this;
	}

	public void PlaySound (string soundName, float delay = 0) {
		StartCoroutine (Play (soundName, delay));
	}

	IEnumerator Play (string soundName, float delay) {
		if (delay > 0) {
			yield return new WaitForSeconds (delay);
		}
		GameObject.Find (soundName).GetComponent<AudioSource> ().Play ();
	}

	public void SetScale (string objName, float x, float y, float time, float delay) {
		GameObject.Find (objName).transform.DOScale (new Vector3 (x, y, 1), time).SetDelay (delay);
	}
}
