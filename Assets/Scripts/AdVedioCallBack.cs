/*
 * Turns an integer result code given as a string into callbacks: on code 1 it fires and clears two
 * one-shot callbacks, first the string one with "1", then the parameterless one; Awake exposes the
 * latest instance statically and keeps it across scene loads.
 */
using UnityEngine;
using System;

public class AdVedioCallBack : MonoBehaviour {

	//1 - 观看完毕视频广告
	private Action callback1;
	//1 - 观看完毕视频广告
	private Action<string> callback;

	private static AdVedioCallBack mInstance = null;

	public static AdVedioCallBack Instance{
		get {
			return mInstance;
		}
	}

	private void Awake() {
		Debug.Log ("+++AdVedioCallBack Awake: ");
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}
		
	//SDK回调
	public void handleResult(string result) {
		Debug.Log ("+++AdVedioCallBack handleResult: " + result);
		 
		if (string.IsNullOrEmpty(result)) {
			return;
		}
		// Any code other than 1 leaves both callbacks set for a later result.
		int code = int.Parse(result);
		if (code == 1) {
			Debug.Log ("+++AdVedioCallBack");
			if (callback != null) {
				callback("1");
				callback = null;
			}
			if (callback1 != null) {
				callback1();
				callback1 = null;
			}
		}
	}

	public void SetCallback(Action<string> action) {
		callback = action;
	}

	public void SetCallback1(Action action) {
		callback1 = action;
	}
}
