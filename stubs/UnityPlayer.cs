// Stand-in for com.unity3d.player.UnityPlayer, the Java side of Unity's Android player: its activity
// and the native messages that Java sends to a named GameObject.
namespace com.unity3d.player {
	public class UnityPlayer {
		public static readonly UnityPlayerActivity currentActivity = new UnityPlayerActivity();

		// Queued: the message reaches the object on the next frame, never during the call that sent it.
		public static void UnitySendMessage(string objectName, string methodName, string message) {
			UnityEngine.Engine.SendMessage(objectName, methodName, message);
		}
	}

	// The player's activity; its window is not drawn here.
	public class UnityPlayerActivity {
		private readonly object window = new object();

		public object getWindow() {
			return window;
		}
	}
}
