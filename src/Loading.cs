/*
 * Shows a spinning loader, then after five seconds asks the Android activity to run
 * ProveriInterstitialStart. The reply string comes back through ProverioInterstitial, which either
 * reveals the continue button or goes straight to Menus. Tapping the continue button calls the
 * activity's FluriGameStarted and loads Menus.
 */
using UnityEngine;
using System.Collections;

public class Loading : MonoBehaviour {

	public GameObject spinner;

	public GameObject continueDugme;

	private bool spin;

	// Use this for initialization
	void Start () {
		// The wait runs as a coroutine, so Update keeps running and the spinner turns meanwhile.
		StartCoroutine("LoadingC");
	}

	IEnumerator LoadingC() {
		spin = true;
		yield return new WaitForSeconds(5);
		ProveriInterstitial();
	}

	public void FluriGameStarted() {
		// Gets the current activity from UnityPlayer and calls a Java method on it by name; this
		// works only in an Android player.
		using(AndroidJavaClass actObj = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using(AndroidJavaObject act = actObj.GetStatic<AndroidJavaObject>("currentActivity")) {
				act.Call("FluriGameStarted");
			}
		}
	}

	public void ProveriInterstitial() {
		using(AndroidJavaClass actObj = new AndroidJavaClass("com.unity3d.player.UnityPlayer")) {
			using(AndroidJavaObject act = actObj.GetStatic<AndroidJavaObject>("currentActivity")) {
				act.Call("ProveriInterstitialStart");
			}
		}
	}

	/// <summary>
	/// Only the exact string "ima" shows the continue button; any other reply loads Menus at once.
	/// </summary>
	public void ProverioInterstitial(string s) {
		if(s == "ima") {
			UpaliContinue();
		} else {
			Application.LoadLevel("Menus");
		}
	}

	public void UpaliContinue() {
		spin = false;
		spinner.SetActive(false);
		continueDugme.SetActive(true);
	}

	// Update is called once per frame
	void Update () {

		if(spin == true) {
			// The spinner turns 10 degrees per frame, so its speed follows the frame rate.
			transform.GetChild(0).Rotate(0,0,-10);
		}

		// An inactive object's collider takes no hits, so this branch can act only after
		// UpaliContinue has shown the button.
		if(Input.GetMouseButtonUp(0)) {
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray,out hit)) {
				if(hit.transform == continueDugme.transform) {
					FluriGameStarted();
					Application.LoadLevel("Menus");
				}
			}
		}
	}
}
