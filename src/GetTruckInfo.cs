/*
 * Counts the packets a truck takes on and sends the truck off when it is full. Capacity comes from
 * the name of the parent's sprite and is refreshed every second. That refresh also sets the
 * fill-bar step and the label showing packets left and the payout. Each packet contact raises
 * packCcounter, grows the bar and shakes the truck. When the count equals capacity, the truck
 * tweens away and back, the payout is queued on a coinController, and SetPackCounter carries any
 * extra packets into the next load. At start, each unit under UnitController gets its truck sprite
 * from a saved PlayerPrefs path for the current factory scene.
 */
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GetTruckInfo : MonoBehaviour {

	/// <summary>
	/// While false, the next resetTruckCapacity call empties the fill bar, zeroes packCcounter and
	/// sets this back to true.
	/// </summary>
	public bool truck_flag = true;
	/// <summary>
	/// Packets in the current load. It can pass capacity while the truck is driving off, because
	/// contacts still count until SetPackCounter subtracts capacity.
	/// </summary>
	public int packCcounter;
	/// <summary>
	/// Packets per load, taken from the parent sprite name in resetTruckCapacity.
	/// </summary>
	private int capacity;
	private int _cChecker;
	/// <summary>
	/// Holds 10/capacity and is only read by the print in OnTriggerEnter.
	/// </summary>
	private float part;

	// Use this for initialization
	void Start () {
		// Called once directly so capacity and the label are set at once, since the repeating call
		// below first runs after one second.
		resetTruckCapacity ();
		// Re-reading every second lets a sprite swap on the parent change capacity and the label
		// within a second.
		InvokeRepeating ("resetTruckCapacity", 1f, 1f);
		ResetTrucks ();
	}

	/// <summary>
	/// For each child of UnitController, reads the key made of the child's name plus "Factory_N"
	/// for the active scene. An empty value loads truck/truck_1; any other value is used as a
	/// Resources path for the sprite at child path 0/5/4.
	/// </summary>
	void ResetTrucks(){
		
		// GameObject.Find runs again on every pass and in each branch, so the loop bound and each
		// lookup query the scene afresh.
		for(int i = 0; i<GameObject.Find("UnitController").transform.childCount;i++){
			//-- factory_4
			if(SceneManager.GetActiveScene().name == "3_GamePlay_Factory_4"){
				if (PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_4") == null || PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_4") == string.Empty) {
					GameObject.Find ("UnitController").transform.GetChild(i).GetChild (0).GetChild (5).GetChild (4).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("truck/truck_1");
				} else {
					GameObject.Find ("UnitController").transform.GetChild(i).GetChild (0).GetChild (5).GetChild (4).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_4"));
				}
			}

			//--- factory_1
			if(SceneManager.GetActiveScene().name == "3_GamePlay_Factory_1"){
				if (PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_1") == null || PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_1") == string.Empty) {
					GameObject.Find ("UnitController").transform.GetChild(i).GetChild (0).GetChild (5).GetChild (4).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("truck/truck_1");
				} else {
					GameObject.Find ("UnitController").transform.GetChild(i).GetChild (0).GetChild (5).GetChild (4).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_1"));
				}
			}

			//--- factory_2
			if(SceneManager.GetActiveScene().name == "3_GamePlay_Factory_2"){
				if (PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_2") == null || PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_2") == string.Empty) {
					GameObject.Find ("UnitController").transform.GetChild(i).GetChild (0).GetChild (5).GetChild (4).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("truck/truck_1");
				} else {
					GameObject.Find ("UnitController").transform.GetChild(i).GetChild (0).GetChild (5).GetChild (4).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_2"));
				}
			}

			//--- factory_3
			if(SceneManager.GetActiveScene().name == "3_GamePlay_Factory_3"){
				if (PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_3") == null || PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_3") == string.Empty) {
					GameObject.Find ("UnitController").transform.GetChild(i).GetChild (0).GetChild (5).GetChild (4).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("truck/truck_1");
				} else {
					GameObject.Find ("UnitController").transform.GetChild(i).GetChild (0).GetChild (5).GetChild (4).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_3"));
				}
			}

			//--- factory_5
			if(SceneManager.GetActiveScene().name == "3_GamePlay_Factory_5"){
				// A scene name outside these five matches no branch and leaves every sprite as set
				// in the scene.
				if (PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_5") == null || PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_5") == string.Empty) {
					GameObject.Find ("UnitController").transform.GetChild(i).GetChild (0).GetChild (5).GetChild (4).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>("truck/truck_1");
				} else {
					GameObject.Find ("UnitController").transform.GetChild(i).GetChild (0).GetChild (5).GetChild (4).GetComponent<SpriteRenderer> ().sprite = Resources.Load<Sprite>(PlayerPrefs.GetString (GameObject.Find ("UnitController").transform.GetChild (i).name + "Factory_5"));
				}
			}
		}
	}
		
	// Update is called once per frame
	void Update () {
		
	}

	/// <summary>
	/// Both this object and the other collider must carry the packet tag; any other contact is
	/// ignored.
	/// </summary>
	void OnTriggerEnter(Collider other){
		// Only a packet hitting another packet counts; the collider is disabled until WaitToEnable
		// so one contact is not counted again during the shake.
		if(gameObject.tag == "packet" && other.gameObject.tag == "packet"){
			GameObject.Find ("s_coinbell").GetComponent<AudioSource> ().Play ();
			print ("c + "+part);
			gameObject.GetComponent<BoxCollider> ().enabled = false;
			// Grows the bar by 1/capacity per packet, so after capacity packets it reaches 1 more
			// than it started; with truck_1 each packet adds 0.1.
			gameObject.transform.parent.GetChild(0).GetChild(0).transform.localScale = new Vector2(gameObject.transform.parent.GetChild(0).GetChild(0).transform.localScale.x + (float)1 / capacity, gameObject.transform.parent.GetChild(0).GetChild(0).transform.localScale.y);
			// Shakes the truck for 0.3 seconds as feedback. It moves the parent, not the packet.
			gameObject.transform.parent.transform.DOShakePosition (.3f, .3f, 1, 90, false).SetEase (Ease.Linear);
			// Turns the collider back on after one second; see WaitToEnable.
			StartCoroutine (WaitToEnable());
			packCcounter += 1;
			// Label shows packets left and the payout capacity*50 + capacity + 300; for truck_1
			// that is "9 |810" after the first packet.
			gameObject.transform.parent.GetChild(0).GetChild(1).GetComponent<tk2dTextMesh>().text = (capacity - packCcounter).ToString() + " |" + ((capacity*5*10)+(capacity+300)).ToString();

			// Equality test: if capacity drops below the current count after a sprite swap, this load
			// never completes.
			if(packCcounter == capacity){
				// The first tween starts after 1 s and reaches the drive-off point at 1.5 s, where
				// it calls SetPackCounter. The second starts at 2 s and brings the truck back in
				// 0.5 s. Packets arriving in between still add to packCcounter.
				gameObject.transform.parent.DOLocalMove (new Vector2 (40.43f, -8.74f), 0.5f, false).OnComplete(() => SetPackCounter()).SetDelay(1f);
				gameObject.transform.parent.DOLocalMove (new Vector2 (13.87f, -3.9f), 0.5f, false).SetEase (Ease.Linear).SetDelay (2f);

				Helper.Instance.PlaySound ("s_coin");
				Helper.Instance.PlaySound ("s_coinbell", 0.3f);
				GameObject.Find ("s_truck_go").GetComponent<AudioSource> ().Play ();

				// gm is the parent's parent; its own parent's first child holds the coinController
				// that receives the payout.
				GameObject gm = gameObject.transform.parent.gameObject.transform.parent.gameObject;
				print (gm.name);

				// Queues the same payout the label shows, e.g. 810 for truck_1. The count is
				// raised with it so the list length and count stay in step.
				gm.transform.parent.GetChild (0).GetComponent<coinController> ().coinArray.Add (((capacity*5*10)+(capacity+300)));
				gm.transform.parent.GetChild (0).GetComponent<coinController> ().count += 1;
				gm.transform.parent.GetChild (0).transform.GetChild (3).GetComponent<ParticleSystem> ().Play ();
				// Shows the coin total stored in PlayerPrefs. The payout just queued is not added
				// to that value here.
				GameObject.Find ("coin_text").GetComponent<UnityEngine.UI.Text> ().text = PlayerPrefs.GetInt ("coin") + "";
			}
		}

	}

	/// <summary>
	/// Runs when the truck reaches its drive-off point; packets that arrived after the load was full
	/// carry over to the next load.
	/// </summary>
	void SetPackCounter(){
		
		// Scale is computed before the subtraction. With capacity 10 and 12 packets counted, the
		// bar becomes 0.2 and the count becomes 2.
		gameObject.transform.parent.GetChild(0).GetChild(0).transform.localScale = new Vector2((float)(packCcounter - capacity) / capacity, 1);

		packCcounter -= capacity;
	}

	/// <summary>
	/// Waits one second, then re-enables the box collider disabled in OnTriggerEnter, so contacts
	/// are counted at most once per second.
	/// </summary>
	IEnumerator WaitToEnable(){
		yield return new WaitForSeconds (1f);
		gameObject.GetComponent<BoxCollider> ().enabled = true;
	}

	/// <summary>
	/// Capacity comes from the parent sprite name; an unlisted name keeps the previous capacity,
	/// which is 0 before any match and would give a divide-by-zero.
	/// </summary>
	void resetTruckCapacity (){
		// Separate ifs compare the exact sprite name, so only the matching name sets capacity,
		// e.g. truck_3 gives 20.
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_1"){
			capacity = 10;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_2"){
			capacity = 15;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_3"){
			capacity = 20;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_4"){
			capacity = 35;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_5"){
			capacity = 40;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_6"){
			capacity = 45;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_7"){
			capacity = 50;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_8"){
			capacity = 65;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_9"){
			capacity = 70;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_10"){
			capacity = 75;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_11"){
			capacity = 100;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_12"){
			capacity = 105;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_13"){
			capacity = 120;
		}
		if(gameObject.transform.parent.GetComponent<SpriteRenderer> ().sprite.name == "truck_14"){
			// truck_14 maps to 25, so capacity does not rise with the number in the name.
			capacity = 25;
		}
		// Clearing happens after capacity is set, so the label below shows the full capacity as
		// remaining.
		if (!truck_flag) {
			gameObject.transform.parent.GetChild(0).GetChild(0).transform.localScale = new Vector2(0, gameObject.transform.parent.GetChild(0).GetChild(0).transform.localScale.y);
			truck_flag = true;
			packCcounter = 0;
		}

		// Integer division: 10/capacity is 1 for truck_1 and 0 for every larger capacity, before
		// the float conversion.
		part = 10/capacity;

		// Same label formula as in OnTriggerEnter; for truck_2 with no packets it reads "15
		// |1065".
		gameObject.transform.parent.GetChild(0).GetChild(1).GetComponent<tk2dTextMesh>().text = (capacity - packCcounter).ToString() + " |" + ((capacity*5*10)+(capacity+300)).ToString();
	}
}
