/*
 * A generic singleton base for MonoBehaviours that also carries public tuning and state fields for
 * movement, jumping, holding objects, and a 7-by-6 grid of PaneruData. Instance returns the cached
 * copy or else searches the scene for one. Awake keeps the first instance and destroys any later
 * component of the same type.
 */
using UnityEngine;

public class Datas<T> : MonoBehaviour where T : Datas<T>  {
	public string moji = "abcDD";
	public float tate;
	public float yoko;
	public float[] hantei = new float[6];
	public float[] tateHantei = new float[4];
	public float roboSize = 1.379297f;
	public float jumpspeed = 9.0f;
	public float JAMP_SPEED = 9.5f;
	public float gravity = 9.0f;
	public float speed = 9.0f;
	public float RAKKA = 10.0f;
	public bool sousa = true;
	public float Gamen =21f;
	public bool jimen;
	public Vector3 idou;
	public bool motu;
	public Collider motuObj;
	public bool isHold;
	public float rakka;
	public bool isOpened;
	public PaneruData[,] data = new PaneruData[7,6];
	[System.SerializableAttribute()]
	public class PaneruData : Object{
		public int no ;
		public string namae = "";
	}
	/// <summary>
	/// Static fields of a generic class are separate for each T, so every subclass keeps its own
	/// instance.
	/// </summary>
	protected static T instance;
	
	// インスタンスへのアクセスはシングルトンな手順で行う.
	public static T Instance {
		get {
			if (instance == null) {
				// アクティブなインスタンスが無い場合は検索
				instance = (T)FindObjectOfType(typeof(T));
				
				if (instance == null) {
					Debug.LogWarning(typeof(T) + "is nothing");
				}
			}
			return instance;
		}
	}
	
	protected void Awake() {
		// 他のGameObjectにアタッチされているか調べる.
		// アタッチされている場合は破棄する.
		CheckInstance();
	}
	
	/**
	 * インスタンスが複数存在しないかチェックする.
	 * @return チェック結果
	 */
	protected bool CheckInstance() {
		if (instance == null) {
			instance = (T)this;
			return true;
		} else if (Instance == this) {
			return true;
		}
		Destroy(this);
		return false;
	}


}
