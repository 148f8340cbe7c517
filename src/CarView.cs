using UnityEngine;

/// <summary>
/// The garage's car view ("ViewCar(Clone)"); its display here is a log line.
/// </summary>
public class CarView : MonoBehaviour {

	public void UpdateCar() {
		CarInfo car = CarInfoManager.GetCurrentCarInfo();
		Debug.Log("+++ CarView: car " + car.Id + (car.IsUnlocked ? " unlocked" : " locked"));
	}
}
