/*
 * Each card keeps a state, and that state decides its front's vertex color through Main.SetColor.
 * Change toggles selection and keeps the previous state, so deselecting a card restores it. Drop
 * swaps the front for a copy of the shared back object.
 */
using UnityEngine;

public enum CardState
{
	Default,
	Selected,
	Drop,
	Player0,
	Player1,
	Player2,
	Player3
}

public class Card {

	public GameObject front;
	public GameObject back;
	public CardState oldState;
	public CardState state;

	public void Change() {
		// Toggle selection
		CardState iState;
		// Deselecting brings back the earlier state. For example, a Player2 card that is selected
		// and then tapped again returns to Player2, not Default.
		if (state == CardState.Selected) iState = oldState;
		else {
			oldState = state;
			iState = CardState.Selected;
		}
		SetState (iState);
	}

	public void SetState (CardState newState) {

		switch (newState) {

			case CardState.Default:
				Main.SetColor (front, Color.white);
				break;

			case CardState.Selected:
				Main.SetColor (front, Color.yellow);
				break;

			case CardState.Player0:
				Main.SetColor (front, Main.colPlayer [0]);
				break;
			
			case CardState.Player1:
				Main.SetColor (front, Main.colPlayer [1]);
				break;
			
			case CardState.Player2:
				Main.SetColor (front, Main.colPlayer [2]);
				break;
			
			case CardState.Player3:
				Main.SetColor (front, Main.colPlayer [3]);
				break;

			case CardState.Drop:
				// Dropped, hide the front of the card
				back = GameObject.Instantiate (Main.goBack, front.transform.position, Quaternion.identity) as GameObject;
				back.transform.parent = front.transform.parent;
				back.GetComponent<Renderer>().enabled = true;

				GameObject.Destroy (front);
				break;
		}

		state = newState;
	}

}
