/*
 * Receives video-ad answers from the ad side, runs the stored reward callback once, and drives
 * timed ad logic. Evledex4Unity.Init creates this singleton and registers its GameObject name with
 * the ad class, so those answers arrive at handleResult. Each frame Update polls the video icon:
 * tapping the free-car icon plays video "21" and arms FreeCarIconCallBack, and tapping the gift
 * icon plays "22" and arms Get4N2OCallback.
 */
using UnityEngine;
using System.Collections;
using System;

public class AdVedioCallBack : MonoBehaviour {

	private Action callback;
	private static AdVedioCallBack mInstance;

	public static AdVedioCallBack Instance { get { return mInstance; } }

	private bool isPause = false;
	private float timeAtPauseStart;

	private float normalDelay = 0.2f;
	private float overDelay = 0.2f;
	private int rewardCoinNum = 1000;
	
	public void handleResult(string result){
		Debug.Log("+++AdVedioCallBack handleResult: " + result);
		// Non-numeric text makes int.Parse throw; only a value that parses to 1 grants the reward.
		if(!string.IsNullOrEmpty(result) && int.Parse(result) == 1){
			Debug.Log ("+++AdVedioCallBack");
			if(callback != null)
			{
				callback();
				// Cleared so a repeated success answer cannot grant the same reward twice.
				callback = null;
			}
		}
	}

	void Awake(){
		Debug.Log("+++AdVedioCallBack Awake: ");
		mInstance = this;
		DontDestroyOnLoad(gameObject);
	}
	
	public void SetCallback (Action action)
	{
		callback = action;
		// In debug mode the reward runs immediately, and the callback also stays stored.
		if (Evledex4Unity.Instance.isDebugMode) {
			callback ();
		}
	}
	
	#region show delay page
	IEnumerator delayNomal(string index) {
		Debug.Log ("+++ Ready To Show Nomal Delay");
		yield return new WaitForSeconds(normalDelay);
		Evledex4Unity.Instance.AndroidFullAd (index);
	}
	IEnumerator delayOver() {
		Debug.Log ("+++ Ready To Show Over Delay");
		yield return new WaitForSeconds(overDelay);
		Evledex4Unity.Instance.AndroidFullAd ("12");
	}
	public void showDelayFull(string index){
		// Starting by name passes the ad type through; WaitForSeconds uses scaled time, so it
		// never finishes while Time.timeScale is 0.
		StartCoroutine("delayNomal",index);
	}
	public void showDelayOver(){
		StartCoroutine("delayOver");
	}
	#endregion
	#region pause cd start 
	public void stratPauseTimer(){
		Debug.Log("+++ PauseAd Timer Started!");
		// Real time keeps the countdown running even when the game pauses through Time.timeScale.
		timeAtPauseStart = Time.realtimeSinceStartup;
		isPause = true;
	}
	
	public void stopPauseTimer(){
		Debug.Log("+++ PauseAd Timer Stoped!");
		isPause = false;
	}
	#endregion
	
	void Update () {
		// The timeout check runs before the touch check: the ad shows once more than 0.2 s pass,
		// and any touch while waiting restarts the countdown.
		if(isPause && Time.realtimeSinceStartup - timeAtPauseStart >0.2f){
			isPause = false;
			Evledex4Unity.Instance.AndroidFullAd("11");
		}
		if(isPause && Input.touchCount>0){
			Debug.Log("+++ PauseAd Timer Restarted!");
			timeAtPauseStart = Time.realtimeSinceStartup;	
		}
		//如果检测到用户点击了视频icon

		if(Evledex4Unity.Instance.CheckInVideoIconArea()){//extra video
			if(Evledex4Unity.Instance.curIconName == "p21"){//免费车广告
				Evledex4Unity.Instance.ShowVideoAd("21");
				SetCallback(FreeCarIconCallBack);
				return;
				
			}else if(Evledex4Unity.Instance.curIconName == "p22"){//随机奖励gift广告
				Evledex4Unity.Instance.ShowVideoAd("22");
				SetCallback(Get4N2OCallback);
			}
			
		}
		// The area check is true only in a touch's Began frame, so a gift-icon tap still held on
		// the next frame also hides the icon.
		if(!Evledex4Unity.Instance.CheckInVideoIconArea() && Evledex4Unity.Instance.curIconName == "p22"&& Input.touchCount>0){
			Evledex4Unity.Instance.HiddenVideoIcon();
		}
	}
	
	
	public void extraVideoCallback(){

	}

	
	public void FreeCarIconCallBack(){
		// The count is read before it is raised: 4 unlocks car 3, 12 unlocks car 6, and 13 gives 2
		// N2O without counting further or re-showing the icon.
		int adCount = PlayerPrefs.GetInt("Free_Car_Ads_Count",0);
		if(adCount == 4){
			getFreeCar();
		}
		if (adCount == 12) {
			getFreeACar();	
		}
		if(adCount == 13){//最后一个免费车0次广告
			Get2N2OCallback();
			return;
		}		
		PlayerPrefs.SetInt("Free_Car_Ads_Count", adCount+1);
		Evledex4Unity.Instance.showFreeCarIcon();
	}
	
	public void getFreeCar(){
		Debug.Log("+++ Got Free Car");
		// With no car view open, nothing is unlocked, but the caller still raises the count.
		if(GameObject.Find("ViewCar(Clone)") != null){
			CarInfo curCarInfo = CarInfoManager.GetCurrentCarInfo();
			Debug.Log("+++ curCarId== " + curCarInfo.Id);
			Debug.Log("+++ Upadte CarView");
			ToastWidget.Toast("Get Free Car Ravage");
			CarInfoManager.GetCarInfoById(3).UnlockCarImmediately();
			if (curCarInfo.Id == 3) {
				GameObject.Find("ViewCar(Clone)").GetComponent<CarView>().UpdateCar();
			}
		}
	}
	public void getFreeACar(){
		Debug.Log("+++ Got Free A Car");
		if(GameObject.Find("ViewCar(Clone)") != null){
			CarInfo curCarInfo = CarInfoManager.GetCurrentCarInfo();
			Debug.Log("+++ curCarId== " + curCarInfo.Id);
			Debug.Log("+++ Upadte CarView");
			ToastWidget.Toast("Get Free Car Stream");
			CarInfoManager.GetCarInfoById(6).UnlockCarImmediately();
			if (curCarInfo.Id == 6) {
				GameObject.Find("ViewCar(Clone)").GetComponent<CarView>().UpdateCar();
			}
		}
	}
	//随机给4个加速器
	public void Get4N2OCallback(){
		ToastWidget.Toast("get 4 N2Os ");
		GameSettings.AddCountN2O(4);

	}
	public void Get2N2OCallback(){
		ToastWidget.Toast("get 2 N2Os ");
		GameSettings.AddCountN2O(2);

	}
	#region showdelay select icon
	/// <summary>
	/// After 0.5 s, shows the gift icon half the time.
	/// </summary>
	IEnumerator delayLevelSelectIcon() {
		Debug.Log ("+++ Ready To Show Over Delay");
		yield return new WaitForSeconds( 0.5F );
		Evledex4Unity.Instance.showMissionSelectIcon();
	}
	public void showDelayLevelSelectIcon(){
		StartCoroutine("delayLevelSelectIcon");
	}
	#endregion
}
