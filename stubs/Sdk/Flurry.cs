// Stand-in for the Flurry analytics SDK: a component on the "Analytics" object that sends nothing.
// AddData(key, value) collects parameters into the pending event; SendData(eventName) logs the event
// with its parameters and clears the pending ones.
using System.Collections.Generic;
using UnityEngine;

public class Flurry : MonoBehaviour {
	readonly Dictionary<string, string> pending = new Dictionary<string, string>();

	public void AddData(string key, string value) { pending[key] = value; }

	public void SendData(string eventName) {
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> p in pending) pairs.Add(p.Key + "=" + p.Value);
		pending.Clear();
		Debug.Log("Flurry: " + eventName + " {" + string.Join(", ", pairs) + "}");
	}
}
