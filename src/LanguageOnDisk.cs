/*
 * Serializable pair of language name and index, converted to and from JSON by JsonUtility.
 */
using UnityEngine;

[System.Serializable]
public class LanguageOnDisk {

    public string SelectedLanguage;
    public int NumLanguage;

	public string SaveToJson() {
		return JsonUtility.ToJson(this);
	}
	public void CreateFromJson(string JsonInput) {
		JsonUtility.FromJsonOverwrite(JsonInput, this);
	}
}
