/*
 * Slides a character overlay 30 units in over a faint backdrop to show a message, then turns its
 * hands and head; a click that is released on the backdrop slides it back out and calls startGame
 * on the main logic. Start records the backdrop's shown and hidden colours and the limbs' rest
 * rotations and moves the overlay 30 units left. Update also quits the application on Escape.
 */
using UnityEngine;
using Holoville.HOTween;

public class MrMagoo : MonoBehaviour {

	public GameObject darknessPlane, rightHand, leftHand, head, tekst;
	public MainGameLogicScript mainScript;
	private Color col1, col2;
	private Quaternion rightRest, leftRest, headRest;
	private bool shown;

	private bool pressed;
	// Use this for initialization
	void Start () 
	{
		// col1 is the backdrop colour at alpha 0.1 for the shown state and col2 the same colour at
		// alpha 0 for the hidden one; Start applies col1 at once.
		col1 = darknessPlane.GetComponent<Renderer>().material.color;
		col1.a = 0.1f;
		col2 = darknessPlane.GetComponent<Renderer>().material.color;
		col2.a = 0f;
		darknessPlane.GetComponent<Renderer>().material.color = col1;

		// showMe's relative +30 move and hideMe's -30 move both start from this offset.
		gameObject.transform.Translate(-30f, 0f, 0f);
		// The limbs' rest rotations, which showMe restores before animateHim turns them again.
		rightRest = rightHand.transform.rotation;
		leftRest = leftHand.transform.rotation;
		headRest = head.transform.rotation;

	}
	
	// Update is called once per frame
	void Update () 
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Application.Quit();
		}


		if (Input.GetMouseButtonDown(0))
		{
			pressed = true;
		}
		
		// The raycast runs on release after a press, and only a hit on the backdrop itself hides
		// the overlay.
		if (Input.GetMouseButtonUp(0))
		{
			if (pressed)
			{
				pressed = false;
				RaycastHit hit;
				var ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				
				if (Physics.Raycast(ray, out hit))
				{
					if (hit.transform == darknessPlane.transform)
					{
						hideMe();
					}
				}
			}

		}
		
	}

	private void backToGame()
	{
		mainScript.startGame();
	}

	private void animateHim()
	{
		// Relative z rotations over one second from the rest poses that showMe restores each time.
		HOTween.To(rightHand.transform, 1f, new TweenParms().Prop("rotation", new Vector3(0f, 0f, -50f), true).Ease(EaseType.Linear));
		HOTween.To(leftHand.transform, 1f, new TweenParms().Prop("rotation", new Vector3(0f, 0f, -10f), true).Ease(EaseType.Linear));
		HOTween.To(head.transform, 1f, new TweenParms().Prop("rotation", new Vector3(0f, 0f, 10f), true).Ease(EaseType.Linear));
	}
	public void showMe(string txt)
	{
		shown = true;
		rightHand.transform.rotation = rightRest;
		leftHand.transform.rotation = leftRest;
		head.transform.rotation = headRest;
		tekst.transform.GetComponent<TextMesh>().text = txt;
		showDarkness();
		// The backdrop fades in after a one second delay, and the limbs start turning only when
		// the 1.5 s slide finishes.
		HOTween.To(this.gameObject.transform, 1.5f, new TweenParms().Ease(EaseType.EaseInCubic).Prop("position", new Vector3(30f, 0f, 0f), true).OnComplete(animateHim));
	}

 	private void showDarkness()
	{
		HOTween.To(darknessPlane.GetComponent<Renderer>().material, .5f, new TweenParms().Delay(1f).Prop("color", col1));
	}

	private void hideDarkness()
	{
		HOTween.To(darknessPlane.GetComponent<Renderer>().material, .5f, new TweenParms().Prop("color", col2));
	}

	public void hideMe()
	{
		// Only a shown overlay hides, so a click on the backdrop while it is hidden or hiding does
		// nothing.
		if (!shown)
		{
			return;
		}
		shown = false;
		hideDarkness();
		// The game starts only once the slide out completes.
		HOTween.To(this.gameObject.transform, .5f, new TweenParms().Ease(EaseType.EaseInCubic).Prop("position", new Vector3(-30f, 0f, 0f), true).OnComplete(backToGame));
	}
}
