/*
 * Maps this object's four-vertex mesh onto one duzina-by-visina block of a Tiles-by-Tiles texture
 * atlas once at start, then removes the component.
 */
using UnityEngine;

public class Atlas : MonoBehaviour {

	public int red;
	public int kolona;
	public int duzina = 1;
	public int visina = 1;
	public float Tiles = 8.0f;
	
	private Vector2 uvv1;
	private Vector2 uvv2;
	private Vector2 uvv3;
	private Vector2 uvv4;
	
	// Use this for initialization
	void Start () {
		// Example on an 8-grid: kolona=2, red=3 gives uvv1 (0.25, 0.375), and with duzina=visina=1
		// uvv3 is (0.375, 0.5).
		uvv1.x = kolona * (1.0f/Tiles);
		uvv1.y = red * (1.0f/Tiles);
		
		uvv2.x = (kolona + duzina) * (1.0f/Tiles);
		uvv2.y = red * (1.0f/Tiles);
		
		uvv3.x = (kolona + duzina) * (1.0f/Tiles);
		uvv3.y = (red + visina)* (1.0f/Tiles);
		
		uvv4.x = kolona * (1.0f/Tiles);
		uvv4.y = (red + visina)* (1.0f/Tiles);
		
		Mesh mesh;
		MeshFilter meshf;
		meshf = (MeshFilter)gameObject.GetComponent("MeshFilter");
		mesh = meshf.mesh;
		// The mesh needs exactly four vertices, matching this order.
		mesh.uv = new Vector2[] {uvv1,uvv2,uvv4,uvv3};
		Destroy(this);
		
	}
	
	
}
