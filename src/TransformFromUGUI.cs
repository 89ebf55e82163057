/*
 * One second after Start, places this object at root's world position plus fixPosition, scaled per
 * axis by its own local scale and written as a local position. Example: root at (2,0,0),
 * fixPosition (0,1,0) and scale 2 give (4,2,0).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TransformFromUGUI : MonoBehaviour {
    [SerializeField]
	private Transform root;

    [SerializeField]
    private Vector3 fixPosition;
    
    void Start()
    {
		StartCoroutine (this.InitEndofFrame ());
    }
    
	private IEnumerator InitEndofFrame(){
		yield return new WaitForSeconds (1f);
		Vector3 changePosition = root.position;
		changePosition += fixPosition;
		changePosition.Scale (this.transform.localScale);
		transform.localPosition = changePosition;
	}
}
