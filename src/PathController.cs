/*
 * Component whose Start and Update are empty; it does nothing.
 */
using UnityEngine;

public class PathController : MonoBehaviour {
	void Start () {
		
		
	}
	
	
	void Update () {
		
	}
}
