/*
 * Plain data record holding a Unity Transform, a type string, two float coordinates and an active
 * flag.
 */
using UnityEngine;

public class Segment {
	public Transform piece;
	public string type;
	public float xpos;
	public float ypos;
	public bool active;


}
