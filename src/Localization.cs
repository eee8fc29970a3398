using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The game's texts, read once from Resources/Localization.txt (key=value lines).
/// </summary>
public static class Localization
{
	private static Dictionary<string, string> texts;

	/// <summary>
	/// Returns the key itself where it has no text.
	/// </summary>
	public static string Get(string key)
	{
		if (texts == null)
		{
			texts = new Dictionary<string, string>();
			foreach (string line in ((TextAsset)Resources.Load("Localization")).text.Split('\n'))
			{
				int separator = line.IndexOf('=');
				if (separator > 0)
					texts[line.Substring(0, separator).Trim()] = line.Substring(separator + 1).Trim();
			}
		}
		string text;
		return texts.TryGetValue(key, out text) ? text : key;
	}
}
