/*
 * Keeps the player's state in PlayerPrefs under the caller's keys, with bools stored as the ints 1
 * and 0 and objects as JsonUtility text in a string. Nothing is written to the device until Save
 * calls PlayerPrefs.Save.
 */
using Acme.DataService.Interfaces;
using UnityEngine;

namespace Acme.DataService
{
	/// <summary>
	/// IDataService over PlayerPrefs; objects are stored as JsonUtility text.
	/// </summary>
	public class PrefsDataService : IDataService
	{
		public bool Has(string key) => PlayerPrefs.HasKey(key);

		public void Delete(string key) => PlayerPrefs.DeleteKey(key);

		public T GetObject<T>(string key) => JsonUtility.FromJson<T>(PlayerPrefs.GetString(key));

		public void SetObject<T>(string key, T value) => PlayerPrefs.SetString(key, JsonUtility.ToJson(value));

		/// <summary>
		/// Any stored int other than 1 reads as false, and so does a missing key, since
		/// PlayerPrefs.GetInt then gives 0.
		/// </summary>
		public bool GetBool(string key) => PlayerPrefs.GetInt(key) == 1;

		public void SetBool(string key, bool value) => PlayerPrefs.SetInt(key, value ? 1 : 0);

		public int GetInt(string key) => PlayerPrefs.GetInt(key);

		public int GetInt(string key, int defaultValue) => PlayerPrefs.GetInt(key, defaultValue);

		public void SetInt(string key, int value) => PlayerPrefs.SetInt(key, value);

		public void Save() => PlayerPrefs.Save();
	}
}
