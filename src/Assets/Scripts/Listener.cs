/*
 * Forwards a tap to Main. An unnamed object reports its grid position, and a named button reports
 * its name.
 */
using UnityEngine;

public class Listener : MonoBehaviour {

	public string iName;
	public int x, y;
	public Main main;

	void Start() {
		if (GetComponent<Collider> () == null) {
			gameObject.AddComponent<BoxCollider> ();
		}
	}

	public void OnMouseDown () {
		if (string.IsNullOrEmpty (iName))
			main.CardDown (x, y);
		else
			main.ButtonDown (iName);
	}
}
