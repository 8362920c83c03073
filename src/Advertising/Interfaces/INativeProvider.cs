namespace Advertising.Interfaces
{
	/// <summary>
	/// A native ad; the game only creates it.
	/// </summary>
	public interface INativeProvider
	{
	}
}
