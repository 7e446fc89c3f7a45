using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Generates its own tone in OnAudioFilterRead, 400 Hz on the first channel and 1000 Hz on the
/// second. Pitch follows the climb rate.
/// </summary>
public class VariometerController : MonoBehaviour {
	float frequency1 = 400f;
	float frequency2 = 1000f;

	float sampleRate = 44100f;
	float waveLengthInSeconds = 2.0f;


    public Slider VarioVolumeSlider;

	public AircraftController AircraftController;

	private bool gameIsPausedOld = true;

	public bool AcousticVarioOn;

	AudioSource VarioAudioSource;

	float VarioTimeIndex;

	// The source's pitch does not reach samples made in OnAudioFilterRead, and that method runs on
	// the audio thread, which may not read the source. So SetVarioPitch keeps a copy here.
	float varioPitch = 1f;

	void Start()
	{
		// No clip is assigned, so the sound comes from OnAudioFilterRead while playing.
		// spatialBlend 0 keeps it 2D.
		VarioAudioSource = gameObject.AddComponent<AudioSource>();
		VarioAudioSource.playOnAwake = false;
		VarioAudioSource.spatialBlend = 0;
		VarioAudioSource.Stop();

		VarioVolumeSlider.onValueChanged.AddListener(delegate{
			SetVarioVolume();
		});
		VarioOnOff(false,true);
		SetVarioVolume();

	}

	void Update()
	{
		// Acts only when the pause state changes. Passing remember=false keeps pausing from
		// overwriting the player's on/off choice.
		if(AircraftController.GameIsPaused != gameIsPausedOld)
		{
			VarioOnOff(AcousticVarioOn & !AircraftController.GameIsPaused,false);
			gameIsPausedOld = AircraftController.GameIsPaused;
		}
	}	
	
	public void VarioOnOff(bool varioOn, bool remember) {
		if(remember) AcousticVarioOn = varioOn;
		if(varioOn) {
			VarioAudioSource.Play();
			Debug.Log("Vario on");
		}
		else {
			VarioAudioSource.Stop();
			Debug.Log("Vario off");
		}
	}

	public void VarioToggle() {
		VarioOnOff(!AcousticVarioOn, true);
	}

    public void SetVarioVolume()
    {
		VarioAudioSource.volume = VarioVolumeSlider.value;
    }

	public void SetVarioPitch(float rise)
	{
		// For example, rise 0 gives 2.5 and rise 4 gives 3.5. Any rise of -6 or below is clamped
		// to 1.0.
		float pitch = 2.5f + (rise / 4);
		if(pitch < 1.0f) pitch = 1.0f;
		VarioAudioSource.pitch = pitch;
		varioPitch = pitch;

	}

	void OnAudioFilterRead(float[] data, int channels)
	{
		// Samples are interleaved by channel. Mono output gets only the 400 Hz tone, and channels
		// beyond the second are left untouched.
		for (var i = 0; i < data.Length; i += channels)
		{
			data[i] = CreateSine(VarioTimeIndex, frequency1, sampleRate);


			if(channels == 2)
			{

				data[i+1] = CreateSine(VarioTimeIndex, frequency2, sampleRate);
			}


			
			// The index moves by the pitch each sample and wraps at 88200 (2 s at pitch 1). That is
			// exactly 800 cycles at 400 Hz and 2000 at 1000 Hz, so both sines stay continuous
			// across the wrap.
			VarioTimeIndex += varioPitch;

			//if the time index crosses the wave length
			if (VarioTimeIndex >= (sampleRate * waveLengthInSeconds))
			{
				//turn the time back by the wave length
				VarioTimeIndex -= sampleRate * waveLengthInSeconds;
			}
		}
	}

	public float CreateSine(float timeIndex, float frequency, float sampleRate)
	{
		return Mathf.Sin(2 * Mathf.PI * timeIndex * frequency / sampleRate);
	}




}
