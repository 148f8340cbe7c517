using UnityEngine;

/// <summary>
/// The player's saved settings and items.
/// </summary>
public static class GameSettings {

	public static void AddCountN2O(int count) {
		PlayerPrefs.SetInt("N2O_Count", PlayerPrefs.GetInt("N2O_Count", 0) + count);
	}
}
