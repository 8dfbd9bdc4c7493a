using UnityEngine;  
using UnityEngine.UI;
/// <summary>
/// Caches the shared ObjectDatas instance when Start runs. Update does nothing.
/// </summary>
public class YSText : MonoBehaviour
{
	ObjectDatas od;
	// Use this for initialization
	void Start ()
	{
		od = ObjectDatas.Instance;
	}
		
	// Update is called once per frame
	void Update ()
	{		
		
	}
}
