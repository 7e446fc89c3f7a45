/*
 * Builds every object of the game once, when Program constructs it, and wires the scripts' public
 * references as the scene would hold them. Each new GameObject joins Engine.objects, so the order
 * of the statements below is the order in which Engine starts the scripts on the first frame and
 * the order in which Show lists them. Obj makes a placed object, Control hangs a labelled control
 * under a panel, and Click adds a button whose onClick calls a script method.
 */
using System.Reflection;
using TMPro.Examples;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// The game's scene, as the engine loads it: each script of src/ on its object, with its public
/// references wired and the panels' labels in German, the scene's language. The first frame
/// (Engine.Play) starts the scripts.
/// </summary>
public class GliderScene {

	public AircraftController aircraft;
	public trailController trail;
	public BartController thermals;
	public persistentMemoryController recorder;
	public MenuPanelController menu;
	public SettingsController settings;
	/// <summary>
	/// Program reads this after each typed line to print the message box text.
	/// </summary>
	public MessageController message;
	public LanguageChangerController language;
	public RewardController reward;
	public VariometerController vario;
	public SwitchCameras cameras;
	public VillageController village;
	public Benchmark03 benchmark;

	public GliderScene() {
		// The language object comes first so that it starts while the settings panel is still shown.
		language = Obj("Language", null).AddComponent<LanguageChangerController>();

		// AircraftController.Start stores this position, so resetAircraft returns the glider to
		// (0, 100, 0).
		GameObject glider = Obj("Glider", null, new Vector3(0, 100, 0));
		aircraft = glider.AddComponent<AircraftController>();
		// A child of the glider, so it counts as active only while the glider is.
		trail = Obj("Trail", glider, glider.transform.position).AddComponent<trailController>();
		thermals = Obj("Thermals", null).AddComponent<BartController>();
		// Set before the first frame because BartController.Start sizes and places the columns
		// from top.
		thermals.top = 300;
		recorder = Obj("Recorder", null).AddComponent<persistentMemoryController>();

		GameObject messageBox = Obj("MessageBox", null);
		message = messageBox.AddComponent<MessageController>();
		message.okButton = Control<Button>(messageBox, "OkButton", "OK");
		message.messageField = Control<InputField>(messageBox, "MessageField", null);
		// Inactive from the start, so MessageController is not started and Program prints no
		// message until the box is activated.
		messageBox.SetActive(false);

		GameObject settingsPanel = Obj("SettingsPanel", null);
		settings = settingsPanel.AddComponent<SettingsController>();
		settings.MessageController = message;
		settings.ThisCanvas = settingsPanel;
		// Each public field of SettingsController that is still null and holds a Component type
		// gets a control named after the field on the settings panel; with no label, Control just
		// adds that type, so VarioVolumeSlider becomes an object carrying a Slider.
		// MessageController, set just above, is skipped because it is no longer null.
		foreach (FieldInfo field in typeof(SettingsController).GetFields())
			if (field.GetValue(settings) == null && typeof(Component).IsAssignableFrom(field.FieldType))
				field.SetValue(settings, Control(settingsPanel, field.Name, null, field.FieldType));
		settings.VarioVolumeSlider.value = 0.5f;
		settings.RaceToggle.isOn = true;
		foreach (string word in new[] { "Tastatur", "Maus", "Querruder", "Seitenruder", "Höhenruder", "Empfindlichkeit", "Kanal", "Thermiken", "Stufen" })
			Control<Text>(settingsPanel, word, word);
		Click(settingsPanel, "ButtonLoad", "Laden", settings.LoadSettings);
		Click(settingsPanel, "ButtonSave", "Speichern", settings.SaveSettings);
		Click(settingsPanel, "ButtonOk", "OK", settings.OkClicked);

		GameObject camerasObject = Obj("Cameras", null);
		cameras = camerasObject.AddComponent<SwitchCameras>();
		cameras.Camera0 = Obj("Camera0", camerasObject, new Vector3(0, 100, -20)).AddComponent<Camera>();
		cameras.Camera1 = Obj("Camera1", camerasObject, new Vector3(0, 300, 0)).AddComponent<Camera>();
		cameras.Camera2 = Obj("Camera2", camerasObject, new Vector3(-200, 50, 0)).AddComponent<Camera>();
		cameras.Camera3 = Obj("Camera3", camerasObject, new Vector3(0, 2, -50)).AddComponent<Camera>();
		cameras.objectToFollow = glider;

		GameObject menuPanel = Obj("MenuPanel", null);
		menu = menuPanel.AddComponent<MenuPanelController>();
		menu.persistentMemoryController = recorder;
		menu.AircraftController = aircraft;
		menu.BartController = thermals;
		menu.SettingsPanel = settingsPanel;
		// With a non-null label, Control adds a Text first and returns that same Text, because the
		// requested type is Text, so no second component is added.
		menu.SettingsJoystickName = Control<Text>(settingsPanel, "SettingsJoystickName", "");
		// Read while the scene is built, before any Start has run, so the help text is whatever
		// the language component holds after construction.
		Control<Text>(menuPanel, "HelpText", language.Dictionary[0][0]);
		Click(menuPanel, "ButtonRestart", "Neustart", menu.RestartClicked);
		Click(menuPanel, "ButtonQuit", "Ende", menu.QuitClicked);
		menu.ButtonContinue = Click(menuPanel, "ButtonContinue", "Weiter!", menu.ResumeClicked);
		menu.ButtonPlayback = Click(menuPanel, "ButtonPlayback", "Wiedergabe", menu.PlaybackClicked);
		menu.ButtonContinue.interactable = menu.ButtonPlayback.interactable = false;
		// Here Control adds a Text for the label and then, as a Toggle is not a Text, a Toggle on
		// the same object, which it returns.
		menu.NewThermalsToggle = Control<Toggle>(menuPanel, "NewThermalsToggle", "Neue Thermik");
		menu.NewThermalsToggle.isOn = true;
		Click(menuPanel, "ButtonSettings", "Einstellungen", menu.SettingsClicked);
		Click(menuPanel, "ButtonHelp", "Online-Hilfe", menu.HelpClicked);

		// Instruments and PlaybackPanel are made inactive once their buttons exist, so neither
		// they nor their children appear in Show until activated.
		menu.InstrumentsCanvas = Obj("Instruments", null);
		Control<Text>(menu.InstrumentsCanvas, "PauseLabel", "Pause/Menü");
		Click(menu.InstrumentsCanvas, "ButtonCamera", "Kamera", cameras.CameraSwitcher);
		menu.InstrumentsCanvas.SetActive(false);
		menu.PlaybackPanel = Obj("PlaybackPanel", null);
		Click(menu.PlaybackPanel, "ButtonPlus", "+", menu.PlaybackPlusClicked);
		Click(menu.PlaybackPanel, "ButtonMinus", "-", menu.PlaybackMinusClicked);
		menu.PlaybackPanel.SetActive(false);

		language.Menu = menuPanel;
		language.Instruments = menu.InstrumentsCanvas;
		language.Settings = settingsPanel;

		reward = Obj("Race", null).AddComponent<RewardController>();
		reward.MessageController = message;
		reward.AircraftController = aircraft;
		reward.BartController = thermals;
		reward.LanguageChangerController = language;
		reward.glider = glider;
		// The same Toggle the settings panel holds, switched on above, so both scripts see one
		// race setting.
		reward.raceToggle = settings.RaceToggle;
		reward.cylinderMaterial = new Material { name = "CylinderMaterial" };
		reward.wayPoint1 = Obj("TurnPoint1", null, new Vector3(500, 0, 0));
		reward.wayPoint2 = Obj("TurnPoint2", null, new Vector3(0, 0, 500));
		reward.wayPoint3 = Obj("TurnPoint3", null, new Vector3(-500, 0, 0));
		reward.wayPoint4 = Obj("TurnPoint4", null, new Vector3(0, 0, -500));
		reward.goal = Obj("Goal", null, new Vector3(250, 0, 250));
		menu.RewardController = reward;

		vario = Obj("Vario", null).AddComponent<VariometerController>();
		// Shares the settings slider, so a volume set on the panel is the one the variometer
		// reads.
		vario.VarioVolumeSlider = settings.VarioVolumeSlider;
		vario.AircraftController = aircraft;

		village = Obj("Village", null, new Vector3(-300, 0, 300)).AddComponent<VillageController>();
		village.house = Obj("House", null, village.transform.position);

		GameObject benchmarkObject = Obj("Benchmark03", null);
		benchmark = benchmarkObject.AddComponent<Benchmark03>();
		benchmark.TheFont = new Font { name = "Font", material = new Material { name = "FontMaterial" } };
		benchmarkObject.SetActive(false);
	}

	static GameObject Obj(string name, GameObject parent, Vector3 position = default) {
		GameObject obj = new GameObject(name);
		// A null parent leaves the object at the root; position is set in world space and defaults
		// to (0, 0, 0).
		obj.transform.parent = parent?.transform;
		obj.transform.position = position;
		return obj;
	}

	/// <summary>A control on a panel, with a label when one is given.</summary>
	static Component Control(GameObject panel, string name, string label, System.Type type) {
		// With a label, a Text holding it is added first; when the requested type is Text or a
		// base of it, that Text is the result, otherwise the type is added beside it.
		// IsInstanceOfType(null) is false, so without a label the type is always added.
		GameObject obj = Obj(name, panel);
		if (label != null)
			obj.AddComponent<Text>().text = label;
		Component existing = obj.GetComponent<Text>();
		return type.IsInstanceOfType(existing) ? existing : obj.AddComponent(type);
	}

	static T Control<T>(GameObject panel, string name, string label) where T : Component =>
		(T)Control(panel, name, label, typeof(T));

	static Button Click(GameObject panel, string name, string label, UnityAction onClick) {
		Button button = Control<Button>(panel, name, label);
		button.onClick.AddListener(onClick);
		return button;
	}
}
