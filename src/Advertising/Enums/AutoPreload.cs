namespace Advertising.Enums
{
	/// <summary>
	/// Bit flags of the ad kinds to preload at once, combined into an int.
	/// </summary>
	public static class AutoPreload
	{
		public const int Video = 1;
		public const int Interstitial = 2;
	}
}
