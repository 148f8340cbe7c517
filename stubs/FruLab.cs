// Stand-in for doct.aunt.FruLab, the Java ad side: each call prints what a device would show, and a
// video answers "1" (watched) to the handle name's handleResult.
using System;
using com.unity3d.player;

namespace doct.aunt {
	public class FruLab {
		private static string handleName;
		private static bool iconShown;
		private static int iconX, iconY, iconW, iconH;

		public static void init(UnityPlayerActivity activity) {
			Console.WriteLine("[ad] init");
		}

		public static void setHandleName(UnityPlayerActivity activity, string name) {
			handleName = name;
			Console.WriteLine("[ad] results go to " + name);
		}

		public static void shareFb(UnityPlayerActivity activity) {
			Console.WriteLine("[ad] share dialog");
		}

		public static void showFullAd(UnityPlayerActivity activity, string type) {
			Console.WriteLine("[ad] full-screen ad " + type);
		}

		public static void showVideo(UnityPlayerActivity activity, string type) {
			Console.WriteLine("[ad] video " + type + " plays to the end");
			UnityPlayer.UnitySendMessage(handleName, "handleResult", "1");
		}

		public static void showExitDialog(UnityPlayerActivity activity, string message) {
			Console.WriteLine("[ad] exit dialog: " + message);
		}

		public static void toast(string message) {
			Console.WriteLine("[ad] toast: " + message);
		}

		public static void showAlertDialog(string message) {
			Console.WriteLine("[ad] alert dialog: " + message);
		}

		public static void showVideoIcon(string imgName, string position, int x, int y, int w, int h, bool animation) {
			iconShown = true;
			iconX = x;
			iconY = y;
			iconW = w;
			iconH = h;
			Console.WriteLine("[ad] icon " + imgName + " at " + x + "," + y + " " + w + "x" + h);
		}

		public static void hiddenVideoIcon() {
			iconShown = false;
			Console.WriteLine("[ad] icon hidden");
		}

		public static bool checkVideoIconClick(float x, float y) {
			return iconShown && x >= iconX && x <= iconX + iconW && y >= iconY && y <= iconY + iconH;
		}
	}
}
