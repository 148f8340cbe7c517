/*
 * Lazily created singleton that bridges the game to two Android Java classes: one for ads, icons,
 * sharing and messages, and one for payments. The first access to Instance runs Init, which loads
 * both classes, fetches the current activity, starts both native sides, and creates the
 * AdVedioCallBack and PayCallback GameObjects, registering their names so native answers reach
 * their handleResult methods. ShowVideoIcon and HiddenVideoIcon keep isShowVideoIcon and
 * curIconName in step with the native icon, and AdVedioCallBack.Update reads them through
 * CheckInVideoIconArea.
 */
using UnityEngine;
using System;

public class Evledex4Unity {
	
	private static Evledex4Unity mInstance;
	private readonly string AndroidAdClassName = "doct.aunt.FruLab";
	private readonly string UnityPlayerName = "com.unity3d.player.UnityPlayer";
	private readonly string AndroidPayClassName = "doct.aunt.DriLab";
	private AndroidJavaClass mAndroidAdClass;
	private AndroidJavaClass mAndroidPayClass;
	private AndroidJavaObject mAndroidGameObj;
	private AndroidJavaObject mActivity;
	private AndroidJavaObject mWindow;
	
	private bool isShowMask = false;
	private bool isShowVideoIcon = false;
	public bool isFromLevelComplete = false;
	
	
	public bool isDebugMode = false;
	
	public string curIconName = string.Empty;
	public string iconHeadFreeCarIcon = "p21";//免费车

	
	public static Evledex4Unity Instance
	{
		get
		{
			if(mInstance == null){
				// Assigned before Init runs, so any Instance access made during Init gets this
				// object rather than building another.
				mInstance = new Evledex4Unity();
				mInstance.Init();
			}
			return mInstance;
		}
	}
	
	private void Init(){

		if(mAndroidAdClass == null){
			mAndroidAdClass = new AndroidJavaClass(AndroidAdClassName);
		}
		if(mAndroidPayClass == null){
			mAndroidPayClass = new AndroidJavaClass(AndroidPayClassName);
		}
		
		if(mActivity == null){
			// The using block disposes the UnityPlayer class handle once the activity reference
			// has been read.
			using(AndroidJavaClass playerClass = new AndroidJavaClass(UnityPlayerName)){
				mActivity = playerClass.GetStatic<AndroidJavaObject>("currentActivity");
			}
		}
		if(mAndroidAdClass != null && mActivity != null){
			mAndroidAdClass.CallStatic("init",mActivity);
		}
		if(mAndroidPayClass != null && mActivity != null){
			mAndroidPayClass.CallStatic("onCreate",mActivity);
		}
		if(mWindow == null && mActivity != null){
			mWindow = mActivity.Call<AndroidJavaObject>("getWindow");
		}

		
		GameObject videoCallBack = new GameObject ();
		videoCallBack.name = "AdVedioCallBack";
		// The ad class gets the name together with the activity before the component is added; the
		// pay class below gets its name without the activity.
		SetHandleName(videoCallBack.name);
		videoCallBack.AddComponent<AdVedioCallBack>();
		
		
		GameObject payCallback = new GameObject ();
		payCallback.name = "PayCallback";
		if(mAndroidPayClass != null){
			mAndroidPayClass.CallStatic("setHandleName",payCallback.name);
		}
		
		payCallback.AddComponent<AdPayCallback>();
		
		isFromLevelComplete = false;
		
	}
	
	void SetHandleName(string name){
		mAndroidAdClass.CallStatic("setHandleName",mActivity,name);
	}
	
	public void ShowBanner(string position){
		
	}
	
	public void CloseBanner(){
		Debug.Log("+++ Close banner For init");
	}
	
	public void FbShare(){
		Debug.Log("+++ Share To Fb");
		mAndroidAdClass.CallStatic("shareFb", mActivity);
	}
	
	public void AndroidFullAd(string type){
		// Setting ADS_IS_FREE to 1 in PlayerPrefs suppresses every full-screen ad routed here,
		// including the pause and delayed ones.
		if (PlayerPrefs.GetInt ("ADS_IS_FREE",0) == 1) {
			Debug.Log("+++ FullScreenAd: " + type + " Is Free");
			return;
		}

		Debug.Log("+++ ShowFullScreenAd: " + type);
		mAndroidAdClass.CallStatic ("showFullAd", mActivity, type);

	}
	public void ShowFullScreenAd(string type){
		// Goes through AdVedioCallBack's 0.2 s coroutine; that component exists because Init
		// created it.
		AdVedioCallBack.Instance.showDelayFull(type);
	}
	
	public void ShowVideoAd(string type){
		
		// Debug mode shows nothing, because the matching SetCallback has already paid the reward.
		if(isDebugMode){
			Debug.Log("+++ShowVideoAd For Test : " + type);
			return;
		}
		Debug.Log("+++ ShowVideoAd: " + type);
		mAndroidAdClass.CallStatic("showVideo", mActivity, type);
	}
	
	public void ExitGame(){
		if(mAndroidAdClass != null){
			Debug.Log("+++ ExitGame: ");
			mAndroidAdClass.CallStatic("showExitDialog", mActivity, "Are you sure exit game?");
		}
	}

	
	public void Pay(int payid)
	{
		Debug.Log("----> " + payid);
		
   
		// Remaps game ids to pay-side ids; for example, 16 becomes 9 and 73 becomes 15. The listed
		// 9, 11, 12, 14, 15 and 19, and any unlisted id, pass through unchanged.
		switch(payid){
		case 8:
			payid = 6;
			break;
		case 10:
			payid = 7;
			break;
		case 13:
			payid = 8;
			break;
		case 16:
			payid = 9;
			break;
		case 17:
			payid = 10;
			break;
		case 18:
			payid = 11;
			break;
		case 20:
			payid = 12;
			break;
		case 21:
			payid = 13;
			break;
		case 9:
			break;
		case 11:
			break;
		case 12:
			break;
		case 14:
			break;
		case 15:
			break;
		case 19:
			break;
		default:
				switch(payid){
				case 73:
					payid = 15;
					break;
				case 74:
					payid = 14;
			break;
				case 75:
					payid = 16;
			break;
				case 52:
					payid = 17;
				break;

				}
			 
			break;
		}
		Debug.Log(payid + "----> ");
		if (mAndroidPayClass != null) {

			Debug.Log("+++ pay id: " + payid);
			// Sends the literal text "payStr" as the second argument; Pay(int,string) below passes
			// the caller's string and leaves the id unmapped.
			mAndroidPayClass.CallStatic("doCharge", payid, "payStr");
		}
	}
	public void Pay(int payid,string payStr){
		if(mAndroidPayClass != null){
			Debug.Log("+++ pay id: " + payid);
			mAndroidPayClass.CallStatic("doCharge",payid,payStr);
		}
	}
	
	public void ShowToast(string s){
		Debug.Log("+++Show Tosat：" + s);
		mAndroidAdClass.CallStatic ("toast", s);
	}

	public long getFakeServerTime()
	{
		// Seconds since 1970 measured from local time, not UTC.
		DateTime epoch = new DateTime (1970, 1, 1);
		// Subtracting raw Ticks ignores DateTime.Kind, and integer division drops the fractional
		// second.
		return (DateTime.Now.Ticks - epoch.Ticks) / TimeSpan.TicksPerSecond;
	}
	
	
	public void Toast(string msg){
		Debug.Log("+++ Show Toast:" + msg);
		// Unlike ShowToast, which calls the native toast, this opens an alert dialog, and
		// ShowVideoRewardDlg goes through it.
		mAndroidAdClass.CallStatic("showAlertDialog", msg);
	}
	
	public void ShowVideoRewardDlg(int gold)
	{
		string msg = string.Format("Congratulations! Get a double rewards, Gold: {0}",gold);
		Toast(msg);
	}
	
	/**
	 * name:素材名称
	 * position:摆放位置（11左上  12右上  13左下  14右下 15正中  16中上  17中左  18中右  19中下）
	 * x:屏幕中左上角x位置0-800
	 * y:屏幕中左上角y位置0-480
	 */
	public void ShowVideoIcon(string imgName,string position, int x, int y,int w,int h,bool animation){
		

		// CheckInVideoIconArea and AdVedioCallBack.Update read these two fields to know which icon
		// is up.
		isShowVideoIcon = true;
		curIconName = imgName;
		mAndroidAdClass.CallStatic("showVideoIcon", imgName,position,x,y,w,h,animation);	
	}
	
	public void HiddenVideoIcon() {
		isShowVideoIcon = false;
		curIconName = string.Empty;
		mAndroidAdClass.CallStatic("hiddenVideoIcon");
	}

	public void ShowVideoIcon(){

	}

	// 检查是否点击的是当前状态的iconName所在范围
	public bool CheckInVideoIconArea(){
		if (!isShowVideoIcon) {
			return false;
		}
		// Only touch 0 in its Began phase counts, so a held or moving touch never matches; the
		// native side hit-tests Unity's screen position.
		if (Input.touchCount > 0 && (Input.GetTouch(0).phase == TouchPhase.Began)) {
			float x = Input.GetTouch(0).position.x;
			float y = Input.GetTouch(0).position.y;
			bool result = mAndroidAdClass.CallStatic<bool>("checkVideoIconClick", x,y);
			Debug.Log("+++ CheckInVideoIconArea : x: " + x + " y: " + y + "flag: " + result);
			return result;
		}
		return false;
	}
	
	
	
	public string dealText(string stringIn){
		Debug.Log("+++ StringIn== " + stringIn + " ---StringOut== " + stringIn );
		// Returns its input unchanged.
		return stringIn;
	}
	
	
	public void LogGOsChildsName(GameObject go){
		// GetComponentsInChildren also returns go's own Transform and skips inactive children.
		Transform [] childs = go.GetComponentsInChildren<Transform>();
		string s = "+++ GameObject " + go.name + " has childs as follow: " ;
		foreach(Transform t in childs){
			s += "\n" + t.name;
		}
		Debug.Log(s);
	}
	public void plusLog(System.Object obj){
		Debug.Log("+++ " + obj);
	}



	public void showMissionSelectIcon(){
		plusLog("showMissionSelectIcon");
		// Integer Range excludes 6 and yields 0 to 5, so the gift icon shows for 3 of 6 values,
		// half the time.
		if (UnityEngine.Random.Range (0, 6) < 3) {
			ShowVideoIcon ("p22", "22", 50, 50, 799, 567, false);
		}
	}

	public void showFreeACarIcon(){

	}
	public void showFreeCarIcon(){
			
			int xPos = 95;
			int yPos = 80;
			int width = 283;
			int height = 155;
			// Count 0 to 4 picks p2105 down to p2101, 5 to 12 picks p2113 down to p2106, and 13 or
			// any other value picks p2114; for example, count 6 shows p2112.
			switch(PlayerPrefs.GetInt("Free_Car_Ads_Count",0)){
			case 0:{
				ShowVideoIcon("p2105","21",xPos,yPos,width,height,true);
				// Reset to the short name because ShowVideoIcon stored the full image name, while
				// Update compares against "p21".
				curIconName = "p21";
				break;}
			case 1:{
				ShowVideoIcon("p2104","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}
			case 2:{
				ShowVideoIcon("p2103","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}	
			case 3:{
				ShowVideoIcon("p2102","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}
			case 4:{
				ShowVideoIcon("p2101","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}
			case 5:{
				ShowVideoIcon("p2113","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}
			case 6:{
				ShowVideoIcon("p2112","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}
			case 7:{
				ShowVideoIcon("p2111","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}
			case 8:{
				ShowVideoIcon("p2110","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}
			case 9:{
				ShowVideoIcon("p2109","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}
			case 10:{
				ShowVideoIcon("p2108","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}
			case 11:{
				ShowVideoIcon("p2107","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}
			case 12:{
				ShowVideoIcon("p2106","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}

			default:{
				ShowVideoIcon("p2114","21",xPos,yPos,width,height,true);
				curIconName = "p21";
				break;}
			}
			
	}
	
	
	private void showTimesIcon(string iconHeadName,int times,int x,int y,int w,int h,bool animation){
		int num = PlayerPrefs.GetInt(iconHeadName,0);
		plusLog("showTimesIcon(" + num + ")");
		// Shows the head name plus the remaining count, so head "p21", times 5 and a stored 2 give
		// icon "p213"; with none left, the icon is hidden.
		if(times - num > 0){
			ShowVideoIcon(iconHeadName+(times-num).ToString(),"21",x,y,w,h,animation);	
			return;
		}
		HiddenVideoIcon();
	}
}
