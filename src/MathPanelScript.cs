/*
 * Drives a math quiz panel that slides in and out of view. Start loads three help counters from
 * PlayerPrefs, moves the panel 14 units down, and picks a texture, colour and atlas region for the
 * campaign, with setUp writing the board's UVs. setAndShow fills the question and three answer
 * tiles from a four-entry list, places the correct answer at random and slides the panel up. When
 * that tween ends, shown is set and mainLogic.equationShown runs. While shown, Update turns click
 * releases into an answer or a paid help action; an answer reports to mainLogic.equationSolved and
 * slides the panel back down.
 */
using UnityEngine;
using System.Collections;
using Holoville.HOTween;

public class MathPanelScript : MonoBehaviour {

	public MainGameLogicScript mainLogic;
	
	public GameObject timeCounter;
	public GameObject timeButton;
	public GameObject moveCounter;
	public GameObject moveButton;
	public GameObject bulbCounter;
	public GameObject bulbButton;

	private int correctAnswer;

	/// <summary>
	/// duzina and visina are the span of the board region in atlas cells, across and up; campaign 3
	/// swaps them to 3 and 5.
	/// </summary>
	private int duzina = 5;

	private int visina = 3;

	/// <summary>
	/// The atlas is 8 cells per side, so one cell is 1/8 of UV space.
	/// </summary>
	private float Tiles = 8.0f;

	public Texture tabla1;

	public Texture tabla2;

	/// <summary>
	/// shown is true from the end of the show tween until an answer or hideMathPanel; it gates
	/// Update and solutionPressed.
	/// </summary>
	private bool shown = false;

	private Vector2 uvv1;
	
	private Vector2 uvv2;
	
	private Vector2 uvv3;
	
	private Vector2 uvv4;

	private Transform tabla;

	private Vector3 shownPosition;
	
	private Vector3 hiddenPosition;

	/// <summary>
	/// red and kolona are the row and column of the region's corner cell, used by setUp.
	/// </summary>
	private int red;

	private int kolona;

	private int helpTime;

	private int helpMoves;

	private int helpBulb;

	private Color col;

	public Transform t1;

	public Transform t2;

	public Transform t3;

	public Transform t4;
	
	public Transform t5;

	/// <summary>
	/// solution is the zero-based index of the tile holding the correct answer: 0 is t1, 1 is t2
	/// and 2 is t3.
	/// </summary>
	private int solution;

	private bool pritiso;

	// Use this for initialization
	void Start () {
		// Missing keys are created with 50 and saved, so later reads always find a value.
		if(PlayerPrefs.HasKey("HelpTime")) {
			helpTime = PlayerPrefs.GetInt("HelpTime");
		} else {
			helpTime = 50;
			PlayerPrefs.SetInt("HelpTime", 50);
		}
		if(PlayerPrefs.HasKey("HelpMoves")) {
			helpMoves = PlayerPrefs.GetInt("HelpMoves");
		} else {
			helpMoves = 50;
			PlayerPrefs.SetInt("HelpMoves", 50);
		}
		if(PlayerPrefs.HasKey("HelpBulb")) {
			helpBulb = PlayerPrefs.GetInt("HelpBulb");
		} else {
			helpBulb = 50;
			PlayerPrefs.SetInt("HelpBulb", 50);
		}
		PlayerPrefs.Save();

		bulbCounter.transform.GetComponent<TextMesh>().text = helpBulb.ToString();
		timeCounter.transform.GetComponent<TextMesh>().text = helpTime.ToString();
		moveCounter.transform.GetComponent<TextMesh>().text = helpMoves.ToString();

		HOTween.Init(true, true, true);
		// The panel starts 14 units down. setAndShow moves it +14 and hideMathPanel moves it -14,
		// both relative, so it alternates between these two positions.
		this.gameObject.transform.Translate(0,-14,0);
		// Only the alpha of the first grandchild's colour is set to 0 before that colour is copied
		// to each tile's hit object, which is also moved -1 on z.
		Color fadeColor = this.gameObject.transform.GetChild(0).GetChild(0).GetComponent<Renderer>().material.color;
		fadeColor.a = 0;
		t1.GetChild(0).transform.Translate(0,0,-1);
		t2.GetChild(0).transform.Translate(0,0,-1);
		t3.GetChild(0).transform.Translate(0,0,-1);
		t1.GetChild(0).GetComponent<Renderer>().material.color = fadeColor;
		t2.GetChild(0).GetComponent<Renderer>().material.color = fadeColor;
		t3.GetChild(0).GetComponent<Renderer>().material.color = fadeColor;

		// tabla must be set before the switch because setUp reads it.
		tabla = t5;

		// For example, campaign 3 turns the board 90 degrees and uses the region from column 5,
		// row 3, 3 wide and 5 high. A campaign outside 1–5 leaves col at its all-zero default and
		// the UVs untouched.
		switch(PlayerPrefs.GetInt("Campaign")) {
		case 1:
			tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
			col = getCol(1.0f, 33.0f, 228.0f);
			red = 2;
			kolona = 0;
			setUp();
			break;
		case 2:
			col = getCol(15.0f, 1.0f, 1.0f);
			tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
			red = 5;
			kolona = 0;
			setUp();
			break;
		case 3:
			col = getCol(255.0f, 239.0f, 65.0f);
			tabla.gameObject.transform.localEulerAngles = new Vector3(0,0,90);
			tabla.gameObject.transform.localScale = new Vector3(12,20,1);
			tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla1);
			duzina = 3;
			visina = 5;
			red = 3;
			kolona = 5;
			setUp();
			break;
		case 4:
			col = getCol(243.0f, 1.0f, 138.0f);
			tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla1);
			red = 5;
			kolona = 0;
			setUp();
			break;
		case 5:
			col = getCol(255.0f, 255.0f, 255.0f);
			tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla1);
			red = 3;
			kolona = 0;
			setUp();
			break;
		}
		// This runs after the switch, so col already holds the campaign colour.
		t1.GetChild(1).transform.GetComponent<MeshRenderer>().material.SetColor("_Color", col);
		t2.GetChild(1).transform.GetComponent<MeshRenderer>().material.SetColor("_Color", col);
		t3.GetChild(1).transform.GetComponent<MeshRenderer>().material.SetColor("_Color", col);
	}

	/// <summary>
	/// Converts 0–255 channels to Unity's 0–1 range; for example, 255, 239, 65 becomes about (1,
	/// 0.94, 0.25).
	/// </summary>
	Color getCol(float r, float g, float b) {
		return new Color(r/255.0f,g/255.0f,b/255.0f,1);
	}

	// Update is called once per frame
	void Update () {
		if(shown) {

			// A press arms pritiso, and only the release that follows is raycast.
			if(Input.GetMouseButtonDown(0)) {
				pritiso = true;
			}

			if(Input.GetMouseButtonUp(0) && pritiso == true) {
				pritiso = false;
				RaycastHit hit;
				Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
				if(Physics.Raycast(ray,out hit)) {

					if(hit.transform == t1.GetChild(0).transform) {
						solutionPressed(1);
					} else if(hit.transform == t2.GetChild(0).transform) {
						solutionPressed(2);
					} else if(hit.transform == t3.GetChild(0).transform) {
						solutionPressed(3);
					} else if(hit.transform == moveButton.transform) {
						// A help button does nothing once its counter reaches 0.
						if(helpMoves > 0) {
							addMoves();
						}
					} else if(hit.transform == bulbButton.transform) {
						if(helpBulb > 0) {
							solveEquation();
						}
					} else if(hit.transform == timeButton.transform) {
						if(helpTime > 0) {
							addTime();
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Each help use spends one count, saves it at once, then lets mainLogic.movesScript add the
	/// moves and refreshes the label.
	/// </summary>
	void addMoves() {
		helpMoves--;
		PlayerPrefs.SetInt("HelpMoves", helpMoves);
		PlayerPrefs.Save();
		mainLogic.movesScript.addMoves();
		moveCounter.transform.GetComponent<TextMesh>().text = helpMoves.ToString();
	}

	void addTime() {
		helpTime--;
		PlayerPrefs.SetInt("HelpTime", helpTime);
		PlayerPrefs.Save();
		timeCounter.transform.GetComponent<TextMesh>().text = helpTime.ToString();
		mainLogic.cntdwnScript.addTime();
	}

	/// <summary>
	/// Presses the correct tile for the player. solution is zero-based and solutionPressed expects
	/// 1–3, so it adds 1; the bulb count drops after the answer is reported.
	/// </summary>
	void solveEquation() {
		int clickedSolution = solution + 1;
		solutionPressed(clickedSolution);
		helpBulb--;
		PlayerPrefs.SetInt("HelpBulb", helpBulb);
		PlayerPrefs.Save();
		bulbCounter.transform.GetComponent<TextMesh>().text = helpBulb.ToString();
	}

	public void setAndShow(ArrayList list) {
		// Random.Range with ints excludes the maximum, so randomPlacement is 1, 2 or 3. The
		// correct answer, list[1], then goes on t1, t3 or t2 respectively, and list[2] and list[3]
		// fill the other tiles.
		int randomPlacement = Random.Range(1,4);

		mainLogic.pauseBtn.SetActive(true);

		int sol2 = 0;

		int sol3 = 0;

		switch(randomPlacement) {
		case 1:
			solution = 0;
			sol2 = 1;
			sol3 = 2;
			t1.GetChild(1).GetComponent<TextMesh>().text = list[1].ToString();
			t2.GetChild(1).GetComponent<TextMesh>().text = list[2].ToString();
			t3.GetChild(1).GetComponent<TextMesh>().text = list[3].ToString();
			break;
		case 2:
			solution = 2;
			sol2 = 0;
			sol3 = 1;
			t3.GetChild(1).GetComponent<TextMesh>().text = list[1].ToString();
			t1.GetChild(1).GetComponent<TextMesh>().text = list[2].ToString();
			t2.GetChild(1).GetComponent<TextMesh>().text = list[3].ToString();
			break;
		case 3:
			solution = 1;
			sol2 = 0;
			sol3 = 2;
			t2.GetChild(1).GetComponent<TextMesh>().text = list[1].ToString();
			t1.GetChild(1).GetComponent<TextMesh>().text = list[2].ToString();
			t3.GetChild(1).GetComponent<TextMesh>().text = list[3].ToString();
			break;
		case 4:
			solution = 1;
			sol2 = 2;
			sol3 = 0;
			t2.GetChild(1).GetComponent<TextMesh>().text = list[1].ToString();
			t3.GetChild(1).GetComponent<TextMesh>().text = list[2].ToString();
			t1.GetChild(1).GetComponent<TextMesh>().text = list[3].ToString();
			break;
		}

		// list[0] holds the question, shown on t4 in the campaign colour.
		t4.GetChild(0).GetComponent<TextMesh>().text = list[0].ToString();
		t4.GetChild(0).gameObject.transform.GetComponent<MeshRenderer>().material.SetColor("_Color", col);
		// The slide-up runs only while not shown, and shown itself flips only when the tween
		// completes.
		if(!shown) {
			HOTween.To(this.gameObject.transform,0.5f,new TweenParms().Ease(EaseType.EaseInOutQuad).Prop("position",new Vector3(0,14,0),true).OnComplete(showAnimationEnd));
		}
	}

	void showAnimationEnd() {
		shown = true;
		mainLogic.equationShown();
	}

	/// <summary>
	/// num is the 1-based tile number and is correct when it equals solution+1. For example,
	/// placement 2 sets solution to 2, so only t3 (num 3) is correct.
	/// </summary>
	void solutionPressed(int num) {
		if(shown) {
			// The pause button is hidden on answering and shown again by the next setAndShow.
			mainLogic.pauseBtn.SetActive(false);
			bool correct = false;
			if((solution+1) == num) {
				correct = true;
			}
			mainLogic.equationSolved(correct);
			hideMathPanel();
		}
	}

	/// <summary>
	/// shown is cleared first, so clicks during the 0.3 s slide-down are ignored.
	/// </summary>
	public void hideMathPanel() {
		shown = false;

		HOTween.To(this.gameObject.transform,0.3f,new TweenParms().Ease(EaseType.EaseInOutQuad).Prop("position",new Vector3(0,-14,0),true));
	}

	/// <summary>
	/// Computes the four corner UVs of the board's atlas region. For example, campaign 1 has kolona
	/// 0, red 2, duzina 5 and visina 3, giving x from 0 to 0.625 and y from 0.25 to 0.625.
	/// </summary>
	public void setUp(){

		uvv1.x = kolona * (1/Tiles);
		uvv1.y = red * (1/Tiles);
		
		uvv2.x = (kolona+duzina) * (1/Tiles);
		uvv2.y = red * (1/Tiles);

		uvv3.x = (kolona+duzina) * (1/Tiles);
		uvv3.y = (red+visina) * (1/Tiles);

		uvv4.x = kolona * (1/Tiles);
		uvv4.y = (red+visina) * (1/Tiles);


		
		Mesh mesh;
		MeshFilter meshf;
		
		
		// Reading MeshFilter.mesh gives this object its own mesh instance, so the UV change
		// affects only this board. The array must match the mesh's vertex count and order.
		meshf = (MeshFilter)tabla.GetComponent("MeshFilter");
		mesh = meshf.mesh;
		mesh.uv = new Vector2[] {uvv1, uvv2, uvv4, uvv3};

	}
	
}
