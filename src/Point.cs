/*
 * Holds one position vector in a plain class, not a Unity component.
 */
using UnityEngine;

public class Point
{
	public Vector3 position;
}
