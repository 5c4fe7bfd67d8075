using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Queue of full trucks' payouts, added to the saved "coin" total on the next frame.
/// </summary>
public class coinController : MonoBehaviour {

	public List<int> coinArray = new List<int> ();
	public int count;

	void Update () {
		if (count == 0) {
			return;
		}
		int coin = PlayerPrefs.GetInt ("coin");
		foreach (int payout in coinArray) {
			coin += payout;
		}
		PlayerPrefs.SetInt ("coin", coin);
		coinArray.Clear ();
		count = 0;
		GameObject.Find ("coin_text").GetComponent<UnityEngine.UI.Text> ().text = coin + "";
	}
}
