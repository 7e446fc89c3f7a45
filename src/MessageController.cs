/*
 * Shows a text in a panel and freezes game time until its OK button hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MessageController : MonoBehaviour {

	public UnityEngine.UI.Button okButton;
	public UnityEngine.UI.InputField messageField;

	public void showMessage(string myMessage) {
		messageField.text = myMessage;
		gameObject.SetActive(true);
		Time.timeScale = 0;
	}

	void okClicked() {
		// Sets the scale to 1, not to its value before showMessage.
		Time.timeScale = 1.0f;
		gameObject.SetActive(false);
	}


	void Start () {
		okButton.onClick.AddListener(okClicked);
	}
	

	void Update () {
	}
}
