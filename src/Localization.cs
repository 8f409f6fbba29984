using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// English strings from Resources/lang/English.txt, one "key=value" a line. A missing key returns
/// the key itself.
/// </summary>
public static class Localization
{
	static Dictionary<string, string> dict;

	public static string Get(string key)
	{
		if(dict == null)
		{
			dict = new Dictionary<string, string>();
			TextAsset asset = Resources.Load<TextAsset>("lang/English");
			foreach(string line in asset.text.Split('\n'))
			{
				int idx = line.IndexOf('=');
				if(idx > 0)
					dict[line.Substring(0, idx).Trim()] = line.Substring(idx + 1).TrimEnd('\r');
			}
		}
		string value;
		return dict.TryGetValue(key, out value) ? value : key;
	}
}
