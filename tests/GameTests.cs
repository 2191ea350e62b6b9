/*
 * Drives the game through the text player. Each test feeds lines such as "click x y" and checks
 * the printed frames of names, positions and first colours.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class GameTests {

	/// <summary>
	/// Input must be set before Main, because Main hands Console.In to the player. Frame 0 is
	/// printed before any input, and frame n after the nth line.
	/// </summary>
	static string[] Play (string input) {
		StringWriter output = new StringWriter ();
		Console.SetOut (output);
		Console.SetIn (new StringReader (input));
		Program.Main ();
		return output.ToString ().Split ("\n\n");
	}

	static void AssertFresh (string frame) {
		for (int i = 0; i < 36; ++i)
			Assert.Contains ("card_" + i / 9 + "_" + i % 9 + " " + i % 9 + " " + i / 9 + " (1, 1, 1, 1)", frame);
		Assert.DoesNotContain ("card_back", frame);
	}

	[Fact]
	public void StartLaysOutTable () {
		string frame = Play ("") [0];
		AssertFresh (frame);
		for (int i = 0; i < 4; ++i)
			Assert.Contains ("btnPlayer_" + i + " 10 " + i + " " + Main.colPlayer [i], frame);
		Assert.DoesNotContain ("btnCancel", frame);
	}

	[Fact]
	public void ClickSelectsDeselectsAndMissesEmptyTable () {
		string[] frames = Play ("click 3 2\nclick 3 2\nclick 20 20");
		Assert.Contains ("sound click", frames [1]);
		Assert.Contains ("card_2_3 3 2 (1, 1, 0, 1)", frames [1]);
		Assert.Contains ("card_2_3 3 2 (1, 1, 1, 1)", frames [2]);
		// Point (20, 20) is more than 0.5 from every collider, so nothing is hit and the table
		// matches the start.
		Assert.Equal (frames [0], frames [3]);
	}

	[Fact]
	public void TouchSelects () {
		Assert.Contains ("card_1_5 5 1 (1, 1, 0, 1)", Play ("touch 5 1") [1]);
	}

	[Fact]
	public void PlayerColoursSelected () {
		string frame = Play ("click 3 2\nclick 10 2") [2];
		Assert.Contains ("sound deal", frame);
		Assert.Contains ("card_2_3 3 2 (0, 1, 1, 1)", frame);
	}

	[Fact]
	public void DropTurnsSelectedFaceDown () {
		string frame = Play ("click 5 1\nclick 0 -1") [2];
		Assert.DoesNotContain ("card_1_5", frame);
		Assert.Contains ("card_back 5 1 (1, 1, 1, 1)", frame);
	}

	[Fact]
	public void NewDealsFreshTable () {
		AssertFresh (Play ("click 5 1\nclick 0 -1\nclick 1 -1") [3]);
	}

	[Fact]
	public void ButtonsTouchOnlySelectedAndDeselectGivesBackColour () {
		string frame = Play ("click 3 2\nclick 10 1\nclick 0 -1\nclick 3 2\nclick 3 2") [5];
		Assert.Contains ("card_2_3 3 2 (0, 1, 0, 1)", frame);
		Assert.Contains ("card_2_4 4 2 (1, 1, 1, 1)", frame);
	}

	[Fact]
	public void SetColorKeepsAlphaUnlessAsked () {
		GameObject go = new GameObject ("quad");
		go.AddComponent<Renderer> ();
		Mesh mesh = go.AddComponent<MeshFilter> ().mesh;
		mesh.colors = new Color[4];
		Main.SetColor (go, Color.yellow);
		// New Color[4] entries are all zero, so without the flag alpha stays 0 and the colour
		// prints as (1, 1, 0, 0).
		Assert.Equal ("(1, 1, 0, 0)", "" + mesh.colors [3]);
		Main.SetColor (go, Color.yellow, true);
		Assert.Equal (1, mesh.colors [3].a);
		// Destroy takes the quad out of the static scene, so later Play calls do not print it.
		GameObject.Destroy (go);
	}
}
