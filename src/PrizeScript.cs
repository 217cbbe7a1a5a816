/*
 * Lays out eight prize boards, the object's first eight children, starting from the saved Campaign
 * and Level. Each board gets a texture, an atlas cell and a size picked per campaign, and the
 * level advances by one per board, wrapping from 8 to 1. Child 0 also pulses, and its cell is
 * repeated on winnerPlane. setUp shares state with Start through fields: it draws the last-set
 * red, kolona, duzina, visina and multiplicator onto tabla.
 */
using  UnityEngine;
using Holoville.HOTween;

public class PrizeScript : MonoBehaviour
{

	public Texture tabla1,tabla2,tabla3;
	public Transform winnerPlane;
	

	private Vector2 uvv1;
	private Vector2 uvv2;
	private Vector2 uvv3;
	private Vector2 uvv4;
	private Transform tabla;
	
	int red;
	int kolona;
	int duzina = 5;
	int visina = 3;
	float Tiles = 8.0f;
	
	float multiplicator = 3.0f;
	
	// Use this for initialization
	void Start ()
	{
		int camp = PlayerPrefs.GetInt ("Campaign");
		int levl = PlayerPrefs.GetInt ("Level");
		
		// Ten 0.5 s yoyo loops after a 2 s delay grow child 0 by 0.1 per axis and back.
		HOTween.To (this.gameObject.transform.GetChild(0).transform, 0.5f, new TweenParms ().Delay (2.0f).Ease (EaseType.Linear).Loops (10, LoopType.Yoyo).Prop ("localScale", new Vector3 (1.1f, 1.1f, 1.1f), true));

		for (int i=0; i<8; i++) {
			tabla = this.gameObject.transform.GetChild (i).transform;
           
			
			// Levels n and n+4 share a cell. An unknown campaign or level keeps the previous
			// board's fields, or the defaults on the first board.
			switch (camp) {
			case 1:
			//DIVISION 1
				tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla3);
				if (i == 0) {
					winnerPlane.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla3);
				}			
				duzina=2;
				visina=2;
				// Example: level 1 is 2 by 2 tiles at red 4, kolona 5, giving UVs x 0.625 to 0.875
				// and y 0.5 to 0.75, at scale 4 by 4.
				multiplicator=2.0f;
				if(levl==1 || levl==5){
					red = 4; kolona = 5;
				}else if(levl==2 || levl==6){
					red = 2; kolona = 5;
				}else if(levl==3 || levl==7){
					red = 0; kolona = 5;
				}else if(levl==4 || levl==8){
					red = 0; kolona = 3;
				}
				break;
			case 2:
				if (levl == 1 || levl == 5) {
					if (i == 0) {
						winnerPlane.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla1);
						HOTween.To (winnerPlane.gameObject.transform, 0, "rotation", new Vector3 (0, 0, -39), true);
					}
					tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla1);
					// A zero duration with relative -39 on z tilts the board at once.
					HOTween.To (tabla.gameObject.transform, 0, "rotation", new Vector3 (0, 0, -39), true);
					duzina = 3;
					visina = 1;
					red = 2;
					kolona = 5;
					multiplicator = 2.0f;
				} else if (levl == 2 || levl == 6) {
					if (i == 0) {
						winnerPlane.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
					}
					tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
					duzina = 1;
					visina = 2;
					red = 0;
					kolona = 0;
					multiplicator = 3.0f;
				} else if (levl == 3 || levl == 7) {
					if (i == 0) {
						winnerPlane.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
					}
					tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
					duzina = 2;
					visina = 2;
					red = 0;
					kolona = 1;
					multiplicator = 3.0f;
				} else if (levl == 4 || levl == 8) {
					if (i == 0) {
						winnerPlane.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
					}
					tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
					duzina = 2;
					visina = 2;
					red = 0;
					kolona = 3;
					multiplicator = 3.0f;
				}
				break;
			case 3:
				if (i == 0) {
					winnerPlane.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
				}
				tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
				// This branch never sets multiplicator, so it stays 3 and the boards are 6 by 6.
				duzina = 2;
				visina = 2;
				kolona = 5;
				if(levl==1 || levl==5){
					red = 0;
				}else if(levl==2 || levl==6){
					red = 2;
				}else if(levl==3 || levl==7){
					red = 4;
				}else if(levl==4 || levl==8){
					red = 6;
				}			
				break;
			case 4:
				if (i == 0) {
					winnerPlane.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla1);
				}
				tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla1);
				duzina=2;
				visina=2;
				red = 0;
				if(levl==1 || levl==5){
					kolona = 0;
				}else if(levl==2 || levl==6){
					kolona = 2;
				}else if(levl==3 || levl==7){
					kolona = 4;
				}else if(levl==4 || levl==8){
					kolona = 6;
				}				
				break;
			case 5:
				HOTween.To (tabla.gameObject.transform, 0, "rotation", new Vector3 (0, 0, -45), true);
				if (i == 0) {
					HOTween.To (winnerPlane.gameObject.transform, 0, "rotation", new Vector3 (0, 0, -45), true);
					winnerPlane.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
				}
				tabla.gameObject.GetComponent<Renderer>().material.SetTexture("_MainTex", tabla2);
				duzina=1;
				visina=2;
				kolona = 7;
				if(levl==1 || levl==5){
					red = 0;
				}else if(levl==2 || levl==6){
					red = 2;
				}else if(levl==3 || levl==7){
					red = 4;
				}else if(levl==4 || levl==8){
					red = 6;
				}				
				break;
			}


			// The cell fields are already set, so stepping the level here only affects the next
			// board; starting from 6, the boards show 6, 7, 8, 1 and so on.
			levl++;
			if (levl == 9) {
				levl = 1;
			}
			
			setUp ();
			if (i == 0) {
				// winnerPlane reuses child 0's cell at multiplier 3, and the value carries over to
				// later boards in campaigns that don't set it.
				tabla = winnerPlane;
				multiplicator = 3.0f;
				setUp();
			}
			       
        }
	
	}
	
	// Update is called once per frame
	void Update ()
	{
        
    }
	
	public void setUp ()
	{
		// Scale is tiles times multiplicator, so 2 by 2 tiles at 3 gives 6 by 6, keeping the
		// cell's proportions.
		tabla.transform.localScale = new Vector3 (duzina * multiplicator, visina * multiplicator, 1);
		uvv1.x = kolona * (1.0f / Tiles);
		uvv1.y = red * (1.0f / Tiles);
		
		uvv2.x = (kolona + duzina) * (1.0f / Tiles);
		uvv2.y = red * (1.0f / Tiles);
		
		uvv3.x = (kolona + duzina) * (1.0f / Tiles);
		uvv3.y = (red + visina) * (1.0f / Tiles);
		
		uvv4.x = kolona * (1.0f / Tiles);
		uvv4.y = (red + visina) * (1.0f / Tiles);
		
		Mesh mesh;
		MeshFilter meshf;
		// The caller has to point tabla at the target first, and that mesh needs four vertices.
		meshf = (MeshFilter)tabla.GetComponent ("MeshFilter");
		mesh = meshf.mesh;
		mesh.uv = new Vector2[] {
			uvv1,
			uvv2,
			uvv4,
			uvv3
		};
		
		
	}
}
