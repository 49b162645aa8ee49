// Stand-in for the iTween animation script, which can't be had here. With no frames, each tween
// reaches its end at once; its "onstart" and then its "oncomplete" callback is sent with
// SendMessage to its target (the tweened object where none is given), with its params.
using System;
using System.Collections;
using UnityEngine;

public class iTween {

	public enum EaseType {
		linear,
		easeInOutBounce
	}

	public static Hashtable Hash (params object[] args) {
		Hashtable hash = new Hashtable ();
		for (int i = 0; i < args.Length; i += 2) {
			hash [args [i]] = args [i + 1];
		}
		return hash;
	}

	public static void ScaleTo (GameObject target, Vector3 scale, float time) {
		ScaleTo (target, Hash ("scale", scale, "time", time));
	}

	public static void ScaleTo (GameObject target, Hashtable args) {
		Run (target, args, () => target.transform.localScale = (Vector3)Get (args, "scale"));
	}

	// Sets the alpha of the object's SpriteRenderer colour.
	public static void FadeTo (GameObject target, Hashtable args) {
		Run (target, args, () => {
			SpriteRenderer rend = target.GetComponent<SpriteRenderer> ();
			Color color = rend.color;
			color.a = Convert.ToSingle (Get (args, "alpha"));
			rend.color = color;
		});
	}

	// Ends where it began.
	public static void FadeFrom (GameObject target, Hashtable args) {
		Run (target, args, null);
	}

	// Ends where it began.
	public static void ShakePosition (GameObject target, Hashtable args) {
		Run (target, args, null);
	}

	// Nothing is ever in flight.
	public static void Stop (GameObject target) {
	}

	static void Run (GameObject target, Hashtable args, Action tween) {
		SendCallback (target, args, "onstart");
		if (tween != null) {
			tween ();
		}
		SendCallback (target, args, "oncomplete");
	}

	static void SendCallback (GameObject target, Hashtable args, string callback) {
		string methodName = (string)Get (args, callback);
		if (methodName == null) {
			return;
		}
		GameObject callbackTarget = (GameObject)Get (args, callback + "target") ?? target;
		callbackTarget.SendMessage (methodName, Get (args, callback + "params"));
	}

	// Argument names match in any case.
	static object Get (Hashtable args, string name) {
		foreach (DictionaryEntry entry in args) {
			if (string.Equals ((string)entry.Key, name, StringComparison.OrdinalIgnoreCase)) {
				return entry.Value;
			}
		}
		return null;
	}
}
