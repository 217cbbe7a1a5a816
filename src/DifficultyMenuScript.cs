/*
 * Runs the difficulty menu. When the Localized preference is 1, Start swaps in labels from
 * soundScript.data. When ShowMagoo is 1 and HomeBtn is 3, it clears both, shows a congratulation
 * over a backdrop and animates the character until hideMagoo slides it away; otherwise those
 * pieces are hidden. Update turns a mouse press followed by a release into a raycast. A difficulty
 * button saves its number and pulses, and when the pulse ends endAnimation moves to
 * CampaignChooser, while back and settings switch menus through fader at once.
 */
using UnityEngine;
using Holoville.HOTween;

public class DifficultyMenuScript : MonoBehaviour {
	/// <summary>
	/// Set on mouse down and required on mouse up, so a release whose press this script never saw
	/// does not count as a tap.
	/// </summary>
	public bool pressed;
	/// <summary>
	/// True while a button pulse is running, so repeated taps cannot start a second pulse and a
	/// second transition.
	/// </summary>
	bool animated = false;
	public DarknessScript fader;
	public GameObject MainMenu;
	public GameObject CampaignChooser;
	public GameObject oblacic;
	public GameObject txt;
	public GameObject head;
	public GameObject leftHand;
	public GameObject rightHand;
	public GameObject magoo;
	public GameObject dark;
	public GameObject diff1;
	public GameObject diff2;
	public GameObject diff3;
	public GameObject diff4;
	public GameObject btnBack;
	public GameObject btnSettings;
	public GameObject Settings;
	public LevelsChooserScript LevelScript;
	public ReklameScript reklame;
	GameObject pressedButton;
	public GameObject title;
	public Transform textTitle;
	bool localized;

	public ZvuciIgra soundScript;
	int difficulty;
	/// <summary>
	/// Lets hideMagoo run only once, whether it is reached by the 8-second Invoke or by tapping the
	/// backdrop.
	/// </summary>
	bool magoohidden = false;

	// Use this for initialization
	void Start() {
		if(soundScript == null) {
			GameObject soundGO = GameObject.Find("Zvuci");
			soundScript = soundGO.gameObject.transform.GetComponent<ZvuciIgra>();
		}
		if(PlayerPrefs.GetInt("Localized") == 1) {
			// Each difficulty button holds its label TextMesh in child 1, and its child 2 is
			// hidden once the localized text is in place.
			diff1.transform.GetChild(1).transform.GetComponent<TextMesh>().text = soundScript.data[7];
			diff1.transform.GetChild(2).gameObject.SetActive(false);
			diff2.transform.GetChild(1).transform.GetComponent<TextMesh>().text = soundScript.data[8];
			diff2.transform.GetChild(2).gameObject.SetActive(false);
			diff3.transform.GetChild(1).transform.GetComponent<TextMesh>().text = soundScript.data[9];
			diff3.transform.GetChild(2).gameObject.SetActive(false);
			diff4.transform.GetChild(1).transform.GetComponent<TextMesh>().text = soundScript.data[10];
			diff4.transform.GetChild(2).gameObject.SetActive(false);
			title.SetActive(false);
			textTitle.GetComponent<TextMesh>().text = soundScript.data[6];
		}

		if(PlayerPrefs.GetInt("ShowMagoo") == 1 && PlayerPrefs.GetInt("HomeBtn") == 3) {
			// Clearing and saving both flags makes the congratulation appear only on this one
			// visit.
			PlayerPrefs.SetInt("ShowMagoo", 0);
			PlayerPrefs.SetInt("HomeBtn", 0);
			PlayerPrefs.Save();
			soundScript.playDifficulty();
			txt.transform.GetComponent<TextMesh>().text = "Congratulations!!!\nYou've successfully finished\nthis level of difficulty!\nTry the other ones now!";
			Color col = dark.GetComponent<Renderer>().material.color;
			col.a = 0.8f;
			dark.GetComponent<Renderer>().material.color = col;
			animateHim();
			Invoke("hideMagoo", 8.0f);
		}else {
			magoo.SetActive(false);
			dark.SetActive(false);
			oblacic.SetActive(false);
		}
		if(reklame == null) {
			GameObject reklamaGO = GameObject.Find("Reklame");
			reklame = reklamaGO.gameObject.transform.GetComponent<ReklameScript>();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetKeyDown(KeyCode.Escape)) {
			Application.Quit();
		}

		if(Input.GetMouseButtonDown(0)) {
			pressed = true;
		}
		if(Input.GetMouseButtonUp(0) && pressed) {
			pressed = false;
			RaycastHit hit;
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast (ray, out hit)) {
				// Stays 0 for back, settings and backdrop hits, so only a difficulty press reaches
				// the save and pulse below.
				int diff = 0;
				// The back button returns to the main menu.
				if(hit.transform == btnBack.transform) {
					fader.transition(gameObject, MainMenu);
				}else if(hit.transform == dark.transform) {
					hideMagoo();
				}else if(hit.transform == diff1.transform.GetChild(0).transform) {
					pressedButton = diff1;
					soundScript.clickSound();
					diff = 1;
					reklame.ClickDifficulty(1);
				}else if(hit.transform == diff2.transform.GetChild(0).transform) {
					pressedButton = diff2;
					soundScript.clickSound();
					diff = 2;
					reklame.ClickDifficulty(2);
				}else if(hit.transform == diff3.transform.GetChild(0).transform) {
					pressedButton = diff3;
					soundScript.clickSound();
					diff = 3;
					reklame.ClickDifficulty(3);
				}else if(hit.transform == diff4.transform.GetChild(0).transform) {
					pressedButton = diff4;
					soundScript.clickSound();
					diff = 4;
					reklame.ClickDifficulty(4);
				}else if(hit.transform == btnSettings.transform) {
					soundScript.clickSound();
					fader.transition(gameObject, Settings);
				}
				
				if(diff != 0) {
					PlayerPrefs.SetInt("Difficulty", diff);
					PlayerPrefs.Save();
					if(!animated) {
						animated = true;
						// Two yoyo loops of 0.1 s grow the button toward (1.1, 1.1, 0) and back,
						// then endAnimation switches menus.
						HOTween.To(pressedButton.transform, 0.1f, new TweenParms().Ease(EaseType.EaseInOutQuad).Loops(2, LoopType.Yoyo).Prop("localScale", new Vector3(1.1f, 1.1f, 0.0f)).OnComplete(endAnimation));
					}
				}
			}
		}
	}

	void endAnimation() {
		animated = false;
		fader.transition(gameObject, CampaignChooser);
	}

	void killMagoo() {
		magoo.SetActive(false);
		dark.SetActive(false);
		oblacic.SetActive(false);
	}

	void hideMagoo() {
		if(!magoohidden) {
			magoohidden = true;
			Color col = dark.GetComponent<Renderer>().material.color;
			col.a = 0.0f;
			HOTween.To(dark.GetComponent<Renderer>().material, 0.5f, new TweenParms().Prop("color", col));
			// These moves are relative: after the 0.5 s backdrop fade, the bubble and the
			// character slide 36 units left over 1 s, and killMagoo deactivates everything when
			// the character's tween ends.
			HOTween.To(oblacic.transform, 1.0f, new TweenParms().Prop("position", new Vector3(-36.0f, 0.0f, 0.0f), true).Delay(0.5f).Ease(EaseType.Linear));
			HOTween.To(magoo.transform, 1.0f, new TweenParms().Prop("position", new Vector3(-36.0f, 0.0f, 0.0f), true).Delay(0.5f).Ease(EaseType.Linear).OnComplete(killMagoo));
		}
	}

	void animateHim() {
		// Relative rotations repeat for 252 yoyo loops of 1 s each, longer than the 8 s before
		// hideMagoo is invoked.
		HOTween.To(rightHand.transform, 1.0f, new TweenParms().Prop("rotation", new Vector3(0.0f, 0.0f, -50.0f), true).Delay(0.5f).Ease(EaseType.Linear).Loops(252, LoopType.Yoyo));
		HOTween.To(leftHand.transform, 1.0f, new TweenParms().Prop("rotation", new Vector3(0.0f, 0.0f, -10.0f), true).Delay(0.5f).Ease(EaseType.Linear).Loops(252, LoopType.Yoyo));
		HOTween.To(head.transform, 1.0f, new TweenParms().Prop("rotation", new Vector3(0.0f, 0.0f, 10.0f), true).Delay(0.5f).Ease(EaseType.Linear).Loops(252, LoopType.Yoyo));
	}
}
