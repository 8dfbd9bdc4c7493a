using UnityEngine;

public class DataKanri : Kyouyuu<DataKanri> {
	public bool isPDAct;
	// Use this for initialization
	void Awake () {
		// Keeps this object alive across scene loads.
		DontDestroyOnLoad(this);
	}

	void Start () {
	}

	void Update () {
	}
}
