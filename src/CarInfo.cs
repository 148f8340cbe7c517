using UnityEngine;

/// <summary>
/// One car of the garage; whether it is unlocked is saved in PlayerPrefs.
/// </summary>
public class CarInfo {

	public int Id { get; private set; }

	public CarInfo(int id) {
		Id = id;
	}

	public bool IsUnlocked {
		get { return PlayerPrefs.GetInt("Car_Unlocked_" + Id, 0) == 1; }
	}

	public void UnlockCarImmediately() {
		PlayerPrefs.SetInt("Car_Unlocked_" + Id, 1);
	}
}
