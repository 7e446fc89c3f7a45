/*
 * Serializable container with one field per settings control, turned to and from JSON by
 * JsonUtility. SettingsController fills it before saving and reads it after loading.
 */
using UnityEngine;

[System.Serializable]
public class SettingsOnDisk {

	public float valSliderSensitivityKeyboardAileron;
	public float valSliderSensitivityKeyboardElevator;

	public float valSliderSensitivityGamepadAileron;
	public float valSliderSensitivityGamepadElevator;
	public float valSliderSensitivityGamepadRudder;

	public bool valToggleInvertGamepadAileron;
	public bool valToggleInvertGamepadElevator;
	public bool valToggleInvertGamepadRudder;

	/// <summary>
	/// Option indices of the channel dropdowns, not option texts.
	/// </summary>
	public int valDropdownGamepadChannelAileron;
	public int valDropdownGamepadChannelElevator;
	public int valDropdownGamepadChannelRudder;

	public float valSliderSensitivityMouseX;
	public float valSliderSensitivityMouseY;

	public float valSliderSensitivityGyroAileron;
	public float valSliderSensitivityGyroElevator;
	public float valSliderSensitivityGyroRudder;

	public float valVarioVolumeSlider;
	public bool valRaceToggle;
	public float valWindMinSlider;
	public float valWindMaxSlider;
	public float valNumThermalsSlider;
	public float valNumStepsSlider;

	public string SaveToJson() {
		return JsonUtility.ToJson(this);
	}
	/// <summary>
	/// Fields missing from the input keep their current values.
	/// </summary>
	public void CreateFromJson(string JsonInput) {
		JsonUtility.FromJsonOverwrite(JsonInput, this);
	}
}
