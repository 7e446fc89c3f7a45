using UnityEngine;

/// <summary>
/// The glider. The game starts paused at the menu. resetAircraft puts the glider back at the
/// position it had at Start.
/// </summary>
public class AircraftController : MonoBehaviour {

	public bool GameIsPaused = true;

	Vector3 startPosition;

	void Start() {
		startPosition = transform.position;
	}

	public void resetAircraft() {
		transform.position = startPosition;
	}
}
