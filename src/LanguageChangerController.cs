/*
 * Switches the UnityEngine.UI.Text labels between German and English by looking each label's
 * current text up in a two-column table, and keeps the choice in a small JSON file in the
 * persistent data folder. Start loads the saved choice and, if it is English, translates once.
 * TranslateUI can be called either way later: it stores the new choice first, then rewrites the
 * labels under the Menu, Instruments and Settings objects. RewardController reads SelectedLanguage
 * to choose the language of its messages.
 */
using System.Collections.Generic;
using UnityEngine;
using System.IO;
using System.Text;
using UnityEngine.UI;
using TMPro;


public class LanguageChangerController : MonoBehaviour {

	public LanguageOnDisk myLanguageOnDisk;

	/// <summary>
	/// RewardController compares this with "Deutsch"; any other value gets English messages.
	/// </summary>
	public string SelectedLanguage = "Deutsch";
	public string[] Languages = { "Deutsch", "English" };

	/// <summary>
	/// Column index into Dictionary: 0 is German, 1 is English.
	/// </summary>
	public int NumLanguage;

	/// <summary>
	/// Reused for each of the three groups, so after TranslateUI it holds the Settings group's
	/// labels.
	/// </summary>
	public Component[] uiTexts;

	public GameObject Menu;
	public GameObject Instruments;
	public GameObject Settings;

	/// <summary>
	/// Each row pairs a German text in column 0 with its English text in column 1. A label is
	/// translated only when it matches a cell exactly, newlines included.
	/// </summary>
	public string[][] Dictionary = {
		new string[] {"ThermikTrainer\nThermik-Simulation für (Modell-)Segelflieger\n\nSteuerung mit Cursor-Tasten (Pfeiltasten) oder w/a/s/d, Maus, Gamepad\nSpace-Taste (Leertaste) für Geradeaus-Flug\nLlinke/rechte Ctrl- (Strg-) Taste: Thermik unsichtbar/sichtbar\nTab-Taste: Kamera-Umschaltung \nLinke/rechte Shift-Taste: Trace ein/aus\nEsc-Taste: Pause und dieses Menü\n\nAutor: Hans Beispiel         http://thermiktrainer.example","ThermikTrainer\nThermals-Simulator for (RC-)glider pilots\n\nPlay with cursor-keys (arrow-keys) or w/a/s/d, mouse, gamepad\nSpace-bar (blank) for flying straight\nLeft/right Ctrl-keys: Thermals visible/invisible\nTab-key: switch cameras \nLeft/right Shift-keys: Trace on/off\nEsc-key: Pause and this menu\n\nAuthor: Hans Beispiel         http://thermiktrainer.example"},
		new string[] {"Neustart","Restart"},
		new string[] {"Ende","Quit"},
		new string[] {"Weiter!","Resume"},
		new string[] {"Wiedergabe","Playback"},
		new string[] {"Neue Thermik","New Thermals"},
		new string[] {"Einstellungen","Settings"},
		new string[] {"Weiter!","Continue"},
		new string[] {"Online-Hilfe","Online-Help"},
		new string[] {"Pause/Menü","Pause/Menu"},
		new string[] {"Kamera","Camera"},
		new string[] {"Thermik sichtbar","Thermals visible"},
		new string[] {"Tastatur","Keyboard"},
		new string[] {"Maus","Mouse"},
		new string[] {"Querruder","Ailerons"},
		new string[] {"Seitenruder","Rudder"},
		new string[] {"Höhenruder","Elevator"},
		new string[] {"Empfindlichkeit","Sensitivity"},
		new string[] {"Kanal","Channel"},
		new string[] {"Thermiken","Thermals"},
		new string[] {"Stufen","Steps"},
		new string[] {"Laden","Load"},
		new string[] {"Speichern","Save"},
		new string[] {"",""}

	};


	/// <summary>
	/// Searches fromLang's column from the top. The loop stops before the final row, so that row
	/// never matches. The first match wins, so "Weiter!", which appears in two rows, always becomes
	/// "Resume". Unmatched words come back unchanged.
	/// </summary>
	string translate(string wordIn, int fromLang, int toLang) {

		int i = 0;
		bool found = false;
		string wordOut = "";

		do {
			if (Dictionary[i][fromLang].Equals(wordIn) ) {
				found = true;
				wordOut = Dictionary[i][toLang];
			}
			i++;
		} while (!found && i < Dictionary.Length -1);

		if (found == false)
			wordOut = wordIn;

		return wordOut;
	}

	public void TranslateUI(bool toEnglish) {


		if (toEnglish) {
			SelectedLanguage = Languages[1];
			NumLanguage = 1;
		} else {
			SelectedLanguage = Languages[0];
			NumLanguage = 0;
		}
		SaveLanguage();

		for (int i = 0; i < 3; i++) {
			switch (i) {
				// GetComponentsInChildren skips inactive children by default, so labels under
				// inactive objects keep their old text.
				case 0: uiTexts = Menu.GetComponentsInChildren<UnityEngine.UI.Text>(); break;
				case 1: uiTexts = Instruments.GetComponentsInChildren<UnityEngine.UI.Text>(); break;
				case 2: uiTexts = Settings.GetComponentsInChildren<UnityEngine.UI.Text>(); break;
			}

			
			// A label already in the target language finds no match in the source column and is
			// left alone, so a second call in the same direction changes nothing.
			foreach (UnityEngine.UI.Text component in uiTexts) {
				if (toEnglish)
					component.text = translate(component.text,0,1);
				else component.text = translate(component.text, 1, 0);
			}
		}
	}

	public void SaveLanguage() {

		myLanguageOnDisk.SelectedLanguage = SelectedLanguage;
		myLanguageOnDisk.NumLanguage = NumLanguage;


		string jsonString = myLanguageOnDisk.SaveToJson();
		byte[] json_bytes = Encoding.UTF8.GetBytes(jsonString);
		File.WriteAllBytes(Application.persistentDataPath + "/ThermikTrainerLanguage.json", json_bytes);

	}

	public void LoadLanguage() {

		string filePath = Application.persistentDataPath + "/ThermikTrainerLanguage.json";

		// Without the file, SelectedLanguage and NumLanguage keep their inspector values.
		if (File.Exists(filePath)) {
			byte[] bytes = File.ReadAllBytes(filePath);
			string fileContents = Encoding.UTF8.GetString(bytes);

			myLanguageOnDisk.CreateFromJson(fileContents);

			SelectedLanguage = myLanguageOnDisk.SelectedLanguage;
			NumLanguage = myLanguageOnDisk.NumLanguage;


		}
	}
	public void Start() {
		LoadLanguage();

		// Only English needs work, mapping column 0 to column 1; with NumLanguage 0 the labels
		// stay as they are.
		if (NumLanguage == 1)
			TranslateUI(true);
	}



}
