/*
 * Moves the main camera on y so that the width of the Kao sprite fills the view. focalLength turns
 * the vertical field of view and the sprite's world width into a distance, scaled by screen height
 * over width. The camera takes x and z from this object.
 */
using UnityEngine;

/// <summary>
/// カメラ位置の操作
/// </summary>

public class GamenSize : MonoBehaviour {
	// Use this for initialization
	void Start () {
		//メインのカメラを所得
		Camera targetCamera = Camera.main;
		//背景のスプライトを
		 SpriteRenderer backGround = GameObject.Find ("Kao").GetComponent<SpriteRenderer>();
		//バウンズを求める。
		var logs = backGround.bounds;
		var sc = logs.size;
		Debug.Log (sc.x.ToString ());
		//焦点距離を求める　ビューフラスタムの垂直視野角と背景のスプライトの横幅を渡す
		var focalLengthValue = focalLength (targetCamera.fieldOfView, backGround.bounds.size.x);
		//カメラの位置を変更
		targetCamera.transform.position = new Vector3 (transform.position.x, focalLengthValue, transform.position.z);
	}
	//焦点躯体を求める
	private float focalLength(float fov,float aperture) {
		float fovRad = fov / 2 * Mathf.Deg2Rad;
		return 0.5f / (Mathf.Tan (fovRad) / aperture) * Screen.height/Screen.width;
	}
}
