// Stand-in for doct.aunt.DriLab, the Java pay side: a charge prints what a device would show and
// answers unpaid ("0") to the handle name's handleResult on the next frame.
using System;
using com.unity3d.player;

namespace doct.aunt {
	public class DriLab {
		private static string handleName;
		private static bool payNext;

		public static void onCreate(UnityPlayerActivity activity) {
			Console.WriteLine("[pay] onCreate");
		}

		public static void setHandleName(string name) {
			handleName = name;
			Console.WriteLine("[pay] results go to " + name);
		}

		public static void doCharge(int payId, string payStr) {
			Console.WriteLine("[pay] charge " + payId + " " + payStr);
			UnityPlayer.UnitySendMessage(handleName, "handleResult", payNext ? "1" : "0");
			payNext = false;
		}

		// For a test's own call only: the next charge answers paid. No start, setting or command
		// reaches it.
		public static void payNextCharge() {
			payNext = true;
		}
	}
}
