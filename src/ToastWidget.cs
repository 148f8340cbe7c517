/// <summary>
/// Shows a short message through the native toast.
/// </summary>
public static class ToastWidget {

	public static void Toast(string msg) {
		Evledex4Unity.Instance.ShowToast(msg);
	}
}
