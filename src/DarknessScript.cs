/*
 * Covers menu swaps and scene loads with a dark overlay. Start hides the overlay and tweens its
 * material alpha to zero. transition turns the overlay on, activates the new menu, deactivates the
 * old one and turns the overlay off again, all within the same call. transitToScene leaves the
 * overlay on and loads the Intermezzo scene.
 */
using UnityEngine;
using Holoville.HOTween;

public class DarknessScript : MonoBehaviour
{
	public Transform obj;
	GameObject showAfter;
	GameObject hideAfter;

	// Use this for initialization
	void Start() {
		obj.gameObject.SetActive(false);
		HOTween.Init(true, true, true);
		Color col = obj.GetComponent<Renderer>().material.color;
		col.a = 0.0f;
		HOTween.To(obj.GetComponent<Renderer>().material, 0.1f, new TweenParms().Prop("color", col));
	}
	
	// Update is called once per frame
	void Update() {
	}
	
	public void transition(GameObject hide, GameObject show) {
		obj.gameObject.SetActive(true);
		showAfter = show;
		hideAfter = hide;
		changesInTheDark();
		endTransition();
	}
	
	void changesInTheDark() {
		showAfter.SetActive(true);
		hideAfter.SetActive(false);
	}
	
	void endTransition() {
		obj.gameObject.SetActive(false);
	}

	public void transitToScene(string scenename) {
		obj.gameObject.SetActive(true);
		changeScene();
	}
	
	void changeScene() {
		Application.LoadLevel("Intermezzo");
	}
}
