using System;
using Advertising.Enums;

namespace Advertising.Interfaces
{
	/// <summary>
	/// A full-screen ad: shown when ready, then answers how it ended.
	/// </summary>
	public interface IAdvertiseProvider
	{
		bool IsReady();
		void Show(Action<Result> callback);
	}
}
