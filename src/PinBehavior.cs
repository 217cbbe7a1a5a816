/*
 * Shows one fixed atlas cell (red 7, kolona 6) at a scale of 1.5 per tile. It spins a full turn
 * after a random number of frames, then waits a new random count before the next spin.
 */
using UnityEngine;
using Holoville.HOTween;

public class PinBehavior : MonoBehaviour
{

	public Texture tabla1,tabla2,tabla3;



	float counter = 0;//Time elapsed

	private Vector2 uvv1;
	private Vector2 uvv2;
	private Vector2 uvv3;
	private Vector2 uvv4;
	float end = 100;

	int red = 7;
	int kolona = 6;
	public int duzina = 1;
	public int visina = 1;
	float Tiles = 8.0f;

	// Use this for initialization
	void Start ()
	{
		// counter counts frames. Random.Range with ints returns a whole number, and counter steps
		// by 1 from 0, so the equality test is reached.
		end = Mathf.Floor(Random.Range(500, 8200));
		setUp ();			
	}
	
	// Update is called once per frame
	void Update ()
	{
		counter++;
		if (counter == end) {
			counter = 0;
			// A relative -360 about z brings the pin back to its starting angle.
			HOTween.To(transform,1.0f,"rotation", new Vector3(0,0,-360),true);
			end = Mathf.Floor(Random.Range(2500, 10000));
		}
	}
	
	public void setUp ()
	{
		this.transform.localScale = new Vector3 (duzina * 1.5f, visina * 1.5f, 1);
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
		meshf = (MeshFilter)gameObject.GetComponent ("MeshFilter");
		mesh = meshf.mesh;
		mesh.uv = new Vector2[] {
			uvv1,
			uvv2,
			uvv4,
			uvv3
		};
		
	}
	
}
