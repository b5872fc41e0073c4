// Stand-in for the Flurry analytics SDK: a component on the "Analytics" object that sends nothing.
// AddData(key, value) collects parameters into the pending event; SendData(eventName) logs the event,
// keeps it in Flurry.SentEvents with its parameters and clears the pending ones.
using System.Collections.Generic;
using UnityEngine;

public class Flurry : MonoBehaviour {
	public class SentEvent {
		public string name;
		public Dictionary<string, string> data;
	}

	public static readonly List<SentEvent> SentEvents = new List<SentEvent>();
	readonly Dictionary<string, string> pending = new Dictionary<string, string>();

	public void AddData(string key, string value) { pending[key] = value; }

	public void SendData(string eventName) {
		SentEvent e = new SentEvent { name = eventName, data = new Dictionary<string, string>(pending) };
		SentEvents.Add(e);
		pending.Clear();
		List<string> pairs = new List<string>();
		foreach (KeyValuePair<string, string> p in e.data) pairs.Add(p.Key + "=" + p.Value);
		Debug.Log("Flurry: " + eventName + " {" + string.Join(", ", pairs) + "}");
	}
}
