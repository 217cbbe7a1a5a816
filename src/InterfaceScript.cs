/*
 * Turns a completed tap on pauseButton into mainScript.pause: a press sets pressed, and on release
 * a ray from the main camera is compared with the button.
 */
using UnityEngine;

using Holoville.HOTween;

public class InterfaceScript : MonoBehaviour {

	public GameObject pauseButton;
	public MainGameLogicScript mainScript;

	private bool pressed;

	// Use this for initialization
	void Start () {
		
	}

	// Update is called once per frame
	void Update () {

		if (Input.GetMouseButtonDown (0)) {
			pressed = true;
		}
		
		if(Input.GetMouseButtonUp(0)) {
			
			if(pressed) {

				pressed = false;

				RaycastHit hit;
				Ray rayOrigin = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				if(Physics.Raycast(rayOrigin, out hit)) {
					
					if(hit.transform == pauseButton.transform) {
						mainScript.pause();
					}
				}
			}
		}
	}
}
