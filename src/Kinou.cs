/*
 * StopUpdate disables every MonoBehaviour below a transform by recursing depth-first through its
 * children; the root's own components stay enabled. Gengo branches on the system language.
 */
using UnityEngine;

public class Kinou : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
		
	// Update is called once per frame
	void Update () {
	}
	void StopUpdate( Transform t ){
		for (int i=0; i < t.childCount; i++) {
			Transform tc = t.GetChild (i);
			StopUpdate (tc);
			foreach (MonoBehaviour mono in tc.gameObject.GetComponents<MonoBehaviour>()) {
				//無効
				mono.enabled = false;
			}
		}
	}
	void OnMouseDown0(){
		StopUpdate (transform);
	}
	void Gengo(){
		switch (Application.systemLanguage) {
		case SystemLanguage.Japanese:
			
			break;
		case SystemLanguage.English:
			
			break;
		}
	}
}
