using System;
using Advertising.Enums;
using Advertising.Interfaces;
using Extentons.Bridge;
using UnityEngine;

namespace Advertising.AdSDK
{
	/// <summary>
	/// A full-screen ad on the Java object the proxy built; Show keeps the callback and answers it
	/// with the Result of the next state the listener reports.
	/// </summary>
	public abstract class AdSDKFullscreenProvider : IAdvertiseProvider
	{
		private readonly INativeBridge _bridge;
		private Action<Result> _callback;

		protected AdSDKFullscreenProvider(AndroidJavaObject ad, bool preload)
		{
			_bridge = new AndroidBridge(ad);
			if (preload)
				_bridge.Invoke("preload");
		}

		public bool IsReady()
		{
			return _bridge.Invoke<bool>("isReady");
		}

		public void Show(Action<Result> callback)
		{
			_callback = callback;
			_bridge.Invoke("show");
		}

		protected void OnStateChange(string state)
		{
			var callback = _callback;
			_callback = null;
			callback?.Invoke(ToResult(state));
		}

		/// <summary>
		/// The SDK's state strings; any other state is a GlobalError.
		/// </summary>
		private static Result ToResult(string state)
		{
			switch (state)
			{
				case "COMPLETED": return Result.Success;
				case "NO_INTERNET": return Result.NoInternet;
				case "NO_FILL": return Result.NoAdvertise;
				case "FAILED": return Result.Fail;
				default: return Result.GlobalError;
			}
		}
	}
}
