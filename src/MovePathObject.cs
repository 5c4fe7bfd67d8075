/*
 * Moves this object along the iTween path box1 at speed 4, looping endlessly after delay seconds.
 */
using UnityEngine;

public class MovePathObject : MonoBehaviour {

	public float delay=0f;
	
	void Start () {
		iTween.MoveTo(gameObject,iTween.Hash("path",iTweenPath.GetPath("box1"),"speed",4,"easetype",iTween.EaseType.linear,"delay",delay,"looptype",iTween.LoopType.loop));
		
	}
	
	void Update () {
	
	}
}
