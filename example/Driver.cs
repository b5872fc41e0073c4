using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using UnityEngine;

/// <summary>
/// The example's typed commands, one a line: what a player's tap or the engine would do. The tests
/// drive the game through the same commands.
/// </summary>
public class Driver
{
	public TextWriter output = Console.Out;

	/// <summary>Runs one command line; returns false on quit.</summary>
	public bool Run(string line)
	{
		string[] words = line.Trim().Split(new char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0 || words[0].StartsWith("#")) return true;
		string rest = line.Trim().Substring(words[0].Length).Trim();
		if (words[0] == "click" || words[0] == "enter" || words[0] == "exit") EngineHost.RunStarts();
		switch (words[0])
		{
			case "tick": EngineHost.RunFrames(words.Length > 1 ? int.Parse(words[1]) : 1); break;
			case "wait": EngineHost.RunSeconds(float.Parse(words[1], CultureInfo.InvariantCulture)); break;
			case "click": Click(rest); break;
			case "send": Send(words); break;
			case "enter": Contact(words[1], words[2], "OnTriggerEnter"); break;
			case "exit": Contact(words[1], words[2], "OnTriggerExit"); break;
			case "key": EngineHost.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true)); EngineHost.RunFrame(); break;
			case "show": Show(rest); break;
			case "prefs": Prefs(); break;
			case "load": Application.LoadLevel(rest); EngineHost.RunFrame(); break;
			case "play": Play(words[1]); break;
			case "quit": return false;
			default: output.WriteLine("unknown command: " + words[0]); break;
		}
		return !EngineHost.quitRequested;
	}

	GameObject Active(string path)
	{
		GameObject go = GameObject.Find(path.Replace('+', ' '));
		if (go == null) output.WriteLine("no active object " + path);
		return go;
	}

	/// <summary>A tap: OnClick on the object's scripts.</summary>
	public void Click(string path)
	{
		GameObject go = Active(path);
		if (go != null) go.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
	}

	void Send(string[] words)
	{
		GameObject go = Active(words[1]);
		if (go == null) return;
		if (words.Length > 3) go.SendMessage(words[2], Parse(words[3]));
		else go.SendMessage(words[2]);
	}

	static object Parse(string value)
	{
		int i;
		float f;
		bool b;
		if (int.TryParse(value, out i)) return i;
		if (float.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out f)) return f;
		if (bool.TryParse(value, out b)) return b;
		return value;
	}

	/// <summary>
	/// A trigger contact: OTHER enters (OnTriggerEnter) or leaves (OnTriggerExit) PATH's trigger. A
	/// root object that enters is placed at the trigger; each side's scripts get the message with
	/// the other's collider.
	/// </summary>
	public void Contact(string path, string other, string method)
	{
		GameObject a = Active(path), b = Active(other);
		if (a == null || b == null) return;
		if (method == "OnTriggerEnter" && b.transform.parent == null) b.transform.position = a.transform.position;
		Deliver(a, b.GetComponent<Collider>(), method);
		Deliver(b, a.GetComponent<Collider>(), method);
	}

	static void Deliver(GameObject go, Collider other, string method)
	{
		if (other == null) return;
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour>()) EngineHost.Call(mb, method, other);
	}

	/// <summary>Prints the object (its material too) and the labels and sprites of it and its children.</summary>
	public void Show(string path)
	{
		GameObject go = EngineHost.Find(path.Replace('+', ' '));
		if (go == null) { output.WriteLine("no object " + path); return; }
		output.WriteLine(Describe(go, go.name));
		Walk(go.transform, go.name);
	}

	void Walk(Transform t, string path)
	{
		foreach (Transform child in t)
		{
			string p = path + "/" + child.name;
			if (child.GetComponent<UIWidget>() != null || child.GetComponent<UISlider>() != null) output.WriteLine("  " + Describe(child.gameObject, p));
			Walk(child, p);
		}
	}

	static string Describe(GameObject go, string path)
	{
		string text = path + (go.activeInHierarchy ? "" : " (inactive)");
		UILabel label = go.GetComponent<UILabel>();
		if (label != null) text += " label \"" + label.text + "\"";
		UISprite sprite = go.GetComponent<UISprite>();
		if (sprite != null) text += " sprite " + sprite.spriteName + " alpha " + sprite.alpha.ToString("0.##", CultureInfo.InvariantCulture);
		Renderer renderer = go.GetComponent<Renderer>();
		if (renderer != null && renderer.sharedMaterial != null) text += " material " + renderer.sharedMaterial.name;
		UISlider slider = go.GetComponent<UISlider>();
		if (slider != null) text += " slider " + slider.sliderValue.ToString("0.##", CultureInfo.InvariantCulture);
		return text;
	}

	void Prefs()
	{
		Dictionary<string, object> prefs = EngineHost.Prefs();
		List<string> keys = new List<string>(prefs.Keys);
		keys.Sort(StringComparer.Ordinal);
		foreach (string key in keys) output.WriteLine(key + " = " + Convert.ToString(prefs[key], CultureInfo.InvariantCulture));
	}

	/// <summary>The menu's mode choice: both game-mode fields, then the dungeon scene.</summary>
	public void Play(string mode)
	{
		switch (mode)
		{
			case "dungeon": Globals.gameMode = GAME_MODE.DUNGEON; Constants.gameMode = Constants.GAME_MODE.Story; break;
			case "survival": Globals.gameMode = GAME_MODE.SURVIVAL; Constants.gameMode = Constants.GAME_MODE.SURVIVAL; break;
			case "tournament": Globals.gameMode = GAME_MODE.TOURNAMENT; Constants.gameMode = Constants.GAME_MODE.TOURNAMENT; break;
			default: output.WriteLine("unknown mode " + mode); return;
		}
		Application.LoadLevel("dungeon 1");
		EngineHost.RunFrame();
	}
}
