/*
 * Runs a timed bonus pickup. It starts at zero scale, showMe grows it and starts the clock arrow
 * turning, and hideMe shrinks it away after one full turn. exploder claims it instead: explode
 * rolls points (8 of 9 outcomes) or extra time, flies the object toward pointPos or movePos and
 * spawns a floating label. killMe then applies the reward and restarts the matching emitter before
 * destroying the object.
 */
using UnityEngine;
using Holoville.HOTween;

public class BonusBehavior : MonoBehaviour
{

	public GameObject clock;
	public GameObject clockArrow;
	public GameObject countdownPlane;
	public GameObject particles;
	public MainGameLogicScript mainScript;
	private bool exploded = false;
	private bool started = false;//the absolute minimum so we don't kill the clockwhen STARTS
	public Vector3 pointPos;
	public Vector3 movePos;
	public GameObject emiter1;
	public GameObject emiter2;
	private GameObject emiter;
	public bool timed = false;
	private Vector3 newpos2;
	
	bool paused = true;
	/// <summary>
	/// Degrees per second, so 50 gives one full turn in about 7.2 seconds.
	/// </summary>
	float rotationAmount=50;

	int rnd=1;
	

	// Use this for initialization
	void Start ()
	{
		clock.transform.localScale = new Vector3 (0, 0, 0);
		gameObject.transform.localScale = new Vector3 (0, 0, 0);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!paused) {
			clockArrow.transform.Rotate (0, 0, rotationAmount * Time.deltaTime);
            
			// rotation.z is a quaternion component, the sine of half the angle for a pure z turn:
			// it passes 0.01 just after the arrow leaves zero and falls under it again near a full
			// 360-degree turn.
			if (!started) {
				if (clockArrow.transform.rotation.z>0.01) {
					started = true;
				}
			} else if (clockArrow.transform.rotation.z<0.01) {
				paused = true;//needed since we wait for the animation to end
				hideMe ();
			}
		}
	}
	
	public void hideMe ()
	{
		HOTween.To (clock.transform, 0.3f, new TweenParms ().Ease (EaseType.EaseInOutElastic).Prop ("localScale", new Vector3 (-1, -1, 1), true));
		// newpos2 is a relative offset, and only explode sets it, so a hide after the timeout runs
		// out moves by zero.
		HOTween.To (this.gameObject.transform, 0.5f, new TweenParms ().Ease (EaseType.EaseInOutElastic).Delay (0.2f).Prop ("position", newpos2, true).Prop ("localScale", new Vector3 (-1, -1, 1), true).OnComplete (killMe));
	}
	
	void killMe ()
	{
		// Only a claimed bonus pays out, and rnd still holds the value rolled in explode.
		if (exploded) {
			if(rnd>1){	
				mainScript.addPoints (false);
			}else{
				mainScript.cntdwnScript.addTime ();
			}
			// Switching the emitter off and on again makes it play once more.
			emiter.SetActive (false);
			emiter.SetActive (true);			
		}
		DestroyImmediate (gameObject);
	}
	
	public void showMe ()
	{
		HOTween.To (clock.transform, 1.8f, new TweenParms ().Ease (EaseType.EaseInOutElastic).Delay (0.2f).Prop ("localScale", new Vector3 (1, 1, 1), true));
		HOTween.To (this.gameObject.transform, 1.8f, new TweenParms ().Ease (EaseType.EaseInOutElastic).Prop ("localScale", new Vector3 (1, 1, 1), true));
		paused = false;
		started = false;
	}
	
	public void exploder ()
	{
		exploded = true;
		paused = true;

		Invoke ("explode", 0.1f);
	}
	
	private void explode ()
	{		
		mainScript.soundScript.playBonusActivated ();
		
		Vector3 targetPos;
		Vector3 currentPos;
		currentPos = this.gameObject.transform.position;
		
		rnd = Random.Range (1, 10);
		
		if (rnd > 1) {
			targetPos = pointPos;
			emiter = emiter1;
		} else {
			emiter = emiter2;
			targetPos = movePos;
		}
		
		newpos2 = new Vector3 (targetPos.x-currentPos.x, 0 - currentPos.y+targetPos.y, 0);
		particles.gameObject.SetActive(true);
		hideMe ();
		
		//UI TEXT
		Transform bonusTextTemplate = mainScript.bonusText.transform;
		Transform bonusTXT = Instantiate (bonusTextTemplate, new Vector3 (currentPos.x, currentPos.y, -55), Quaternion.identity);

		if (PlayerPrefs.GetInt ("Localized") == 1) {
			if (rnd > 1) {
				bonusTXT.transform.GetComponent<TextMesh> ().text = "+" + mainScript.soundScript.data [45];
			} else {
				bonusTXT.transform.GetComponent<TextMesh> ().text = "+" + mainScript.soundScript.data [46];
			}
		} else {
			if (rnd > 1) {
				bonusTXT.transform.GetComponent<TextMesh> ().text = "+points";
			} else {
				bonusTXT.transform.GetComponent<TextMesh> ().text = "+time";
			}
		}
		bonusTXT.transform.GetComponent<BonusText> ().init ();
		
	}
}
