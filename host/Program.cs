/*
 * Lets text commands stand in for a player. Main registers the scenes and loads Preload through
 * start, then passes each line of standard input to run until Engine.quitFlag is set, input ends
 * or a line reads quit. Clicks and pointer presses are handed to Engine.runFrame as callbacks,
 * finger commands go straight to Input, and wait passes a parsed number to Engine.run. Every
 * object command first goes through target, which prints a refusal instead of acting when the
 * named object can't take input.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The start: does what the Unity player does for the game. It loads Preload, runs the frames and
/// hands the player's clicks and touches, read as commands from standard input, to the scripts.
/// </summary>
public static class Program {
	public static void Main () {
		start ();
		string line;
		// The quit test runs after trimming, so " quit " also stops the loop; a null from ReadLine
		// means input has ended.
		while (!Engine.quitFlag && (line = Console.ReadLine ()) != null && line.Trim () != "quit") {
			run (line);
		}
	}

	public static void start () {
		Scenes.register ();
		Engine.loadScene ("Preload");
	}

	/// <summary>Runs one command: wait, click, press, release, touch, lift or show.</summary>
	public static void run (string line) {
		// RemoveEmptyEntries drops runs of spaces, so a blank or all-space line gives no words and
		// is ignored.
		string[] words = line.Trim ().Split (' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return;
		}
		// The object name is every word after the verb, rejoined with single spaces, so "click
		// Main  Camera" acts on "Main Camera".
		string arg = string.Join (" ", words.Skip (1));
		switch (words [0]) {
		case "wait":
			Engine.run (number (words [1]));
			break;
		case "click":
			Engine.runFrame (() => click (arg));
			break;
		case "press":
			Engine.runFrame (() => point (arg, true));
			break;
		case "release":
			Engine.runFrame (() => point (arg, false));
			break;
		case "touch":
			Input.putFinger (int.Parse (words [1]), number (words [2]), number (words [3]));
			break;
		case "lift":
			Input.liftFinger (int.Parse (words [1]));
			break;
		case "show":
			show ();
			break;
		default:
			Engine.print ("unknown command: " + line);
			break;
		}
	}

	/// <summary>
	/// The invariant culture makes "0.5" parse as one half whatever the machine's locale.
	/// </summary>
	static float number (string word) {
		return float.Parse (word, CultureInfo.InvariantCulture);
	}

	/// <summary>The object to act on, or null with a line saying why not.</summary>
	static GameObject target (string verb, string name) {
		// An active object with the name wins. Failing that, an inactive one is still found, so
		// the refusal can say inactive rather than no such object. With duplicate names, the first
		// match in Engine.liveObjects order is used.
		GameObject go = Engine.liveObjects ().Find (o => o.name == name && o.activeInHierarchy) ?? Engine.liveObjects ().Find (o => o.name == name);
		string why = null;
		if (go == null) {
			why = "no such object";
		} else if (!go.activeInHierarchy) {
			why = "inactive";
		} else {
			// Walks from the object up through every parent. A disabled GraphicRaycaster on any of
			// them refuses the action, as on the menu canvas once GameMgr.startGame has called
			// disableRayCaster.
			for (Transform t = go.transform; t != null && why == null; t = t.parent) {
				GraphicRaycaster raycaster = t.GetComponent<GraphicRaycaster> ();
				if (raycaster != null && !raycaster.enabled) {
					why = "its canvas takes no clicks";
				}
			}
		}
		if (why != null) {
			Engine.print (verb + " " + name + " refused: " + why);
			return null;
		}
		return go;
	}

	static void click (string name) {
		GameObject go = target ("click", name);
		if (go == null) {
			return;
		}
		Button button = go.GetComponent<Button> ();
		if (button == null || !button.interactable) {
			Engine.print ("click " + name + " refused: " + (button == null ? "not a button" : "not interactable"));
			return;
		}
		button.onClick.Invoke ();
	}

	static void point (string name, bool down) {
		GameObject go = target (down ? "press" : "release", name);
		if (go == null) {
			return;
		}
		if (down) {
			// Each handler gets a fresh, empty PointerEventData; PointerListener, the Boost
			// handler, never reads it.
			Array.ForEach (go.GetComponents<IPointerDownHandler> (), handler => handler.OnPointerDown (new PointerEventData ()));
		} else {
			Array.ForEach (go.GetComponents<IPointerUpHandler> (), handler => handler.OnPointerUp (new PointerEventData ()));
		}
	}

	/// <summary>Prints the texts on active objects, the camera, the player's cubes and the wall with its hole.</summary>
	static void show () {
		List<GameObject> objects = Engine.liveObjects ().FindAll (o => o.activeInHierarchy);
		foreach (GameObject go in objects) {
			Text text = go.GetComponent<Text> ();
			Image image = go.GetComponent<Image> ();
			// A non-empty text is printed in preference to a sprite name; objects with neither
			// print nothing, which hides the blank score-up texts.
			if (text != null && text.text != "") {
				Engine.print (go.name + ": " + text.text);
			} else if (image != null && image.sprite != null) {
				Engine.print (go.name + ": [" + image.sprite.name + "]");
			}
		}
		if (CameraController.instance != null) {
			Engine.print ("camera: " + CameraController.instance.transform.position + " fov " + CameraController.instance.GetComponent<Camera> ().fieldOfView.ToString ("0.##", CultureInfo.InvariantCulture));
		}
		IEnumerable<GameObject> cubes = objects.Where (o => o.tag == "Player");
		if (cubes.Any ()) {
			Material own = UnityEngine.Object.FindObjectOfType<PlayerSpawnerScript> ().playerMaterial;
			// A cube's material name is added only when it is not the spawner's playerMaterial, so
			// differently drawn cubes stand out.
			Engine.print ("cubes: " + string.Join (" ", cubes.Select (o => o.transform.position + (o.GetComponent<Renderer> ().material == own ? "" : " " + o.GetComponent<Renderer> ().material.name))));
		}
		FrontWallSpawnerScript wall = UnityEngine.Object.FindObjectOfType<FrontWallSpawnerScript> ();
		if (wall != null) {
			// Hole cells are front-wall cubes whose material is mats[3], the one Scenes names
			// Hole; only their x and y are printed.
			IEnumerable<Vector3> hole = objects.Where (o => o.tag == "FrontWall" && o.GetComponent<Renderer> ().material == wall.mats [3]).Select (o => o.transform.position);
			Engine.print ("wall: z " + wall.getDistance ().ToString ("0.##", CultureInfo.InvariantCulture) + " hole " + string.Join (" ", hole.Select (p => new Vector2 (p.x, p.y))));
		}
	}
}
