using UnityEngine;

/// <summary>
/// The thermals ("Bart"). Each thermal is a column from the ground to top, placed at random over
/// the field around this object.
/// </summary>
public class BartController : MonoBehaviour {

	public const int NUM_THERMALS = 10;
	const float FIELD_SIZE = 2000;
	const float THERMAL_RADIUS = 30;
	const float MAX_WIND_SPEED = 5;

	public bool Visible = true;
	public float top = 300;
	public float WindSpeed;
	public float WindDirection;

	GameObject[] thermals;
	System.Random random = new System.Random();

	void Start() {
		setNewThermals(true);
		setVisible();
	}

	public void setNewThermals(bool newWind) {

		if (thermals == null) {
			thermals = new GameObject[NUM_THERMALS];
			for (int i = 0; i < NUM_THERMALS; i++) {
				thermals[i] = GameObject.CreatePrimitive(PrimitiveType.Cylinder);
				thermals[i].name = "Thermal";
			}
		}

		foreach (GameObject thermal in thermals) {
			// A primitive cylinder is 2 units tall, so a Y scale of top/2 centred at top/2 spans
			// from the ground to top.
			thermal.transform.localScale = new Vector3(2 * THERMAL_RADIUS, top / 2, 2 * THERMAL_RADIUS);
			thermal.transform.position = new Vector3(
				transform.position.x + ((float)random.NextDouble() - 0.5f) * FIELD_SIZE,
				top / 2,
				transform.position.z + ((float)random.NextDouble() - 0.5f) * FIELD_SIZE);
		}

		if (newWind) {
			WindSpeed = (float)random.NextDouble() * MAX_WIND_SPEED;
			WindDirection = (float)random.NextDouble() * 360;
		}
	}

	public void setVisible() {
		foreach (GameObject thermal in thermals)
			thermal.SetActive(Visible);
	}
}
