using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part of the engine: starts the game in the level-select scene, and turns the player's
/// commands into frames, input and button presses.
/// </summary>
public static class GameHost {

	public const float FrameTime = 1f / 30f;

	public static void Start (string dataFolder) {
		EngineHost.Reset ();
		Application.persistentDataPath = dataFolder ?? Path.Combine (Environment.GetFolderPath (Environment.SpecialFolder.LocalApplicationData), "HiddenObjectsGame");
		Directory.CreateDirectory (Application.persistentDataPath);
		Scenes.Register ();
		EngineHost.LoadFirstScene ("LevelSelect");
		EngineHost.Step (FrameTime);
	}

	/// <summary>
	/// Runs one command and returns what it prints.
	/// </summary>
	public static string Execute (string line) {
		string[] words = line.Trim ().Split (new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) {
			return string.Empty;
		}
		switch (words[0]) {
		case "wait":
			EngineHost.Run (float.Parse (words[1], CultureInfo.InvariantCulture));
			return string.Empty;
		case "tap":
			Vector2 point = PointAt (words, 1);
			Tap (point.x, point.y);
			return string.Empty;
		case "drag":
			Vector2 end = PointAt (words, 3);
			Drag (float.Parse (words[1], CultureInfo.InvariantCulture), float.Parse (words[2], CultureInfo.InvariantCulture), end.x, end.y);
			return string.Empty;
		case "app":
			// The app goes to the background ("app pause") or comes back ("app resume").
			EngineHost.SendApplicationPause (words[1] == "pause");
			EngineHost.Step (FrameTime);
			return string.Empty;
		case "key":
			EngineHost.KeyDown ((KeyCode)Enum.Parse (typeof(KeyCode), words[1]));
			EngineHost.Step (FrameTime);
			return string.Empty;
		case "scroll":
			EngineHost.Scroll (float.Parse (words[1], CultureInfo.InvariantCulture));
			EngineHost.Step (FrameTime);
			return string.Empty;
		case "click":
			Click (words[1], words.Length > 2 ? string.Join (" ", words.Skip (2)) : null);
			EngineHost.Step (FrameTime);
			return string.Empty;
		case "show":
			return Show ();
		default:
			return "unknown command: " + words[0] + "\n";
		}
	}

	public static void Tap (float x, float y) {
		EngineHost.MouseDown (x, y);
		EngineHost.Step (FrameTime);
		EngineHost.MouseUp (x, y);
		EngineHost.Step (FrameTime);
	}

	/// <summary>
	/// Presses at the first point, moves the pointer to the second over half a second, releases.
	/// </summary>
	public static void Drag (float x1, float y1, float x2, float y2) {
		EngineHost.MouseDown (x1, y1);
		EngineHost.Step (FrameTime);
		for (int i = 1; i <= 15; i++) {
			EngineHost.SetMousePosition (x1 + (x2 - x1) * i / 15f, y1 + (y2 - y1) * i / 15f);
			EngineHost.Step (FrameTime);
		}
		EngineHost.MouseUp (x2, y2);
		EngineHost.Step (FrameTime);
	}

	/// <summary>
	/// The screen point that the words from that index on name: X Y, or an object's name.
	/// </summary>
	static Vector2 PointAt (string[] words, int index) {
		return words.Length > index + 1 ? new Vector2 (float.Parse (words[index], CultureInfo.InvariantCulture), float.Parse (words[index + 1], CultureInfo.InvariantCulture)) : ScreenPointOf (words[index]);
	}

	/// <summary>
	/// Where the hidden object, scene part or card of that name shows on the screen.
	/// </summary>
	public static Vector2 ScreenPointOf (string name) {
		GameObject target = GameObject.Find (name);
		if (target == null) {
			throw new ArgumentException ("nothing named " + name + " shows");
		}
		Collider2D collider = AllObjects (target.transform).Select (t => t.GetComponent<Collider2D> ()).First (c => c != null);
		if (collider.GetComponent<RawImage> () != null) {
			// Scene parts are UI elements: their world position is already a screen point.
			return collider.transform.position;
		}
		return Camera.main.WorldToScreenPoint (collider.transform.position);
	}

	/// <summary>
	/// Does what a UI button wired to Type.Method does: calls it on the active component of that
	/// type. An argument naming an object of the scene passes that object.
	/// </summary>
	public static object Click (string typeAndMethod, string argument = null) {
		string typeName = typeAndMethod.Substring (0, typeAndMethod.LastIndexOf ('.'));
		string methodName = typeAndMethod.Substring (typeAndMethod.LastIndexOf ('.') + 1);
		Component target = EngineHost.RootObjects.SelectMany (root => AllObjects (root.transform))
			.Where (t => t.gameObject.activeInHierarchy)
			.Select (t => t.GetComponents<MonoBehaviour> ().FirstOrDefault (c => c.GetType ().Name == typeName && c.enabled))
			.FirstOrDefault (c => c != null);
		if (target == null) {
			throw new ArgumentException ("no active " + typeName);
		}
		MethodInfo method = target.GetType ().GetMethods (BindingFlags.Public | BindingFlags.Instance)
			.First (m => m.Name == methodName && m.GetParameters ().Length == (argument == null ? 0 : 1));
		object[] arguments = argument == null ? new object[0] : new[] { ConvertArgument (argument, method.GetParameters ()[0].ParameterType) };
		object result = method.Invoke (target, arguments);
		if (result is System.Collections.IEnumerator routine) {
			((MonoBehaviour)target).StartCoroutine (routine);
		}
		return result;
	}

	static object ConvertArgument (string argument, Type type) {
		if (type == typeof(GameObject)) {
			return FindObject (argument);
		}
		if (typeof(Component).IsAssignableFrom (type)) {
			return FindObject (argument).GetComponent (type);
		}
		return Convert.ChangeType (argument, type, CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The scene's object of that name, active or not, the active one first.
	/// </summary>
	public static GameObject FindObject (string name) {
		return EngineHost.RootObjects.SelectMany (root => AllObjects (root.transform)).Where (t => t.name == name)
			.OrderBy (t => t.gameObject.activeInHierarchy ? 0 : 1).Select (t => t.gameObject).FirstOrDefault ()
			?? throw new ArgumentException ("no object named " + name);
	}

	public static IEnumerable<Transform> AllObjects (Transform root) {
		yield return root;
		foreach (Transform child in root) {
			foreach (Transform descendant in AllObjects (child)) {
				yield return descendant;
			}
		}
	}

	/// <summary>
	/// The screen: the active objects' texts, animator states other than "Empty" and playing sounds.
	/// </summary>
	public static string Show () {
		StringBuilder screen = new StringBuilder ("== " + EngineHost.ActiveSceneName + " ==\n");
		foreach (Transform item in EngineHost.RootObjects.SelectMany (root => AllObjects (root.transform)).Where (t => t.gameObject.activeInHierarchy)) {
			Text text = item.GetComponent<Text> ();
			if (text != null && text.enabled && !string.IsNullOrEmpty (text.text)) {
				screen.AppendLine (item.name + ": " + text.text);
			}
			Animator animator = item.GetComponent<Animator> ();
			if (animator != null && !animator.GetCurrentAnimatorStateInfo (0).IsName ("Empty")) {
				// A card's animator is named with its card.
				screen.AppendLine ((item.parent != null && item.parent.GetComponent<CardScript> () != null ? item.parent.name + "/" : "") + item.name + " [" + animator.CurrentState + "]");
			}
			HiddenObjectInterface row = item.GetComponent<HiddenObjectInterface> ();
			if (row != null && row.imagesGameplayHolder.activeSelf) {
				// An image row: the picture (black in silhouettes), or the strip of the render a scene part shows.
				RawImage part = row.hiddenObjectRawImage;
				screen.AppendLine (item.name + (part != null
					? string.Format (CultureInfo.InvariantCulture, " shows the strip x {0:0.000} y {1:0.000} w {2:0.000} h {3:0.000} of the render", part.uvRect.x, part.uvRect.y, part.uvRect.width, part.uvRect.height)
					: " shows " + row.hiddenObjectImage.sprite.name + (row.hiddenObjectImage.color == Color.black ? " (black)" : "")));
			}
			CardScript card = item.GetComponent<CardScript> ();
			if (card != null && card.image != null && item.GetChild (0).GetChild (2).gameObject.activeSelf) {
				screen.AppendLine (item.name + " shows " + card.image.name);
			}
			AudioSource sound = item.GetComponent<AudioSource> ();
			if (sound != null && sound.isPlaying) {
				screen.AppendLine (item.name + " (sound playing)");
			}
		}
		return screen.ToString ();
	}
}
