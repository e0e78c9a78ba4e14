/*
 * Swallows log calls: every overload has an empty body, so nothing is written.
 */
using UnityEngine;

public static class Deb 
{
	public static void Log (string tolog) {
	}
	public static void Log (int tolog) {
	}
	public static void Log (float tolog) {
	}
	public static void Log (UnityEngine.Object tolog) {
	}
	public static void Log (Vector2 tolog) {
	}
	public static void Log (Vector3 tolog) {
	}
}
