/*
 * Singleton component that hands the pay side's answer, as a bool, to one registered callback;
 * Evledex4Unity.Init creates its GameObject and registers that object's name with the pay class.
 */
using UnityEngine;
using System;

public class AdPayCallback : MonoBehaviour {

	private Action<bool> callback;
	private static AdPayCallback mInstance;
	public static AdPayCallback Instance { get { return mInstance; }
	}
	
	void Awake()
	{
		Debug.Log("+++AdPayCallback Awake: ");
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	// The pay side's answer: "1" is paid, any other answer is not.
	public void handleResult(string result){
		Debug.Log("+++AdPayCallback handleResult: " + result);
		if(callback != null){
			callback(result == "1");
		}
	}
	
	public void SetCallback(Action<bool> action)
	{
		callback = action;
		// In debug mode, success is reported at once.
		if (Evledex4Unity.Instance.isDebugMode) {
			callback (true);
		}
	}
}
