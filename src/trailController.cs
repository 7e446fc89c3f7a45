using UnityEngine;

public class trailController : MonoBehaviour {

    public bool State = true;

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    /// <summary>
    /// 0 turns it off, 2 turns it on and any other value toggles. SetActive switches off the whole
    /// GameObject, including this component.
    /// </summary>
    public void onOff(int Switch) {
        if(Switch == 0) State = false;
        else if(Switch == 2) State = true;
        else State = !State;
        this.gameObject.SetActive(State);
    }
}
