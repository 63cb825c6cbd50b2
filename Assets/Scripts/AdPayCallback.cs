/*
 * Handles payment result strings, passing the third comma-separated field of a success result to a
 * one-shot callback and setting AD_Free to 1; Awake exposes the latest instance statically and
 * keeps it across scene loads.
 */
using UnityEngine;
using System;

public class AdPayCallback : MonoBehaviour {

	private Action<string> callback;

	private static AdPayCallback mInstance = null;

	public static AdPayCallback Instance{
		get {
			return mInstance;
		}
	}

	private void Awake() {
		Debug.Log ("+++AdPayCallback Awake: ");
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}
		
	//支付回调
	public void handleResult(string result) {
		Debug.Log ("+++AdPayCallback handleResult: " + result);
		if (string.IsNullOrEmpty(result)) {
			return;
		} else {
			// A result whose first field is "1" needs at least three fields, e.g. "1,p1,ok" passes
			// "ok" to the callback.
			string[] results = result.Split (',');
			if (results [0].Equals ("1")) {
				Debug.Log ("+++AdPayCallback payid : " + results [1]);
				Debug.Log ("+++AdPayCallback payStr : " + results [2]);
				if (callback != null) {
					callback(results[2]);
					callback = null;
				}
				PlayerPrefs.SetInt("AD_Free", 1);
			}
		}
	}

	public void SetCallback(Action<string> action) {
		callback = action;
	}
}
