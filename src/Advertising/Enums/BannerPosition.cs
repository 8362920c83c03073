namespace Advertising.Enums
{
	/// <summary>
	/// Where the banner is placed on screen; sent to the SDK as its integer value.
	/// </summary>
	public enum BannerPosition
	{
		HorizontalBottomCenter
	}
}
