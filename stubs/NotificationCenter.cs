// Stand-in for the NotificationCenter script, which can't be had here: a posted name is sent with
// SendMessage to each observer of it that is still alive.
using System.Collections.Generic;
using UnityEngine;

public class NotificationCenter {

	public static NotificationCenter DefaultCenter = new NotificationCenter ();

	Dictionary<string, List<Component>> observers = new Dictionary<string, List<Component>> ();

	public void AddObserver (Component observer, string name) {
		if (!observers.ContainsKey (name)) {
			observers [name] = new List<Component> ();
		}
		observers [name].Add (observer);
	}

	public void PostNotification (Component sender, string name) {
		if (!observers.ContainsKey (name)) {
			return;
		}
		observers [name].RemoveAll (observer => observer == null);
		foreach (Component observer in observers [name].ToArray ()) {
			observer.gameObject.SendMessage (name);
		}
	}
}
