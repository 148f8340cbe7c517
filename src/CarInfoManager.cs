using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Gives each car its one CarInfo; the selected car's id is saved as "Current_Car_Id".
/// </summary>
public static class CarInfoManager {

	private static readonly Dictionary<int, CarInfo> cars = new Dictionary<int, CarInfo>();

	public static CarInfo GetCarInfoById(int id) {
		if (!cars.ContainsKey(id)) {
			cars[id] = new CarInfo(id);
		}
		return cars[id];
	}

	// The first car, 1, when none has been selected.
	public static CarInfo GetCurrentCarInfo() {
		return GetCarInfoById(PlayerPrefs.GetInt("Current_Car_Id", 1));
	}
}
