/*
 * A serializable holder of two string arrays, named as keys and values.
 */
using UnityEngine;

[System.Serializable]
public class YSSaveList {
	public string[] henDateKey;
	public string[] henDateVal;
}
