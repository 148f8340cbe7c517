/*
 * Drives the game through the Engine frame loop and the DriLab and FruLab classes, and checks what
 * they print and what lands in PlayerPrefs. The constructor clears the static engine, the saved
 * prefs and the game's singleton, and then redirects the console before getting Instance, so every
 * test starts fresh and still sees the start-up lines. Native answers sent with UnitySendMessage
 * are queued and only handled on a frame, which is why many tests call Engine.Run before
 * asserting. Output() returns and clears the captured text, so each assertion sees only what
 * happened since the last read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using doct.aunt;
using UnityEngine;
using Xunit;

// The engine is static: one test at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test starts the game anew on an empty scene and empty prefs, and reads what it printed.
public class GameTests {

	private readonly StringWriter output = new StringWriter();
	private readonly Evledex4Unity game;

	public GameTests() {
		Engine.Reset();
		// This must come before Instance below; otherwise the game built by an earlier test would
		// be reused, although its scene objects were just cleared.
		typeof(Evledex4Unity).GetField("mInstance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
		Console.SetOut(output);
		game = Evledex4Unity.Instance;
	}

	private string Output() {
		string s = output.ToString();
		// Clearing the text means a later DoesNotContain only looks at output since this read.
		output.GetStringBuilder().Clear();
		return s;
	}

	private static int Pref(string key) {
		return PlayerPrefs.GetInt(key, 0);
	}

	[Fact]
	public void StartUpJoinsAdAndPaySidesToTheirObjects() {
		string log = Output();
		Assert.Contains("[ad] init", log);
		Assert.Contains("[pay] onCreate", log);
		Assert.Contains("[ad] results go to AdVedioCallBack", log);
		Assert.Contains("[pay] results go to PayCallback", log);
		Assert.Same(AdVedioCallBack.Instance, GameObject.Find("AdVedioCallBack").GetComponent<AdVedioCallBack>());
		Assert.Same(AdPayCallback.Instance, GameObject.Find("PayCallback").GetComponent<AdPayCallback>());
	}

	[Fact]
	public void FullScreenAdShowsAtOnceOrAfterItsDelay() {
		game.AndroidFullAd("3");
		Assert.Contains("[ad] full-screen ad 3", Output());
		game.ShowFullScreenAd("5");
		AdVedioCallBack.Instance.showDelayOver();
		// At 60 frames a second, the ad's delay is longer than 0.1 s and ends within 0.3 s, when
		// both ads 5 and 12 appear.
		Engine.Run(0.1f);
		Assert.DoesNotContain("[ad] full-screen", Output());
		Engine.Run(0.2f);
		string log = Output();
		Assert.Contains("[ad] full-screen ad 5", log);
		Assert.Contains("[ad] full-screen ad 12", log);
	}

	[Fact]
	public void AdsIsFreeSuppressesFullScreenAdsButNotVideos() {
		PlayerPrefs.SetInt("ADS_IS_FREE", 1);
		game.AndroidFullAd("3");
		game.ShowVideoAd("7");
		string log = Output();
		Assert.Contains("+++ FullScreenAd: 3 Is Free", log);
		Assert.DoesNotContain("[ad] full-screen", log);
		Assert.Contains("[ad] video 7", log);
	}

	[Fact]
	public void PauseAdShowsOnceAfterAQuietWait() {
		AdVedioCallBack.Instance.stratPauseTimer();
		Engine.Run(1f);
		// Exactly one match in a whole second, so the pause ad does not repeat while the timer
		// stays quiet.
		Assert.Single(Regex.Matches(Output(), "full-screen ad 11"));
	}

	[Fact]
	public void TouchRestartsThePauseWaitAndStopCancelsIt() {
		AdVedioCallBack callBack = AdVedioCallBack.Instance;
		callBack.stratPauseTimer();
		Engine.Run(0.15f);
		// The touch comes 0.15 s in; 0.15 s after it there is still no ad, but it shows by 0.25 s,
		// so the touch restarted the wait.
		Engine.Touch(1, 1);
		Engine.Run(0.15f);
		Assert.DoesNotContain("full-screen ad 11", Output());
		Engine.Run(0.1f);
		Assert.Contains("full-screen ad 11", Output());
		callBack.stratPauseTimer();
		// A stop right after the start means no ad shows, even after a full second.
		callBack.stopPauseTimer();
		Engine.Run(1f);
		Assert.DoesNotContain("full-screen ad 11", Output());
	}

	[Fact]
	public void WatchedVideoRewardsOnALaterFrame() {
		int rewards = 0;
		game.ShowVideoAd("7");
		// The callback set after the video still counts it, because the "1" answer reaches
		// handleResult only on the frame run at the next step.
		AdVedioCallBack.Instance.SetCallback(() => rewards++);
		Assert.Equal(0, rewards);
		Engine.Run(0.1f);
		Assert.Equal(1, rewards);
		Assert.Contains("[ad] video 7", Output());
	}

	[Fact]
	public void UnwatchedVideoGrantsNothingAndARepeatGrantsOnce() {
		int rewards = 0;
		AdVedioCallBack callBack = AdVedioCallBack.Instance;
		callBack.SetCallback(() => rewards++);
		callBack.handleResult("0");
		Assert.Equal(0, rewards);
		callBack.handleResult("1");
		// The second "1" adds nothing, so the count stays at 1.
		callBack.handleResult("1");
		Assert.Equal(1, rewards);
	}

	[Fact]
	public void DebugModeRewardsAndPaysAtOnceWithoutNativeVideo() {
		game.isDebugMode = true;
		int rewards = 0;
		bool paid = false;
		game.ShowVideoAd("7");
		AdVedioCallBack.Instance.SetCallback(() => rewards++);
		AdPayCallback.Instance.SetCallback(result => paid = result);
		// In debug mode both callbacks fire during SetCallback itself, with no frame run and no
		// native video.
		Assert.Equal(1, rewards);
		Assert.True(paid);
		Assert.DoesNotContain("[ad] video", Output());
	}

	[Fact]
	public void TouchingTheFreeCarIconPlaysAVideoThatAdvancesTheCount() {
		game.showFreeCarIcon();
		Assert.Contains("[ad] icon p2105 at 95,80 283x155", Output());
		// The point (100, 100) lies inside the icon, which spans x 95 to 378 and y 80 to 235,
		// edges included.
		Engine.Touch(100, 100);
		Assert.Contains("[ad] video 21", Output());
		Engine.Run(0.1f);
		Assert.Equal(1, Pref("Free_Car_Ads_Count"));
		Assert.Contains("[ad] icon p2104", Output());
	}

	[Fact]
	public void FifthAndThirteenthVideosUnlockCarsOnlyWhileTheCarViewExists() {
		AdVedioCallBack callBack = AdVedioCallBack.Instance;
		// Counts of 4 and 12 make these the 5th and 13th videos, which would unlock cars 3 and 6.
		// With no "ViewCar(Clone)" object neither is unlocked, yet the count still reaches 13.
		PlayerPrefs.SetInt("Free_Car_Ads_Count", 4);
		callBack.FreeCarIconCallBack();
		PlayerPrefs.SetInt("Free_Car_Ads_Count", 12);
		callBack.FreeCarIconCallBack();
		Assert.False(CarInfoManager.GetCarInfoById(3).IsUnlocked);
		Assert.False(CarInfoManager.GetCarInfoById(6).IsUnlocked);
		Assert.Equal(13, Pref("Free_Car_Ads_Count"));

		new GameObject { name = "ViewCar(Clone)" }.AddComponent<CarView>();
		// With car 6 current, unlocking car 3 prints no view line, and unlocking car 6 does.
		PlayerPrefs.SetInt("Current_Car_Id", 6);
		PlayerPrefs.SetInt("Free_Car_Ads_Count", 4);
		Output();
		callBack.FreeCarIconCallBack();
		string log = Output();
		Assert.True(CarInfoManager.GetCarInfoById(3).IsUnlocked);
		Assert.Contains("[ad] toast: Get Free Car Ravage", log);
		Assert.DoesNotContain("+++ CarView:", log);
		PlayerPrefs.SetInt("Free_Car_Ads_Count", 12);
		callBack.FreeCarIconCallBack();
		log = Output();
		Assert.True(CarInfoManager.GetCarInfoById(6).IsUnlocked);
		Assert.Contains("[ad] toast: Get Free Car Stream", log);
		Assert.Contains("+++ CarView: car 6 unlocked", log);
	}

	[Fact]
	public void FromCountThirteenEachVideoGrantsTwoN2OAndTheCountStays() {
		// At 13 the count stays put, and each video gives 2 N2O, so two videos give 4.
		PlayerPrefs.SetInt("Free_Car_Ads_Count", 13);
		AdVedioCallBack.Instance.FreeCarIconCallBack();
		AdVedioCallBack.Instance.FreeCarIconCallBack();
		Assert.Equal(4, Pref("N2O_Count"));
		Assert.Equal(13, Pref("Free_Car_Ads_Count"));
		Assert.Contains("[ad] toast: get 2 N2Os", Output());
	}

	[Fact]
	public void GiftIconShowsAboutHalfTheTimeAndItsVideoGrantsFourN2O() {
		AdVedioCallBack.Instance.showDelayLevelSelectIcon();
		Engine.Run(0.6f);
		Assert.Contains("+++ showMissionSelectIcon", Output());
		for (int i = 0; i < 200; i++) {
			game.showMissionSelectIcon();
		}
		int shown = Regex.Matches(Output(), @"\[ad\] icon p22 at 50,50 799x567").Count;
		// Around 100 of the 200 calls show the icon when it appears half the time; the range
		// allows for chance.
		Assert.InRange(shown, 60, 140);
		Engine.Touch(100, 100);
		Engine.Run(0.1f);
		Assert.Equal(4, Pref("N2O_Count"));
		string log = Output();
		Assert.Contains("[ad] video 22", log);
		Assert.Contains("[ad] toast: get 4 N2Os", log);
	}

	[Fact]
	public void TouchOutsideTheGiftIconHidesIt() {
		// Up to 100 tries, since each call shows the gift icon only by chance.
		for (int i = 0; i < 100 && game.curIconName != "p22"; i++) {
			game.showMissionSelectIcon();
		}
		// The point (900, 900) is outside the icon, which spans 50 to 849 by 50 to 617, so the
		// icon is hidden and a later touch inside plays nothing.
		Engine.Touch(900, 900);
		Assert.Equal(string.Empty, game.curIconName);
		Assert.Contains("[ad] icon hidden", Output());
		Engine.Touch(100, 100);
		Assert.DoesNotContain("[ad] video", Output());
	}

	[Fact]
	public void PayMapsGameIdsToNativeIdsAndSendsTheString() {
		game.Pay(8);
		game.Pay(9);
		game.Pay(73);
		game.Pay(99);
		game.Pay(5, "gems");
		string log = Output();
		// Game ids 8 and 73 become 6 and 15, while 9 and 99 go through unchanged; the one-argument
		// Pay always sends "payStr".
		Assert.Contains("[pay] charge 6 payStr", log);
		Assert.Contains("[pay] charge 9 payStr", log);
		Assert.Contains("[pay] charge 15 payStr", log);
		Assert.Contains("[pay] charge 99 payStr", log);
		Assert.Contains("[pay] charge 5 gems", log);
	}

	[Fact]
	public void PayAnswerReachesTheCallbackOnALaterFrame() {
		List<bool> results = new List<bool>();
		AdPayCallback.Instance.SetCallback(results.Add);
		game.Pay(8);
		Assert.Empty(results);
		Engine.Run(0.1f);
		// DriLab answers unpaid unless this is called first, so the results arrive in order:
		// false, then true.
		DriLab.payNextCharge();
		game.Pay(8);
		Engine.Run(0.1f);
		Assert.Equal(new[] { false, true }, results);
	}

	[Fact]
	public void MessagesAndDialogsReachTheDevice() {
		game.ShowToast("hi");
		game.Toast("hey");
		game.ShowVideoRewardDlg(50);
		game.ExitGame();
		game.FbShare();
		string log = Output();
		Assert.Contains("[ad] toast: hi", log);
		Assert.Contains("[ad] alert dialog: hey", log);
		Assert.Contains("[ad] alert dialog: Congratulations! Get a double rewards, Gold: 50", log);
		Assert.Contains("[ad] exit dialog: Are you sure exit game?", log);
		Assert.Contains("[ad] share dialog", log);
	}

	[Fact]
	public void FakeServerTimeCountsSecondsSince1970ByLocalTime() {
		DateTimeOffset now = DateTimeOffset.Now;
		// Local seconds are UTC seconds plus the offset; for example, an offset of +2 hours adds
		// 7200. The upper bound allows for the clock ticking during the call.
		long expected = now.ToUnixTimeSeconds() + (long)now.Offset.TotalSeconds;
		Assert.InRange(game.getFakeServerTime(), expected, expected + 2);
	}

	[Fact]
	public void DebugHelpersEchoLogAndListChildren() {
		GameObject parent = GameObject.Find("AdVedioCallBack");
		new GameObject { name = "Child" }.transform.parent = parent.transform;
		Assert.Equal("abc", game.dealText("abc"));
		game.plusLog("x");
		game.LogGOsChildsName(parent);
		string log = Output();
		Assert.Contains("+++ x", log);
		// The list starts with the parent itself, because a GameObject counts as under itself,
		// followed by the child parented above.
		Assert.Contains("+++ GameObject AdVedioCallBack has childs as follow: \nAdVedioCallBack\nChild", log);
	}
}
