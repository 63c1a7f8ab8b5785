using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Helpers of the host's scene builders: the scenes' objects are blank placeholders (blank sprites,
/// silent clips) with the names and child order the scripts look up.
/// </summary>
public static class SceneBuilder {

	public static GameObject Obj (string name, Transform parent = null, bool active = true) {
		GameObject item = new GameObject (name);
		if (parent != null) {
			item.transform.SetParent (parent, false);
		}
		item.SetActive (active);
		return item;
	}

	public static GameObject Obj (string name, GameObject parent, bool active = true) {
		return Obj (name, parent == null ? null : parent.transform, active);
	}

	public static Text TextObj (string name, GameObject parent, string text = "") {
		Text label = Obj (name, parent).AddComponent<Text> ();
		label.text = text;
		return label;
	}

	public static Image ImageObj (string name, GameObject parent) {
		Image image = Obj (name, parent).AddComponent<Image> ();
		image.sprite = BlankSprite (name);
		return image;
	}

	/// <summary>
	/// An object with an animated child 0, as the pools and effects are built.
	/// </summary>
	public static GameObject Animated (string name, GameObject parent, bool active = true) {
		GameObject holder = Obj (name, parent, active);
		Obj (name + "Animation", holder).AddComponent<Animator> ();
		return holder;
	}

	public static Sprite BlankSprite (string name, float width = 100, float height = 100) {
		return EngineHost.MakeSprite (name, width, height);
	}

	public static AudioSource Sound (string name, GameObject parent, bool loop = false) {
		AudioSource source = Obj (name, parent).AddComponent<AudioSource> ();
		source.clip = EngineHost.MakeAudioClip (name, loop ? 60f : 0.5f);
		source.loop = loop;
		return source;
	}

	/// <summary>
	/// Fills the component's empty public fields of plain UI types with blank objects named after the
	/// field, under the parent its prefix names (the first match), else under the default parent.
	/// </summary>
	public static void FillFields (Component component, GameObject defaultParent, params (string prefix, GameObject parent)[] parents) {
		foreach (FieldInfo field in component.GetType ().GetFields (BindingFlags.Public | BindingFlags.Instance)) {
			if (field.GetValue (component) is UnityEngine.Object existing && existing != null) {
				continue;
			}
			GameObject parent = parents.Where (p => field.Name.StartsWith (p.prefix)).Select (p => p.parent).FirstOrDefault () ?? defaultParent;
			string name = char.ToUpperInvariant (field.Name[0]) + field.Name.Substring (1);
			if (field.FieldType == typeof(GameObject)) {
				field.SetValue (component, Obj (name, parent));
			} else if (field.FieldType == typeof(Text)) {
				field.SetValue (component, TextObj (name, parent));
			} else if (field.FieldType == typeof(Image)) {
				field.SetValue (component, ImageObj (name, parent));
			} else if (field.FieldType == typeof(Button) || field.FieldType == typeof(Animator)) {
				field.SetValue (component, Obj (name, parent).AddComponent (field.FieldType));
			} else if (field.FieldType == typeof(Image[])) {
				field.SetValue (component, Enumerable.Range (1, 5).Select (i => ImageObj (name + i, parent)).ToArray ());
			}
		}
	}
}
