using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Acme.Localization.Controllers
{
	/// <summary>
	/// The game's texts from the shipped Localization strings file, by "Section.Key".
	/// </summary>
	public class LocalizationManager
	{
		[Serializable]
		private class Strings
		{
			public Text[] Texts;
		}

		[Serializable]
		private class Text
		{
			public string Key;
			public string Value;
		}

		private readonly Dictionary<string, string> _texts;

		public LocalizationManager()
		{
			var strings = JsonUtility.FromJson<Strings>(Resources.Load<TextAsset>("Localization").text);
			_texts = strings.Texts.ToDictionary(t => t.Key, t => t.Value);
		}

		public string Get(string section, string key)
		{
			return GetByKey(section + "." + key);
		}

		/// <summary>
		/// A key with no text gives the key itself, so a missing text shows where it belongs.
		/// </summary>
		public string GetByKey(string key)
		{
			return _texts.TryGetValue(key, out var text) ? text : key;
		}
	}
}
