/*
 * A banner ad placed at a screen position, whose height can be read.
 */
using Advertising.Enums;

namespace Advertising.Interfaces
{
	public interface IBannerProvider
	{
		void Show(BannerPosition position, int scene = 0);
		void Hide();
		void Destroy();
		int GetBannerHeight();
	}
}
