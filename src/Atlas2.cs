/*
 * Sets this object's four-vertex mesh UVs to a duzina-by-visina block of a Tiles-by-Tiles atlas
 * when a caller invokes setUp, then removes the component.
 */
using UnityEngine;

public class Atlas2 : MonoBehaviour {

	public int red;
	public int kolona;
	public int duzina = 4;
	public int visina = 4;
	public float Tiles = 8.0f;
	
	private Vector2 uvv1;
	private Vector2 uvv2;
	private Vector2 uvv3;
	private Vector2 uvv4;
	
	// Use this for initialization

	public void setUp () {
		uvv1.x = kolona * (1.0f/Tiles);
		uvv1.y = red * (1.0f/Tiles);
		
		// The default 4-tile span on an 8-grid covers half the texture: kolona=0 gives x from 0 to
		// 0.5.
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
		mesh.uv = new Vector2[] {uvv1,uvv2,uvv4,uvv3};
		// The component is gone after this frame, so a repeat setUp needs a fresh Atlas2.
		Destroy(this);
		
	}
	
	
}
