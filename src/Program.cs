/*
 * Creates the camera and game object, then plays frames from standard input.
 */
using UnityEngine;

public class Program {
	public static void Main () {
		new GameObject ("Camera").AddComponent<Camera> ();
		new GameObject ("Main").AddComponent<Main> ();
		Player.Run (System.Console.In);
	}
}
