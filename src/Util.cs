using UnityEngine;

public class Util {
	
	// the camera positions of one screen shake; the last is the game camera's resting position
	public static Vector3[] shakes = new Vector3[] {
		new Vector3 (0.76f, 0.51f, -10f), new Vector3 (0.74f, 0.49f, -10f), new Vector3 (0.76f, 0.49f, -10f),
		new Vector3 (0.74f, 0.51f, -10f), new Vector3 (0.755f, 0.505f, -10f), new Vector3 (0.745f, 0.495f, -10f),
		new Vector3 (0.75f, 0.5f, -10f)
	};
	
	public static void print (string className, string message) {
		Debug.Log (className + "::" + message);
	}
	
	public static void print (string message) {
		Debug.Log (message);
	}
	
	public static void debug (string className, string message) {
		Debug.Log (className + "::" + message);
	}
	
	public static void setObjectActivate (GameObject obj, bool flag) {
		obj.SetActiveRecursively (flag);
	}
	
	// value * sqrt(k / n): 0 at k = 0, value at k = n
	public static float getSqrtValue (float value, int k, int n) {
		return value * (float)System.Math.Sqrt ((float)k / n);
	}
}
