/*
 * Holds the best race times for runs with and without visible thermals and stores them as one JSON
 * file in the persistent data folder. A time of 0 marks a slot with no record yet.
 */
using UnityEngine;
using System.Text;
using System.IO;

[System.Serializable]
public class TimeRecord {
	public float timeToTop;
	public float timeToGoal;
	public int numThermals;
	public float windSpeed;
	public float WindDirection;

}


[System.Serializable]
public class OverallTimeRecord {
	public TimeRecord timeRecordThermalsVisibleYes;
	public TimeRecord timeRecordThermalsVisibleNo;

	public void WriteToJson() {

		string jsonString = JsonUtility.ToJson(this);
		byte[] json_bytes = Encoding.UTF8.GetBytes(jsonString);
		File.WriteAllBytes(Application.persistentDataPath + "/ThermikTrainerRecords.json", json_bytes);

	}

	public void LoadFromJson() {

		string filePath = Application.persistentDataPath + "/ThermikTrainerRecords.json";

		// If the file is absent, the fields keep the values already in memory.
		if (File.Exists(filePath)) {
			byte[] bytes = File.ReadAllBytes(filePath);
			string fileContents = Encoding.UTF8.GetString(bytes);
			JsonUtility.FromJsonOverwrite(fileContents, this);
		}
	}

}
