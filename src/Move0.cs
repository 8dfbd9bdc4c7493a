/*
 * Lets the mouse drag this object. A press stores the object's screen depth and its offset from
 * the cursor, and each drag step keeps both.
 */
using UnityEngine;

public class Move0 : MonoBehaviour {
	private Vector3 objectPosition;
	private Vector3 mouseOffset;
	void OnMouseDown(){
		this.objectPosition = Camera.main.WorldToScreenPoint (transform.position);
		this.mouseOffset =this.transform.position - Camera.main.ScreenToWorldPoint (new Vector3 (Input.mousePosition.x, Input.mousePosition.y, this.objectPosition.z));
	}
	void OnMouseDrag() {
		Vector3 vec =new Vector3(Input.mousePosition.x,Input.mousePosition.y,objectPosition.z);
		Vector3 newPosS=Camera.main.ScreenToWorldPoint (vec)+mouseOffset;
		this.transform.position = newPosS;
	}
}
