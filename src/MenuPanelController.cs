/*
 * Handles the pause menu's buttons: each sets Time.timeScale, unpauses AircraftController and
 * swaps the menu for the instruments. Restart records a new run with initRecorder(1), Playback
 * replays with initRecorder(2), and Resume uses that mode to decide whether to restore the
 * playback speed.
 */
using UnityEngine;

public class MenuPanelController : MonoBehaviour {

	public persistentMemoryController persistentMemoryController;
	public AircraftController AircraftController;
	public BartController BartController;
	public RewardController RewardController;

	public GameObject PlaybackPanel;
	public UnityEngine.UI.Button ButtonPlayback;
	public GameObject InstrumentsCanvas;
	public UnityEngine.UI.Button ButtonContinue;
	public UnityEngine.UI.Toggle NewThermalsToggle;
	public GameObject SettingsPanel;
	public UnityEngine.UI.Text SettingsJoystickName;
	/// <summary>
	/// Time scale used during playback; PlaybackClicked resets it to 1.
	/// </summary>
	float PlaybackSpeed = 1;

	void Start() {
	}


	void Update () {
	}


	/// <summary>
	/// Each click halves the factor (1, 0.5, 0.25); PlaybackMinusClicked doubles it (1, 2, 4).
	/// There is no bound in either direction.
	/// </summary>
	public void PlaybackPlusClicked() {
		PlaybackSpeed /= 2f;
		Time.timeScale = PlaybackSpeed;
	}
	public void PlaybackMinusClicked() {
		PlaybackSpeed *= 2f;
		Time.timeScale = PlaybackSpeed;
	}

	public void ResumeClicked() {

		// Mode 2 is the mode PlaybackClicked sets; any other mode resumes at normal speed.
		if (persistentMemoryController.RecordMode == 2)
			Time.timeScale = PlaybackSpeed;
		else Time.timeScale = 1;

		AircraftController.GameIsPaused = false;
		gameObject.SetActive(false);
		InstrumentsCanvas.SetActive(true);
		ButtonPlayback.interactable = true;
		if (persistentMemoryController.RecordMode == 2)
			PlaybackPanel.SetActive(true);

	}
	public void RestartClicked() {
		if (NewThermalsToggle.isOn)
			BartController.setNewThermals(true);
		BartController.setVisible();
		AircraftController.GameIsPaused = false;
		AircraftController.resetAircraft();
		persistentMemoryController.initRecorder(1);
		Time.timeScale = 1;
		gameObject.SetActive(false);
		PlaybackPanel.SetActive(false);
		InstrumentsCanvas.SetActive(true);
		ButtonContinue.interactable = true;
		ButtonPlayback.interactable = true;
		// Clears reached turn points, the top and finish flags and gameTime, so the new run starts
		// from zero.
		RewardController.InitializeRewardSystem();
	}
	public void PlaybackClicked() {
		AircraftController.resetAircraft();
		persistentMemoryController.initRecorder(2);
		Time.timeScale = 1;
		PlaybackSpeed = 1;
		AircraftController.GameIsPaused = false;
		gameObject.SetActive(false);
		PlaybackPanel.SetActive(true);
		InstrumentsCanvas.SetActive(true);
		RewardController.InitializeRewardSystem();
	}

	public void HelpClicked() {
		Application.OpenURL("http://thermiktrainer.example/games/ThermikTrainer/index.html");
	}


	public void SettingsClicked() {
		SettingsJoystickName.text = "";
		// Names are appended with no separator; with no gamepad the label stays empty.
		for (int i = 0; i < Input.GetJoystickNames().Length; i++) {
			SettingsJoystickName.text += Input.GetJoystickNames()[i];
		}
		SettingsPanel.SetActive(true);
	}

	public void QuitClicked() {
		Application.Quit();
	}
}
