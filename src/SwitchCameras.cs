/*
 * Cycles four cameras through five view states on each new press of a joystick button, and keeps
 * Camera1 trailing the followed object. Start sets the first depth order and captures Camera1's
 * offset from the object, Update applies that offset every frame and calls CameraSwitcher on a
 * press.
 */
using UnityEngine;

public class SwitchCameras : MonoBehaviour {

    public Camera Camera0;
    public Camera Camera1;
    public Camera Camera2;
    public Camera Camera3;


    private Camera[] Cameras = new Camera[NUM_CAMERAS];


    public GameObject objectToFollow;

    const int NUM_CAMERAS = 4;
    const int NUM_AVERAGE = 20;
    
    private Vector3[] Average = new Vector3[NUM_AVERAGE];

    private Vector3 TopCameraOffset;

    public int ActiveCamera;

    private bool ButtonPressed;

    void Start(){

        Camera3.depth=-1;
        Camera0.depth=1;

        Cameras[0] = Camera0;
        Cameras[0] = Camera1;
        Cameras[0] = Camera2;
        Cameras[0] = Camera3;

        TopCameraOffset = Camera1.transform.position - objectToFollow.transform.position;


        for(int i=0; i<NUM_AVERAGE; i++){

            Average[i] = Camera1.transform.position;

        }

    }

    /// <summary>
    /// Steps ActiveCamera through 0, 1, 2, 3 and 4, then back to 0 when it reaches 5. States 1 to 3
    /// pass the highest depth, which draws last and covers the rest, on to the next camera. State 4
    /// splits the screen, and state 0 restores full-screen views with Camera0 on top.
    /// </summary>
    public void CameraSwitcher() {

        ActiveCamera++;

        if(ActiveCamera==NUM_CAMERAS+1) ActiveCamera = 0;

        if(ActiveCamera==0){
            Camera0.rect = new Rect(0,0,1f,1f);
            Camera1.rect = new Rect(0,0,1f,1f);
            Camera2.rect = new Rect(0,0,1f,1f);
            Camera3.rect = new Rect(0,0,1f,1f);
            Camera3.depth=-1;
            Camera0.depth=1;

        }

        if(ActiveCamera==1){
                  
            Camera0.depth=-1;
            Camera1.depth=1;
        }            

        if(ActiveCamera==2){
            Camera1.depth=-1;
            Camera2.depth=1;
        }  

        if(ActiveCamera==3){
            Camera2.depth=-1;
            Camera3.depth=1;
        }      

        if(ActiveCamera==4){
            // Rects are (x, y, width, height) as screen fractions, so Camera0 is bottom-left,
            // Camera1 top-left, Camera2 bottom-right and Camera3 top-right.
            Camera0.rect = new Rect(0,0,0.5f,0.5f);
            Camera1.rect = new Rect(0,0.5f,0.5f,0.5f);
            Camera2.rect = new Rect(0.5f,0,0.5f,0.5f);
            Camera3.rect = new Rect(0.5f,0.5f,0.5f,0.5f);
        }       

    }

    void Update() {

        Camera1.transform.position = objectToFollow.transform.position + TopCameraOffset;

        
        // ButtonPressed stays set until the button is released, so holding the button switches
        // only once rather than every frame.
        if(Input.GetButton("JoyButtonA") & !ButtonPressed) {
            ButtonPressed = true;
            CameraSwitcher();
        }
        if(!Input.GetButton("JoyButtonA")) ButtonPressed = false;
      }
}
