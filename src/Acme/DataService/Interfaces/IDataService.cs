namespace Acme.DataService.Interfaces
{
	/// <summary>
	/// Key-value store for the player's saved state.
	/// </summary>
	public interface IDataService
	{
		bool Has(string key);
		void Delete(string key);

		T GetObject<T>(string key);
		void SetObject<T>(string key, T value);

		bool GetBool(string key);
		void SetBool(string key, bool value);

		int GetInt(string key);
		int GetInt(string key, int defaultValue);
		void SetInt(string key, int value);

		/// <summary>
		/// Writes everything set so far to the device.
		/// </summary>
		void Save();
	}
}
