/*
 * Checks the phone-number and digit validators and the recorder's record-then-play-back cycle
 * without building the game scene.
 */
using TMPro;
using UnityEngine;
using Xunit;

// The stand-in engine holds static state, so tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class NoSceneTests {

	[Fact]
	public void PhoneNumberValidatorFormatsDigitsAndMovesCaret() {
		TMP_InputValidator validator = new TMP_PhoneNumberValidator();
		string text = "";
		int pos = 0;
		foreach (char ch in "1234567890")
			Assert.Equal(ch, validator.Validate(ref text, ref pos, ch));
		Assert.Equal("(123) 456-7890", text);
		// Ten digits fill the pattern to 14 characters, with the caret at its end.
		Assert.Equal(14, pos);

		Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'a'));
		Assert.Equal("(123) 456-7890", text);
	}

	[Fact]
	public void DigitValidatorTakesDigitsOnly() {
		TMP_InputValidator validator = new TMP_DigitValidator();
		string text = "";
		// The caret starts at 3 with empty text: an accepted digit moves it one place, and a
		// rejected character leaves it where it is.
		int pos = 3;
		Assert.Equal('7', validator.Validate(ref text, ref pos, '7'));
		Assert.Equal(4, pos);
		Assert.Equal((char)0, validator.Validate(ref text, ref pos, 'x'));
		Assert.Equal(4, pos);
	}

	[Fact]
	public void RecorderPlaysBackFramesInOrderThenZero() {
		// Clears engine state left by earlier tests.
		Engine.Reset();
		persistentMemoryController recorder = new GameObject().AddComponent<persistentMemoryController>();
		recorder.initRecorder(1);
		Vector3[] frames = { new Vector3(1, 2, 3), new Vector3(4, 5, 6), new Vector3(7, 8, 9) };
		foreach (Vector3 frame in frames)
			recorder.recordControls(frame);

		recorder.initRecorder(2);
		int[] percent = { 33, 66, 100 };
		for (int i = 0; i < 3; i++) {
			Assert.Equal(frames[i], recorder.getRecordedControls());
			// Progress after each of the three frames: 33, 66 and 100 match 1/3, 2/3 and 3/3 with
			// the fraction cut off.
			Assert.Equal(percent[i], recorder.getRemainingTime());
		}
		Assert.Equal(new Vector3(0, 0, 0), recorder.getRecordedControls());
	}
}
