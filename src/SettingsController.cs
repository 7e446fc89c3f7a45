/*
 * Saves and restores the settings panel. SaveSettings copies each slider, toggle and dropdown into
 * a SettingsOnDisk and writes it as JSON to a fixed file in Application.persistentDataPath.
 * LoadSettings reads that file back and pushes every value onto the same controls. Both report
 * through MessageController, which pauses the game until its OK is clicked. The panel's canvas is
 * hidden at start and hidden again by OkClicked.
 */
using UnityEngine;
using System.IO;
using System.Text;
using UnityEngine.UI;

public class SettingsController : MonoBehaviour {

	/// <summary>
	/// Carries the values between the controls and the JSON; fields absent from a loaded file keep
	/// what they held before.
	/// </summary>
	public SettingsOnDisk mySettingsOnDisk;
	public MessageController MessageController;

	public UnityEngine.UI.Slider SliderSensitivityKeyboardAileron;
	public UnityEngine.UI.Slider SliderSensitivityKeyboardElevator;

	public UnityEngine.UI.Slider SliderSensitivityGamepadAileron;
	public UnityEngine.UI.Slider SliderSensitivityGamepadElevator;
	public UnityEngine.UI.Slider SliderSensitivityGamepadRudder;
	public UnityEngine.UI.Toggle ToggleInvertGamepadAileron;
	public UnityEngine.UI.Toggle ToggleInvertGamepadElevator;
	public UnityEngine.UI.Toggle ToggleInvertGamepadRudder;
	public UnityEngine.UI.Dropdown DropdownGamepadChannelAileron; 
	public UnityEngine.UI.Dropdown DropdownGamepadChannelElevator; 
	public UnityEngine.UI.Dropdown DropdownGamepadChannelRudder; 

	public UnityEngine.UI.Slider SliderSensitivityMouseX;
	public UnityEngine.UI.Slider SliderSensitivityMouseY;

	public UnityEngine.UI.Slider SliderSensitivityGyroAileron;
	public UnityEngine.UI.Slider SliderSensitivityGyroElevator;
	public UnityEngine.UI.Slider SliderSensitivityGyroRudder;

	public UnityEngine.UI.Slider VarioVolumeSlider;
	public UnityEngine.UI.Toggle RaceToggle;
	public UnityEngine.UI.Slider WindMinSlider;
	public UnityEngine.UI.Slider WindMaxSlider;
	public UnityEngine.UI.Slider NumThermalsSlider;
	public UnityEngine.UI.Slider NumStepsSlider;

	public GameObject ThisCanvas;

	/// <summary>
	/// Every referenced control must be assigned; a missing one throws before anything is written.
	/// </summary>
	public void SaveSettings() {
	
		mySettingsOnDisk.valSliderSensitivityKeyboardAileron = SliderSensitivityKeyboardAileron.value;
		mySettingsOnDisk.valSliderSensitivityKeyboardElevator = SliderSensitivityKeyboardElevator.value;

		mySettingsOnDisk.valSliderSensitivityGamepadAileron = SliderSensitivityGamepadAileron.value;
		mySettingsOnDisk.valSliderSensitivityGamepadElevator = SliderSensitivityGamepadElevator.value;
		mySettingsOnDisk.valSliderSensitivityGamepadRudder = SliderSensitivityGamepadRudder.value;
		mySettingsOnDisk.valToggleInvertGamepadAileron = ToggleInvertGamepadAileron.isOn;
		mySettingsOnDisk.valToggleInvertGamepadElevator = ToggleInvertGamepadElevator.isOn;
		mySettingsOnDisk.valToggleInvertGamepadRudder = ToggleInvertGamepadRudder.isOn;
		// Dropdowns store the chosen option index, not its text.
		mySettingsOnDisk.valDropdownGamepadChannelAileron = DropdownGamepadChannelAileron.value;
		mySettingsOnDisk.valDropdownGamepadChannelElevator = DropdownGamepadChannelElevator.value;
		mySettingsOnDisk.valDropdownGamepadChannelRudder = DropdownGamepadChannelRudder.value;
		mySettingsOnDisk.valSliderSensitivityMouseX = SliderSensitivityMouseX.value;
		mySettingsOnDisk.valSliderSensitivityMouseY = SliderSensitivityMouseY.value;

		mySettingsOnDisk.valSliderSensitivityGyroAileron = SliderSensitivityGyroAileron.value;
		mySettingsOnDisk.valSliderSensitivityGyroElevator = SliderSensitivityGyroElevator.value;
		mySettingsOnDisk.valSliderSensitivityGyroRudder = SliderSensitivityGyroRudder.value;

		mySettingsOnDisk.valVarioVolumeSlider = VarioVolumeSlider.value;

		mySettingsOnDisk.valRaceToggle = RaceToggle.isOn;

		mySettingsOnDisk.valWindMinSlider = WindMinSlider.value;
		mySettingsOnDisk.valWindMaxSlider = WindMaxSlider.value;
		mySettingsOnDisk.valNumThermalsSlider = NumThermalsSlider.value;
		mySettingsOnDisk.valNumStepsSlider = NumStepsSlider.value;

		// The leading slash separates the file name from the folder path it is appended to.
		string fileName = "/ThermikTrainerSettings.json";
		string jsonString = mySettingsOnDisk.SaveToJson();
		byte[] json_bytes = Encoding.UTF8.GetBytes(jsonString);
		string filePath = Application.persistentDataPath + fileName;
		// WriteAllBytes replaces any earlier file; an I/O failure throws before the message below
		// is shown.
		File.WriteAllBytes(filePath, json_bytes);

		// This message also pauses the game until OK is clicked.
		MessageController.showMessage("Settings saved in " + filePath);

	}

	public void LoadSettings() {
		string fileName = "/ThermikTrainerSettings.json";

		string filePath = Application.persistentDataPath + fileName;

		// Without a file the controls keep their current values and only a message is shown.
		if (File.Exists(filePath)) {
			byte[] bytes = File.ReadAllBytes(filePath);
			string fileContents = Encoding.UTF8.GetString(bytes);

			mySettingsOnDisk.CreateFromJson(fileContents);

			// Setting value or isOn through the property fires each control's change event, so any
			// listeners run as values load; slider values are clamped to the slider's range.
			SliderSensitivityKeyboardAileron.value = mySettingsOnDisk.valSliderSensitivityKeyboardAileron;
			SliderSensitivityKeyboardElevator.value = mySettingsOnDisk.valSliderSensitivityKeyboardElevator;

			SliderSensitivityGamepadAileron.value = mySettingsOnDisk.valSliderSensitivityGamepadAileron;
			SliderSensitivityGamepadElevator.value = mySettingsOnDisk.valSliderSensitivityGamepadElevator;
			SliderSensitivityGamepadRudder.value = mySettingsOnDisk.valSliderSensitivityGamepadRudder;

			ToggleInvertGamepadAileron.isOn = mySettingsOnDisk.valToggleInvertGamepadAileron;
			ToggleInvertGamepadElevator.isOn = mySettingsOnDisk.valToggleInvertGamepadElevator;
			ToggleInvertGamepadRudder.isOn = mySettingsOnDisk.valToggleInvertGamepadRudder;
			DropdownGamepadChannelAileron.value = mySettingsOnDisk.valDropdownGamepadChannelAileron;
			DropdownGamepadChannelElevator.value = mySettingsOnDisk.valDropdownGamepadChannelElevator;
			DropdownGamepadChannelRudder.value = mySettingsOnDisk.valDropdownGamepadChannelRudder;

			SliderSensitivityMouseX.value = mySettingsOnDisk.valSliderSensitivityMouseX;
			SliderSensitivityMouseY.value = mySettingsOnDisk.valSliderSensitivityMouseY;

			SliderSensitivityGyroAileron.value = mySettingsOnDisk.valSliderSensitivityGyroAileron;
			SliderSensitivityGyroElevator.value = mySettingsOnDisk.valSliderSensitivityGyroElevator;
			SliderSensitivityGyroRudder.value = mySettingsOnDisk.valSliderSensitivityGyroRudder;

			VarioVolumeSlider.value = mySettingsOnDisk.valVarioVolumeSlider;

			RaceToggle.isOn = mySettingsOnDisk.valRaceToggle;

			WindMinSlider.value = mySettingsOnDisk.valWindMinSlider;
			WindMaxSlider.value = mySettingsOnDisk.valWindMaxSlider;
			NumThermalsSlider.value = mySettingsOnDisk.valNumThermalsSlider;
			NumStepsSlider.value = mySettingsOnDisk.valNumStepsSlider;


		} else {
			MessageController.showMessage("No settings found in " + filePath);
		}
	}

	void Start () {
		// The panel starts hidden.
		ThisCanvas.SetActive(false);
	}

	public void OkClicked() {
		ThisCanvas.SetActive(false);
	}


}
