/*
 * Builds the table from the Cards prefab: a 9-by-4 grid of cards plus Player, Drop and New
 * buttons, each with a Listener pointing back here. Update raycasts new touches and routes them
 * through Listener. CardDown toggles one card. ButtonDown assigns the selected cards to a player,
 * drops them, or rebuilds the table by calling Start again.
 */
using UnityEngine;

public class Main : MonoBehaviour {
	
	public static readonly bool log = false;

	public static AudioClip click;
	public static AudioClip deal;

	public static readonly Color[] colPlayer = {
		new Color (0.5f, 0.5f, 0.5f),
		new Color (0, 1, 0),
		new Color (0, 1, 1),
		new Color (0, 0.5f, 1)
	};

	GameObject goLoaded;
	GameObject goCards;
	public static GameObject goBack;
	GameObject btnDrop;
	GameObject btnNew;
	GameObject btnCancel;

	/// <summary>
	/// Indexed [column 0..8, row 0..3], which matches the child names card_row_column built in
	/// Start.
	/// </summary>
	Card[,] cards = new Card[9,4];
	GameObject[] btnPlayer = new GameObject[4];

	Ray ray;
	RaycastHit hitInfo;
	Listener listener;

	void Awake () {

		// Update handles touches itself, so mouse simulation is off and a touch does not also
		// arrive as a mouse click.
		Input.simulateMouseWithTouches = false;
		if (gameObject.GetComponent<AudioSource> () == null)
			gameObject.AddComponent<AudioSource> ();

		click = Resources.Load ("Sounds/click") as AudioClip;
		deal = Resources.Load ("Sounds/deal") as AudioClip;

	}

	void Start () {

		goLoaded = Resources.Load ("Cards/Cards") as GameObject;
		goCards = Instantiate (goLoaded, Vector3.zero, Quaternion.identity) as GameObject;
		goCards.name = "Cards";

		Transform _tr = goCards.transform;
		// Card reads this static template when a card is dropped, and its renderer is hidden so
		// the template itself never shows.
		goBack = _tr.FindChild ("card_back").gameObject;
		goBack.GetComponent<Renderer> ().enabled = false;

		Listener iListener;
		Main iMain = gameObject.GetComponent<Main> ();

		for (int i = 0; i < 4; ++i) {
			for (int j = 0; j < 9; ++j) {
				cards [j, i] = new Card ();
				cards [j, i].front = _tr.FindChild ("card_" + i + "_" + j).gameObject;
				iListener = cards [j, i].front.AddComponent<Listener> ();
				iListener.x = j;
				iListener.y = i;
				iListener.main = iMain;
			}
		}

		for (int i = 0; i < 4; ++i) {
			btnPlayer [i] = _tr.FindChild ("btnPlayer_" + i).gameObject;
			iListener = btnPlayer [i].AddComponent<Listener> ();
			iListener.main = iMain;
			iListener.iName = "Player" + i;
			SetColor (btnPlayer [i], colPlayer [i]);
		}

		btnDrop = _tr.FindChild ("btnDrop").gameObject;
		iListener = btnDrop.AddComponent<Listener> ();
		iListener.main = iMain;
		iListener.iName = "Drop";

		btnNew = _tr.FindChild ("btnNew").gameObject;
		iListener = btnNew.AddComponent<Listener> ();
		iListener.main = iMain;
		iListener.iName = "New";

		btnCancel = _tr.FindChild ("btnCancel").gameObject;
		btnCancel.GetComponent<Renderer> ().enabled = false;
	}

	void Update () {

		for (int i = 0; i < Input.touchCount; i++) {
			if (Input.GetTouch (i).phase == TouchPhase.Began) {
				ray = Camera.main.ScreenPointToRay (Input.GetTouch (i).position);
				if (Physics.Raycast (ray, out hitInfo)) {
					listener = hitInfo.transform.GetComponent<Listener> ();
					if (listener) listener.OnMouseDown ();
				}
			}
		}
	}
		
	public void CardDown(int x, int y) {
		cards [x, y].Change ();

		GetComponent<AudioSource> ().PlayOneShot (click);
	}

	public void ButtonDown (string iName) {

		switch (iName) {

			case "Drop":
				DoDrop ();
				break;

			case "New":
				// Start reloads the prefab and creates fresh Card objects, so every selection and
				// owner is cleared.
				Destroy (goCards);
				Start ();
				break;

			case "Player0":
				DoPlayer (0);
				break;

			case "Player1":
				DoPlayer (1);
				break;

			case "Player2":
				DoPlayer (2);
				break;

			case "Player3":
				DoPlayer (3);
				break;

		}
		GetComponent<AudioSource> ().PlayOneShot (deal);
	}

	public void DoPlayer (int num) {
		for (int i = 0; i < 4; ++i) {
			for (int j = 0; j < 9; ++j) {
				// Only Selected cards change, and the owner's color replaces the yellow highlight.
				// Unselected cards keep their state.
				if (cards [j, i].state == CardState.Selected) {
					switch (num) {
						case 0:
							cards [j, i].SetState (CardState.Player0);
							break;
						case 1:
							cards [j, i].SetState (CardState.Player1);
							break;
						case 2:
							cards [j, i].SetState (CardState.Player2);
							break;
						case 3:
							cards [j, i].SetState (CardState.Player3);
							break;
					}
				}
			}
		}
	}

	public void DoDrop () {
		for (int i = 0; i < 4; ++i) {
			for (int j = 0; j < 9; ++j) {
				if (cards [j, i].state == CardState.Selected)
					cards [j, i].SetState (CardState.Drop);
			}
		}
	}

	public static void SetColor (GameObject go, Color col, bool alpha = false) {
		
		Renderer iRenderer = go.GetComponent<Renderer> ();
		if (iRenderer == null) return;

		MeshFilter iMF = go.GetComponent<MeshFilter> ();
		if (iMF == null) return;

		// Reading mesh gives this object its own mesh instance, so recoloring one card leaves
		// others that share the asset unchanged.
		Mesh iMesh = iMF.mesh;
		if (iMesh == null) return;

		Color[] colors = iMesh.colors;
		// A mesh with no vertex colors starts from white, so the alpha kept below is 1.
		if (colors.Length == 0) {
			colors = new Color[iMesh.vertexCount];
			for (int i = 0; i < iMesh.vertexCount; ++i)
				colors [i] = Color.white;
		}

		for (int i = 0; i < iMesh.vertexCount; ++i) {
			if (alpha) {
				colors [i] = col;

			} else {
				// The RGB channels are replaced but each vertex keeps its alpha. For example, col
				// (0,1,1) on a vertex with alpha 0.5 gives (0,1,1,0.5).
				colors [i] = new Color (col.r, col.g, col.b, colors [i].a);
			}
		}
		iMesh.colors = colors;
	}

}
