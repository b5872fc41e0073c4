// Stand-in for the NGUI UI kit's localization: the Localization singleton reading
// Resources/Localization/<Language>.txt, and UILocalize, which puts a key's text on its label.
using System.Collections.Generic;
using UnityEngine;

public class Localization
{
	static Localization s_Instance;
	Dictionary<string, string> m_Values;
	string m_Language;
	string m_DataRoot;

	public static Localization instance
	{
		get
		{
			if (s_Instance == null) s_Instance = new Localization();
			return s_Instance;
		}
	}

	/// <summary>The text for key in the "Language" pref's language; a missing key gives the key back.</summary>
	public string Get(string key)
	{
		string language = PlayerPrefs.GetString("Language", "English");
		// Reloads when the language (or the host's data folder) changed since the last load.
		if (m_Values == null || language != m_Language || EngineHost.dataRoot != m_DataRoot) Load(language);
		string value;
		return key != null && m_Values.TryGetValue(key, out value) ? value : key;
	}

	void Load(string language)
	{
		m_Language = language;
		m_DataRoot = EngineHost.dataRoot;
		m_Values = new Dictionary<string, string>();
		TextAsset asset = Resources.Load("Localization/" + language, typeof(TextAsset)) as TextAsset;
		if (asset == null) asset = Resources.Load("Localization/English", typeof(TextAsset)) as TextAsset;
		if (asset == null) return;
		foreach (string raw in asset.text.Split('\n'))
		{
			string line = raw.Trim();
			int eq = line.IndexOf('=');
			if (line.Length == 0 || line.StartsWith("//") || eq < 0) continue;
			m_Values[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
		}
	}
}

public class UILocalize : MonoBehaviour
{
	public string key;

	bool m_Started;

	void Start()
	{
		m_Started = true;
		Localize();
	}

	void OnEnable() { if (m_Started) Localize(); }

	void Localize()
	{
		UILabel label = GetComponent<UILabel>();
		if (label != null && !string.IsNullOrEmpty(key)) label.text = Localization.instance.Get(key);
	}
}
