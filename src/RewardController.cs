/*
 * Runs the optional race: four turn points and a goal, each marked by a tall cylinder, which the
 * glider reaches by coming within radius of them horizontally. FixedUpdate advances the run clock
 * while the game is unpaused and reports reaching BartController.top. It also marks turn points,
 * opens the goal once all four are reached and finishes the task at the goal. Each event is shown
 * through MessageController in the language LanguageChangerController has selected. Best times go
 * to OverallTimeRecord, kept apart for runs with and without visible thermals.
 * InitializeRewardSystem resets everything for each new run.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class RewardController : MonoBehaviour {

	public MessageController MessageController;
	public AircraftController AircraftController;
	public BartController BartController;

	public LanguageChangerController LanguageChangerController;

	public GameObject glider;

	public UnityEngine.UI.Toggle raceToggle;

	public Material cylinderMaterial;

	public GameObject wayPoint1;
	public GameObject wayPoint2;
	public GameObject wayPoint3;
	public GameObject wayPoint4;
	public GameObject goal;

	/// <summary>
	/// These are structs in an array, so fields are changed in place through wayPointData[i]; a
	/// copy held in a local would not write back.
	/// </summary>
	public WaypointDataStruct[] wayPointData;
	public GameObject[] wayPoints;

	bool thermalsVisible = false;

	int numWaypoints;

	/// <summary>
	/// Horizontal radius in world units, used both for reaching a point and for sizing its
	/// cylinder.
	/// </summary>
	public float radius = 100;

	public bool goalOpen = false;


	bool taskFinished;

	bool topReached;

	/// <summary>
	/// Toggle state seen in the last step, so a change of the race toggle repaints the cylinders
	/// once.
	/// </summary>
	bool oldRaceToggleIsOn;

	/// <summary>
	/// Seconds of unpaused flight since the last InitializeRewardSystem.
	/// </summary>
	public float gameTime;

	public OverallTimeRecord overallTimeRecord;

	public struct WaypointDataStruct {
		public GameObject waypoint;
		public GameObject cylinder;
		public bool reached;
	}

	void Start() {

		wayPoints = new GameObject[] { wayPoint1, wayPoint2, wayPoint3, wayPoint4, goal };
		numWaypoints = wayPoints.Length;

		wayPointData = new WaypointDataStruct[numWaypoints];	

		for (int i = 0; i < numWaypoints; i++) {
			
			wayPointData[i].waypoint = wayPoints[i];

			wayPointData[i].cylinder = GameObject.CreatePrimitive(PrimitiveType.Cylinder);

			// Unity's cylinder primitive is 1 unit wide and 2 tall. So radius 100 gives a cylinder
			// 200 wide, and a height scale of 1000 centred at y 500 spans y -500 to 1500.
			wayPointData[i].cylinder.transform.localScale = new Vector3(2 * radius, 1000, 2 * radius);
			wayPointData[i].cylinder.transform.position = new Vector3(
				wayPointData[i].waypoint.transform.position.x, 
				500, 
				wayPointData[i].waypoint.transform.position.z);
			wayPointData[i].cylinder.GetComponent<Renderer>().material = cylinderMaterial;
		}


		// Needs wayPointData and its cylinders, so it must come after the loop.
		InitializeRewardSystem();

		overallTimeRecord.LoadFromJson();

	}

	public void InitializeRewardSystem() {

		for (int i = 0; i < numWaypoints; i++) {
			wayPointData[i].reached = false;
		}

		thermalsVisible = false;

		goalOpen = false;

		taskFinished = false;

		topReached = false;

		gameTime = 0;
		RePaint();

		// Taking the toggle's state here keeps FixedUpdate from repainting again at once.
		oldRaceToggleIsOn = raceToggle.isOn;
	}

	void FixedUpdate() {

		// Inside FixedUpdate, Time.deltaTime is the fixed step, so the clock counts simulated
		// seconds and runs slower in real time when Time.timeScale is below 1.
		if (!AircraftController.GameIsPaused) 
			gameTime += Time.deltaTime;

		if (oldRaceToggleIsOn != raceToggle.isOn) {
			RePaint();
			oldRaceToggleIsOn = raceToggle.isOn;
		}

		// topReached makes this message fire once per run, and it fires only while the race toggle
		// is on.
		if ( (!topReached) && raceToggle.isOn &&
			(glider.transform.position.y >= BartController.top) ) {
			topReached = true;

			string lang = LanguageChangerController.SelectedLanguage;
			string myStr;
			string s;
			if (lang == "Deutsch") {
				s = "Gratuliere! \nTop level in {0} Seconden erreicht.";
			} else {
				s = "Congratulations! \nTop level reached in {0} seconds";
			}
			// For example, gameTime 83.46 prints as 83.5.
			myStr = string.Format(s, gameTime.ToString("0.0"));

			// This is still the previous step's value, because thermalsVisible is updated further
			// down.
			if (thermalsVisible) {

				// A stored time of 0 means no record yet, so the earlier best is shown only when
				// it is non-zero.
				if (overallTimeRecord.timeRecordThermalsVisibleYes.timeToTop != 0) {
					if (lang == "Deutsch") {
						s = "\nBisherige Bestzeit (mit sichtbarer Thermik): {0} Seconden";
					} else {
						s = "\nBest time so far (with visible thermals): {0} seconds";
					}
					myStr += string.Format(s, overallTimeRecord.timeRecordThermalsVisibleYes.timeToTop.ToString("0.0"));
				}
				// An empty slot or a faster time becomes the new record and is written to disk at
				// once. The message keeps showing the old best above it.
				if (overallTimeRecord.timeRecordThermalsVisibleYes.timeToTop == 0 ||
					gameTime < overallTimeRecord.timeRecordThermalsVisibleYes.timeToTop) {
					overallTimeRecord.timeRecordThermalsVisibleYes.timeToTop = gameTime;
					overallTimeRecord.WriteToJson();
					if (lang == "Deutsch")
						myStr += "\nGratuliere zur Bestzeit!";
					else myStr += "\nCongratulations, Best time ever!";
				}
			} else {
				if (overallTimeRecord.timeRecordThermalsVisibleNo.timeToTop != 0) {

					if (lang == "Deutsch") {
						s = "\nBisherige Bestzeit (mit unsichtbarer Thermik): {0} Seconden";
					} else {
						s = "\nBest time so far (without visible thermals): {0} seconds";
					}
					myStr += string.Format(s, overallTimeRecord.timeRecordThermalsVisibleNo.timeToTop.ToString("0.0"));
				}
				if (overallTimeRecord.timeRecordThermalsVisibleNo.timeToTop == 0 ||
					gameTime < overallTimeRecord.timeRecordThermalsVisibleNo.timeToTop) {
					overallTimeRecord.timeRecordThermalsVisibleNo.timeToTop = gameTime;
					overallTimeRecord.WriteToJson();
					if (lang == "Deutsch")
						myStr += "\nGratuliere zur Bestzeit!";
					else myStr += "\nCongratulations, Best time ever!";
				}
			}
			MessageController.showMessage(myStr);
		}


		// Once thermals have been visible during a run, this stays true until
		// InitializeRewardSystem, even if they are hidden again.
		if(BartController.Visible)
			thermalsVisible = true;


	    Vector3 direction;
		Vector3 offset;
		string myMessage;
		string s2;
		string lang2 = LanguageChangerController.SelectedLanguage;

		bool repaintNeeded = false;
		bool old_goalOpen = goalOpen;

		// Assumes the goal is open, then closes it for any turn point still outside radius; points
		// reached in this step do not close it. The last entry, the goal, is left out of the loop.
		goalOpen = true;
		for (int i = 0; i < numWaypoints -1; i++) {

			if (!wayPointData[i].reached) {
				offset = glider.transform.position - wayPointData[i].waypoint.transform.position;
				direction = new Vector3(offset.x, 0, offset.z);
				// Only horizontal distance counts. For example, offset (60, 400, 80) gives 100,
				// which is reached with radius 100.
				if (direction.magnitude <= radius) {

					wayPointData[i].reached = true;

					repaintNeeded = true;


				}
				else {
					goalOpen = false;
				}
			}
		}
		// The race info waits until every turn point has been checked, so that it tells the
		// goal's state for this step.
		if (repaintNeeded && raceToggle.isOn)
			RaceInfo();
		// Repaints when a point is newly reached or the goal's state changes.
		if(repaintNeeded || goalOpen != old_goalOpen)
			RePaint();

		old_goalOpen = goalOpen;


		// taskFinished keeps the finish from firing again.
		if (goalOpen && !taskFinished && raceToggle.isOn) {
			offset = glider.transform.position - wayPointData[numWaypoints - 1].waypoint.transform.position;
			direction = new Vector3(offset.x, 0, offset.z);
			if (direction.magnitude <= radius) {
			
				if (lang2 == "Deutsch") {
					s2 = "Gratuliere!\nAufgabe in {0} Sekunden geschlossen";
				} else s2 = "Gratulation!\nTask finished in " + gameTime.ToString("0.00") + " seconds";
				myMessage = string.Format(s2, gameTime.ToString("0.00"));


				if (thermalsVisible) {

					if (overallTimeRecord.timeRecordThermalsVisibleYes.timeToGoal != 0) {
						if (lang2 == "Deutsch") {
							s2 = "\nBisherige Bestzeit (mit sichtbarer Thermik): {0} Sekunden";
						} else {
							s2 = "\nBest time so far (with visible thermals): {0} seconds";
						}
						myMessage += string.Format(s2, overallTimeRecord.timeRecordThermalsVisibleYes.timeToGoal.ToString("0.0"));
					}
					if (overallTimeRecord.timeRecordThermalsVisibleYes.timeToGoal == 0 ||
						gameTime < overallTimeRecord.timeRecordThermalsVisibleYes.timeToGoal) {
						overallTimeRecord.timeRecordThermalsVisibleYes.timeToGoal = gameTime;

						// Only this slot stores the thermal count and wind along with the time.
						overallTimeRecord.timeRecordThermalsVisibleYes.numThermals = BartController.NUM_THERMALS;
						overallTimeRecord.timeRecordThermalsVisibleYes.windSpeed = BartController.WindSpeed;
						overallTimeRecord.timeRecordThermalsVisibleYes.WindDirection = BartController.WindDirection;


						overallTimeRecord.WriteToJson();
						if (lang2 == "Deutsch")
							myMessage += "\nGratuliere zur Bestzeit!";
						else myMessage += "\nCongratulations, Best time ever!";
					}
				} else {
					if (overallTimeRecord.timeRecordThermalsVisibleNo.timeToGoal != 0) {
						if (lang2 == "Deutsch") {
							s2 = "\nBisherige Bestzeit (mit unsichtbarer Thermik): {0} Seconden";
						} else {
							s2 = "\nBest time so far (without visible thermals): {0} seconds";
						}
						myMessage += string.Format(s2, overallTimeRecord.timeRecordThermalsVisibleNo.timeToGoal.ToString("0.0"));
					}
					if (overallTimeRecord.timeRecordThermalsVisibleNo.timeToGoal == 0 ||
						gameTime < overallTimeRecord.timeRecordThermalsVisibleNo.timeToGoal) {
						overallTimeRecord.timeRecordThermalsVisibleNo.timeToGoal = gameTime;
						overallTimeRecord.WriteToJson();
						if (lang2 == "Deutsch")
							myMessage += "\nGratuliere zur Bestzeit!";
						else myMessage += "\nCongratulations, Best time ever!";

					}
				}

				// showMessage sets Time.timeScale to 0, pausing the game until OK is clicked.
				MessageController.showMessage(myMessage);

				taskFinished = true;

				// With taskFinished set, RePaint hides every cylinder.
				RePaint();
			}
		}


	}


	public void RePaint() {

		// Set only while racing and unfinished; otherwise it stays false for every index and all
		// cylinders are hidden.
		bool paintThisOne = false;

		for (int i = 0; i < numWaypoints; i++) {

			if (raceToggle.isOn && (!taskFinished)) {
				paintThisOne = !wayPointData[i].reached;
				// The goal cylinder shows only once goalOpen is true. For example, with turn
				// points 1 and 2 reached, cylinders 3 and 4 show and the goal stays hidden.
				if (i == numWaypoints - 1 && !goalOpen)
					paintThisOne = false;
			} 
			wayPointData[i].cylinder.SetActive(paintThisOne);
		}
	}


	/// <summary>
	/// Builds a tab-separated status table of turn points, goal, time and thermals flag.
	/// FixedUpdate calls it after marking a new turn point while the race is on.
	/// </summary>
	void RaceInfo () {


		string myMessage = "RaceInfo Info\n\n";

		for (int i = 0; i < numWaypoints -1; i++) {
			if (LanguageChangerController.SelectedLanguage == "Deutsch") {
				myMessage += "Wendepunkt ";
			} else {
				myMessage += "Turning Point ";
			}
			myMessage += (i+1).ToString() + "\t";
			if (LanguageChangerController.SelectedLanguage == "Deutsch") {
				myMessage += wayPointData[i].reached ? "erreicht" : "offen";
			} else {
				myMessage += wayPointData[i].reached ? "reached" : "open";
			}
			myMessage += "\n";
		}

		if (LanguageChangerController.SelectedLanguage == "Deutsch") {
			myMessage += "\nZiel\t" + (goalOpen ? "offen" : "geschlossen");
		} else {
			myMessage += "\ngoal\t" + (goalOpen ? "open" : "closed");
		}
		myMessage += "\n";

		if (LanguageChangerController.SelectedLanguage == "Deutsch") {
			myMessage += "Zeit\t";
		} else {
			myMessage += "Time\t";
		}
		myMessage += gameTime.ToString("0.0");

		myMessage += "\n";

		if (LanguageChangerController.SelectedLanguage == "Deutsch") {
			myMessage += "Thermik sichtbar\t" + (thermalsVisible ? "ja" : "nein");
		} else {
			myMessage += "Thermals visible\t" + (thermalsVisible ? "yes" : "no");
		}

		MessageController.showMessage(myMessage);
	}

}
