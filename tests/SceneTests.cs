/*
 * Drives the glider game through a GliderScene running on the simulated Engine, with one test
 * method per game feature. Each test instance makes its own temporary folder, points
 * Application.persistentDataPath at it before building a scene, and deletes it in Dispose, so
 * settings, records and the chosen language written there stay within one test. NewScene resets
 * the engine and builds a fresh scene over the same folder, which is how tests show that data
 * survives a restart. Most tests call RestartClicked first so a flight is running, then act
 * through menu handlers, FlyTo and Engine.Play, and read results from scene components and the
 * message box.
 */
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>One test a job of the game, through the example's scene, each on its own data folder.</summary>
public class SceneTests : IDisposable {

	/// <summary>
	/// xUnit builds a new instance for each test, so each test gets a new folder; every scene made
	/// in one test shares it.
	/// </summary>
	readonly string folder = Directory.CreateTempSubdirectory().FullName;
	GliderScene scene;

	public SceneTests() {
		scene = NewScene();
	}

	public void Dispose() {
		Directory.Delete(folder, true);
	}

	/// <summary>
	/// The engine is reset and the data path set before the scene is constructed, so the scene
	/// starts on this test's folder. One Engine.Step is then played, so the scene has run a frame
	/// before any assertion.
	/// </summary>
	GliderScene NewScene() {
		Engine.Reset();
		Application.persistentDataPath = folder;
		GliderScene newScene = new GliderScene();
		Engine.Play(Engine.Step);
		return newScene;
	}

	/// <summary>
	/// Matches names exactly and keeps Engine.objects order; Label takes the first match, so it
	/// throws if no object has that name.
	/// </summary>
	static GameObject[] Named(string name) => Engine.objects.Where(o => o.name == name).ToArray();
	static Text Label(string name) => Named(name)[0].GetComponent<Text>();
	/// <summary>
	/// Null whenever the message object is inactive, so Assert.Null(Message) means no message is
	/// shown.
	/// </summary>
	string Message => scene.message.gameObject.activeSelf ? scene.message.messageField.text : null;

	void FlyTo(float x, float y, float z) {
		// Pressing OK first clears any message from the previous move, so checks after this call
		// see only what the new position triggers. The step afterwards lets the game react to the
		// new position.
		scene.message.okButton.onClick.Invoke();
		scene.aircraft.transform.position = new Vector3(x, y, z);
		Engine.Play(Engine.Step);
	}

	[Fact]
	public void RestartLaysOutNewThermalsAndStartsAFreshFlight() {
		scene.menu.RestartClicked();
		FlyTo(500, 100, 0);
		// One recorded frame makes RecordLength non-zero, so the later check that it is 0 shows
		// the restart cleared the recording.
		scene.recorder.recordControls(new Vector3(1, 1, 1));
		Vector3[] thermals = Named("Thermal").Select(t => t.transform.position).ToArray();
		float windDirection = scene.thermals.WindDirection;
		// Thermals are hidden before the second restart so the test can check that the new
		// thermals come up inactive.
		scene.thermals.Visible = false;

		scene.menu.RestartClicked();

		Assert.Equal(BartController.NUM_THERMALS, Named("Thermal").Length);
		// The thermal count stays the same while the positions and the wind direction must change,
		// so a restart that kept the old layout fails here.
		Assert.NotEqual(thermals, Named("Thermal").Select(t => t.transform.position).ToArray());
		Assert.NotEqual(windDirection, scene.thermals.WindDirection);
		Assert.All(Named("Thermal"), t => Assert.False(t.activeSelf));
		Assert.Equal(new Vector3(0, 100, 0), scene.aircraft.transform.position);
		Assert.Equal(1, persistentMemoryController.RecordMode);
		Assert.Equal(0, scene.recorder.RecordLength);
		Assert.False(scene.menu.gameObject.activeSelf);
		Assert.True(scene.menu.InstrumentsCanvas.activeSelf);
		Assert.True(scene.menu.ButtonContinue.interactable && scene.menu.ButtonPlayback.interactable);
		Assert.Equal(1f, Time.timeScale);
		Assert.False(scene.reward.wayPointData[0].reached);
		Assert.Equal(0f, scene.reward.gameTime);
	}

	[Fact]
	public void ResumeUsesPlaybackSpeedOnlyInPlaybackMode() {
		scene.menu.RestartClicked();
		scene.menu.PlaybackMinusClicked();
		scene.menu.ResumeClicked();
		Assert.Equal(1f, Time.timeScale);
		Assert.False(scene.aircraft.GameIsPaused);
		Assert.False(scene.menu.PlaybackPanel.activeSelf);

		scene.menu.PlaybackClicked();
		scene.menu.PlaybackPanel.SetActive(false);
		scene.menu.PlaybackMinusClicked();
		scene.aircraft.GameIsPaused = true;
		scene.menu.ResumeClicked();
		Assert.Equal(2f, Time.timeScale);
		Assert.False(scene.aircraft.GameIsPaused);
		Assert.True(scene.menu.PlaybackPanel.activeSelf);
	}

	[Fact]
	public void PlaybackReplaysFromTheStartAndSpeedButtonsScaleTime() {
		scene.menu.RestartClicked();
		scene.menu.PlaybackMinusClicked();
		scene.recorder.getRemainingTime();
		// Moving the aircraft away from the start lets the position check after PlaybackClicked
		// show that playback returns it to (0, 100, 0).
		scene.aircraft.transform.position = new Vector3(50, 120, 0);

		scene.menu.PlaybackClicked();
		Assert.Equal(2, persistentMemoryController.RecordMode);
		Assert.Equal(0, scene.recorder.FrameCounterNonRemanent);
		Assert.Equal(new Vector3(0, 100, 0), scene.aircraft.transform.position);
		Assert.True(scene.menu.PlaybackPanel.activeSelf);
		Assert.Equal(1f, Time.timeScale);

		// From 1, two minus presses resume at 4, and a plus press then gives 2 with no further
		// Resume, so each press doubles or halves the time scale.
		scene.menu.PlaybackMinusClicked();
		scene.menu.PlaybackMinusClicked();
		scene.menu.ResumeClicked();
		Assert.Equal(4f, Time.timeScale);
		scene.menu.PlaybackPlusClicked();
		Assert.Equal(2f, Time.timeScale);
	}

	[Fact]
	public void HelpOpensTheHelpAddressAndQuitQuits() {
		// The help page is seen as text written to the console. The old writer is restored in
		// finally, so a throw in HelpClicked still leaves later output going to the real console.
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try {
			scene.menu.HelpClicked();
		} finally {
			Console.SetOut(console);
		}
		Assert.Contains("http://thermiktrainer.example/games/ThermikTrainer/index.html", output.ToString());

		scene.menu.QuitClicked();
		Assert.True(Application.isQuitting);
	}

	[Fact]
	public void SettingsPanelListsJoysticksAndOkClosesIt() {
		Assert.False(scene.settings.ThisCanvas.activeSelf);
		// The field shows the joystick names joined with no separator, and it is empty once the
		// list is cleared.
		Input.joysticks.Add("Pad A");
		Input.joysticks.Add("Pad B");
		scene.menu.SettingsClicked();
		Assert.Equal("Pad APad B", scene.menu.SettingsJoystickName.text);
		Assert.True(scene.settings.ThisCanvas.activeSelf);
		scene.settings.OkClicked();
		Assert.False(scene.settings.ThisCanvas.activeSelf);

		Input.joysticks.Clear();
		scene.menu.SettingsClicked();
		Assert.Equal("", scene.menu.SettingsJoystickName.text);
	}

	[Fact]
	public void SettingsAreSavedAndLoadedBack() {
		SettingsController settings = scene.settings;
		settings.SliderSensitivityMouseX.value = 0.7f;
		settings.ToggleInvertGamepadRudder.isOn = true;
		settings.DropdownGamepadChannelElevator.value = 2;
		settings.VarioVolumeSlider.value = 0.3f;
		// The success message holds the full path of the settings file in the data folder.
		settings.SaveSettings();
		string file = Application.persistentDataPath + "/ThermikTrainerSettings.json";
		Assert.Equal("Settings saved in " + file, Message);

		settings.SliderSensitivityMouseX.value = 0.1f;
		settings.ToggleInvertGamepadRudder.isOn = false;
		settings.DropdownGamepadChannelElevator.value = 0;
		settings.VarioVolumeSlider.value = 0.9f;
		// Every control is changed before loading, so each assertion shows the saved value coming
		// back. The volume is read from the vario's AudioSource, which shows that loading also
		// applies the slider to the sound.
		settings.LoadSettings();
		Assert.Equal(0.7f, settings.SliderSensitivityMouseX.value);
		Assert.True(settings.ToggleInvertGamepadRudder.isOn);
		Assert.Equal(2, settings.DropdownGamepadChannelElevator.value);
		Assert.Equal(0.3f, scene.vario.GetComponent<AudioSource>().volume);

		// With the file gone, loading reports that no settings were found.
		File.Delete(file);
		settings.LoadSettings();
		Assert.Equal("No settings found in " + file, Message);
	}

	[Fact]
	public void LanguageTranslatesShownPanelsAndIsRemembered() {
		// The settings and instrument panels are shown first, so the translation also reaches
		// their labels. The joystick name set by hand must survive it.
		scene.menu.SettingsClicked();
		scene.menu.InstrumentsCanvas.SetActive(true);
		scene.menu.SettingsJoystickName.text = "Joy 1";
		scene.language.TranslateUI(true);
		Assert.Equal(scene.language.Dictionary[0][1], Label("HelpText").text);
		Assert.Equal("Restart", Label("ButtonRestart").text);
		Assert.Equal("Resume", Label("ButtonContinue").text);
		Assert.Equal("Camera", Label("ButtonCamera").text);
		Assert.Equal("Keyboard", Label("Tastatur").text);
		Assert.Equal("Joy 1", scene.menu.SettingsJoystickName.text);

		// A fresh scene on the same folder comes up in English, so the choice was saved. After
		// switching to German, yet another scene reports Deutsch. The label named Tastatur shows
		// Keyboard in both languages.
		scene = NewScene();
		Assert.Equal("English", scene.language.SelectedLanguage);
		Assert.Equal("Restart", Label("ButtonRestart").text);

		scene.language.TranslateUI(false);
		Assert.Equal("Neustart", Label("ButtonRestart").text);
		Assert.Equal("Keyboard", Label("Tastatur").text);
		Assert.Equal("Deutsch", NewScene().language.SelectedLanguage);
	}

	[Fact]
	public void MessageFreezesGameTimeUntilOk() {
		scene.menu.RestartClicked();
		scene.message.showMessage("Hallo");
		Assert.Equal("Hallo", Message);
		Assert.Equal(0f, Time.timeScale);
		float gameTime = scene.reward.gameTime;
		// With the time scale at 0, playing 0.2 seconds leaves the reward's game time unchanged.
		Engine.Play(0.2f);
		Assert.Equal(gameTime, scene.reward.gameTime);

		scene.message.okButton.onClick.Invoke();
		Assert.Null(Message);
		Assert.Equal(1f, Time.timeScale);
	}

	/// <summary>A new flight after the given seconds, through the turn points to the goal; returns the goal's message.</summary>
	string Race(bool thermalsVisible, float seconds) {
		// Each race restarts and plays the given seconds before flying, so the recorded time
		// differs between calls. The four turn points lie 500 units out along each axis. (250,
		// 100, 250) triggers nothing while the goal is closed and closes the task once the fourth
		// turn point opens it. Waypoint 4 is the goal cylinder, shown only after the fourth turn
		// point.
		scene.thermals.Visible = thermalsVisible;
		scene.menu.RestartClicked();
		Engine.Play(seconds);
		float[][] turnPoints = { new float[] { 500, 0 }, new float[] { 0, 500 }, new float[] { -500, 0 }, new float[] { 0, -500 } };
		for (int i = 0; i < 4; i++) {
			Assert.False(scene.reward.goalOpen);
			Assert.False(scene.reward.wayPointData[4].cylinder.activeSelf);
			FlyTo(250, 100, 250);
			Assert.Null(Message);
			FlyTo(turnPoints[i][0], 100, turnPoints[i][1]);
			Assert.Contains("Wendepunkt " + (i + 1) + "\terreicht", Message);
			Assert.Contains(i == 3 ? "Ziel\toffen" : "Ziel\tgeschlossen", Message);
		}
		Assert.True(scene.reward.wayPointData[4].cylinder.activeSelf);
		FlyTo(250, 100, 250);
		Assert.Contains("Aufgabe in " + scene.reward.gameTime.ToString("0.00") + " Sekunden geschlossen", Message);
		return Message;
	}

	[Fact]
	public void RaceKeepsTheBestTimeToGoalSeparatelyForVisibleThermals() {
		OverallTimeRecord records = scene.reward.overallTimeRecord;
		// Trace: the 2 second invisible race sets the invisible best. The 3 second invisible race
		// keeps it, and its message quotes that best to one decimal. The 3 second visible race
		// still counts as a best, because visible thermals keep a separate record. The 1 second
		// invisible race replaces the 2 second one. A new scene then reads the best back from the
		// folder.
		Assert.Contains("Gratuliere zur Bestzeit!", Race(false, 2));
		float best = records.timeRecordThermalsVisibleNo.timeToGoal;
		Assert.Equal(scene.reward.gameTime, best);

		string slower = Race(false, 3);
		Assert.Contains("Bisherige Bestzeit (mit unsichtbarer Thermik): " + best.ToString("0.0"), slower);
		Assert.DoesNotContain("Gratuliere zur Bestzeit!", slower);
		Assert.Equal(best, records.timeRecordThermalsVisibleNo.timeToGoal);

		Assert.Contains("Gratuliere zur Bestzeit!", Race(true, 3));
		Assert.Equal(scene.reward.gameTime, records.timeRecordThermalsVisibleYes.timeToGoal);
		Assert.Equal(scene.thermals.WindSpeed, records.timeRecordThermalsVisibleYes.windSpeed);
		Assert.Equal(best, records.timeRecordThermalsVisibleNo.timeToGoal);

		Assert.Contains("Gratuliere zur Bestzeit!", Race(false, 1));
		best = records.timeRecordThermalsVisibleNo.timeToGoal;
		Assert.Equal(scene.reward.gameTime, best);

		scene = NewScene();
		Assert.Equal(best, scene.reward.overallTimeRecord.timeRecordThermalsVisibleNo.timeToGoal);
	}

	[Fact]
	public void WithTheRaceOffTurnPointsAreMarkedSilently() {
		// With the race off, reaching the first turn point only sets its reached flag, with no
		// message and no cylinder shown.
		scene.settings.RaceToggle.isOn = false;
		scene.menu.RestartClicked();
		FlyTo(500, 100, 0);
		Assert.True(scene.reward.wayPointData[0].reached);
		Assert.Null(Message);
		Assert.All(scene.reward.wayPointData, w => Assert.False(w.cylinder.activeSelf));
	}

	/// <summary>A new flight that climbs to the top after the given seconds; returns the message.</summary>
	string Climb(bool thermalsVisible, float seconds) {
		// The aircraft is placed straight at the thermals' top height, so the reported time is
		// just the seconds played before that.
		scene.thermals.Visible = thermalsVisible;
		scene.menu.RestartClicked();
		Engine.Play(seconds);
		FlyTo(0, scene.thermals.top, 0);
		Assert.Contains("Top level in " + scene.reward.gameTime.ToString("0.0") + " Seconden erreicht", Message);
		return Message;
	}

	[Fact]
	public void TopLevelCountsOncePerFlightWithTheBestTimeRule() {
		TimeRecord visible = scene.reward.overallTimeRecord.timeRecordThermalsVisibleYes;
		Assert.Contains("Gratuliere zur Bestzeit!", Climb(true, 1));
		float best = visible.timeToTop;
		// Dropping down and climbing again in the same flight gives no second message.
		FlyTo(0, 100, 0);
		FlyTo(0, 300, 0);
		Assert.Null(Message);

		// Trace: the 2 second visible climb is not a best and leaves the 1 second record. The 2
		// second invisible climb is a best in its own record. Only the 0.5 second visible climb
		// lowers the visible record, and a new scene reads that lower value back.
		Assert.DoesNotContain("Gratuliere zur Bestzeit!", Climb(true, 2));
		Assert.Equal(best, visible.timeToTop);
		Assert.Contains("Gratuliere zur Bestzeit!", Climb(false, 2));
		Assert.Equal(best, visible.timeToTop);
		Assert.Contains("Gratuliere zur Bestzeit!", Climb(true, 0.5f));
		Assert.True(visible.timeToTop < best);
		Assert.Equal(visible.timeToTop, NewScene().reward.overallTimeRecord.timeRecordThermalsVisibleYes.timeToTop);
	}

	[Fact]
	public void FullRecorderOverwritesItsLastSlot() {
		persistentMemoryController recorder = scene.recorder;
		// Mode 1 records. After RecordMax + 2 frames, RecordLength ends at RecordMax - 1 and one
		// slot is reported as remaining.
		recorder.initRecorder(1);
		int remaining = 0;
		for (int i = 0; i < recorder.RecordMax + 2; i++)
			remaining = recorder.recordControls(new Vector3(i, 0, 0));
		Assert.Equal(1, remaining);
		Assert.Equal(recorder.RecordMax - 1, recorder.RecordLength);

		recorder.initRecorder(2);
		// Mode 2 plays back. The counter is set to the last frame by hand, so reading starts at
		// the end without stepping through every frame. The next read after that gives a zero
		// vector.
		recorder.FrameCounterNonRemanent = recorder.RecordLength - 1;
		Assert.Equal(new Vector3(recorder.RecordLength - 1, 0, 0), recorder.getRecordedControls());
		Assert.Equal(100, recorder.getRemainingTime());
		Assert.Equal(new Vector3(0, 0, 0), recorder.getRecordedControls());
	}

	/// <summary>
	/// The button is held for 0.1 seconds, which spans several frames, then released and stepped,
	/// so each call is exactly one press.
	/// </summary>
	void PressJoyButtonA() {
		Input.heldButtons.Add("JoyButtonA");
		Engine.Play(0.1f);
		Input.heldButtons.Remove("JoyButtonA");
		Engine.Play(Engine.Step);
	}

	[Fact]
	public void CamerasSwitchOncePerPressThroughTheSplitView() {
		SwitchCameras cameras = scene.cameras;
		// The first press puts camera 1 above camera 0 by depth. Three more presses reach the
		// split view, one quarter of the screen per camera. A fifth press returns to full-screen
		// camera 0.
		PressJoyButtonA();
		Assert.Equal(1, cameras.ActiveCamera);
		Assert.True(cameras.Camera1.depth > cameras.Camera0.depth);
		for (int i = 0; i < 3; i++)
			PressJoyButtonA();
		Assert.Equal(new Rect(0, 0, 0.5f, 0.5f), cameras.Camera0.rect);
		Assert.Equal(new Rect(0, 0.5f, 0.5f, 0.5f), cameras.Camera1.rect);
		Assert.Equal(new Rect(0.5f, 0, 0.5f, 0.5f), cameras.Camera2.rect);
		Assert.Equal(new Rect(0.5f, 0.5f, 0.5f, 0.5f), cameras.Camera3.rect);
		PressJoyButtonA();
		Assert.Equal(0, cameras.ActiveCamera);
		Assert.All(new[] { cameras.Camera0, cameras.Camera1, cameras.Camera2, cameras.Camera3 }, c => Assert.Equal(new Rect(0, 0, 1, 1), c.rect));
		Assert.True(cameras.Camera0.depth > cameras.Camera3.depth);

		// Camera 1 follows the aircraft 200 units above it: an aircraft at (100, 150, 50) puts the
		// camera at (100, 350, 50).
		scene.aircraft.transform.position = new Vector3(100, 150, 50);
		Engine.Play(Engine.Step);
		Assert.Equal(new Vector3(100, 350, 50), cameras.Camera1.transform.position);
	}

	[Fact]
	public void VariometerFollowsToggleAndPauseVolumeAndClimb() {
		AudioSource source = scene.vario.GetComponent<AudioSource>();
		scene.menu.RestartClicked();
		Engine.Play(Engine.Step);
		Assert.False(source.isPlaying);
		scene.vario.VarioToggle();
		Assert.True(source.isPlaying);

		// Pausing stops the sound but keeps AcousticVarioOn, so Resume starts it again without
		// another toggle.
		scene.aircraft.GameIsPaused = true;
		Engine.Play(Engine.Step);
		Assert.False(source.isPlaying);
		Assert.True(scene.vario.AcousticVarioOn);
		scene.menu.ResumeClicked();
		Engine.Play(Engine.Step);
		Assert.True(source.isPlaying);

		scene.settings.VarioVolumeSlider.value = 0.8f;
		Assert.Equal(0.8f, source.volume);
		// Worked values: a climb of 4 sets pitch 3.5, and a climb of -10 sets pitch 1.
		scene.vario.SetVarioPitch(4);
		Assert.Equal(3.5f, source.pitch);
		scene.vario.SetVarioPitch(-10);
		Assert.Equal(1f, source.pitch);

		// The expected samples are sines at 44100 samples per second, compared to five decimal
		// places.
		float[] data = source.ReadAudio(3, 2);
		Assert.Equal(Mathf.Sin(2 * Mathf.PI * 400 / 44100f), data[2], 5);
		Assert.Equal(Mathf.Sin(2 * Mathf.PI * 2 * 1000 / 44100f), data[5], 5);
		scene.vario.SetVarioPitch(4);
		data = source.ReadAudio(2, 1);
		Assert.Equal(Mathf.Sin(2 * Mathf.PI * 6.5f * 400 / 44100f), data[1], 5);

		scene.vario.VarioToggle();
		Assert.False(source.isPlaying);
	}

	[Fact]
	public void TrailSwitchesOffOnAndToggles() {
		// Observed sequence: 0 switches the trail off, 2 switches it on, 1 switches it off again,
		// and 7 switches it on.
		scene.trail.onOff(0);
		Assert.False(scene.trail.gameObject.activeSelf);
		scene.trail.onOff(2);
		Assert.True(scene.trail.gameObject.activeSelf);
		scene.trail.onOff(1);
		Assert.False(scene.trail.gameObject.activeSelf);
		scene.trail.onOff(7);
		Assert.True(scene.trail.gameObject.activeSelf);
	}

	[Fact]
	public void VillageBuildsTwelveHousesOnTheGrid() {
		Vector3 village = scene.village.transform.position;
		// Houses sit on a 4 by 3 grid, 25 units apart, offset from the village: x from -50 to +25
		// and z from -37.5 to +12.5. The i-then-j order must match the spawn order.
		Vector3[] expected = (from i in Enumerable.Range(0, 4) from j in Enumerable.Range(0, 3)
			select new Vector3(village.x + (i - 2) * 25, 0, village.z + (j - 1.5f) * 25)).ToArray();
		Assert.Equal(expected, Named("House(Clone)").Select(h => h.transform.position).ToArray());
	}

	[Fact]
	public void Benchmark03SpawnsTextMeshProOrLegacyTextMesh() {
		// With default settings, NumberOfNPC TextMeshPro objects spawn, each a yellow "@" at the
		// origin.
		scene.benchmark.gameObject.SetActive(true);
		Engine.Play(Engine.Step);
		TextMeshPro[] spawned = Engine.objects.Select(o => o.GetComponent<TextMeshPro>()).Where(t => t != null).ToArray();
		Assert.Equal(scene.benchmark.NumberOfNPC, spawned.Length);
		Assert.All(spawned, t => {
			Assert.Equal("@", t.text);
			Assert.Equal(new Color32(255, 255, 0, 255), t.color);
			Assert.Equal(new Vector3(0, 0, 0), t.transform.position);
		});

		// A fresh scene drops the first run's objects. Spawn type 1 then yields only legacy
		// TextMesh objects, all sharing the font's material.
		scene = NewScene();
		scene.benchmark.SpawnType = 1;
		scene.benchmark.NumberOfNPC = 3;
		scene.benchmark.gameObject.SetActive(true);
		Engine.Play(Engine.Step);
		TextMesh[] legacy = Engine.objects.Select(o => o.GetComponent<TextMesh>()).Where(t => t != null).ToArray();
		Assert.Equal(3, legacy.Length);
		Assert.All(legacy, t => Assert.Same(scene.benchmark.TheFont.material, t.GetComponent<Renderer>().sharedMaterial));
		Assert.DoesNotContain(Engine.objects, o => o.GetComponent<TextMeshPro>() != null);
	}
}
