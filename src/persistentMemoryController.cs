/*
 * Stores up to 16383 control vectors and plays them back. initRecorder(1) clears the recording,
 * recordControls appends, initRecorder(2) rewinds, getRecordedControls reads, and getRemainingTime
 * advances.
 */
using UnityEngine;

public class persistentMemoryController : MonoBehaviour{

	const int NUM_RECORD_FRAMES = 16383;
	Vector3 [] RecordedControls = new Vector3[NUM_RECORD_FRAMES];

	public int FrameCounterNonRemanent;


	public int RecordMax;
	public static int RecordMode;
	public int RecordLength;


	public int initRecorder(int Mode){
		RecordMode = Mode;
		if(Mode == 1) RecordLength = 0;
		if(Mode == 2) FrameCounterNonRemanent = 0;
		return Mode;
	}



	public int recordControls(Vector3 Controls){
		if(RecordLength < NUM_RECORD_FRAMES) RecordedControls[RecordLength] = Controls;
		// RecordLength stops at 16382, so once the buffer is full each call overwrites the last
		// slot and returns 1.
		if(RecordLength < (NUM_RECORD_FRAMES - 1)) RecordLength++;

		return NUM_RECORD_FRAMES - RecordLength;
	}

	public Vector3 getRecordedControls(){

		Vector3 ret = new Vector3(0f,0f,0f);
		if(FrameCounterNonRemanent < RecordLength) ret = RecordedControls[FrameCounterNonRemanent];

		return ret;
	}

	public int getRemainingTime(){

		FrameCounterNonRemanent++;
		// Gives the percent played, so frame 50 of 200 gives 25. With nothing recorded it gives
		// 100.
		if(RecordLength > 0) return ((100 * FrameCounterNonRemanent) / RecordLength);
		return 100;
	}

    // Use this for initialization
    void Start () {

		RecordMax = NUM_RECORD_FRAMES;
		FrameCounterNonRemanent = 0;


    }
    
    // Update is called once per frame
    void Update () {
        
    }


}
