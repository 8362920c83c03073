using System;
using UnityEngine;

namespace Advertising.AdSDK
{
    /// <summary>
    /// Слой абстракции для общения с JAVA кодом.
    /// </summary>
    public class AdSDKListener : MonoBehaviour
	{
		/// <summary>
		/// Single surviving listener; its object name is what Java messages target.
		/// </summary>
		private static AdSDKListener _instanceSdk;

		public Action<string> OnInterstitalStateChange;
		public Action<string> OnVideoStateChange;

		/// <summary>
		/// Определяет при запуске события, должен удалить за собой все его экземпляры SdkListener.
		/// </summary>
		public void Awake()
		{
			if (_instanceSdk == null)
			{
				_instanceSdk = this;
				// Native code sends messages by object name, so this name must stay "ADSDK".
				gameObject.name = "ADSDK";
				gameObject.hideFlags = HideFlags.HideInHierarchy;
				// Kept across scene loads so callbacks keep arriving.
				DontDestroyOnLoad(gameObject);
			}
			else
				Destroy(gameObject);
		}


		/// <summary>
		/// Внутриигровой видеоролик
		/// </summary>
		/// <param name="state">Состояние</param>
		public void VIDEO(string state) {
			// Called by the native side with the video state string.
			Debug.Log("AdSDK\nVideo: " + state );
		
			if (OnVideoStateChange != null)
			    OnVideoStateChange.Invoke(state);
		}

		/// <summary>
		/// Внутриигровой баннер
		/// </summary>
		/// <param name="state">Состояние</param>
		public void INTERSTITIAL(string state)
		{
			// Called by the native side with the interstitial state string.
			Debug.Log("AdSDK\nInterstitial: " + state);
            if (OnInterstitalStateChange != null)
                OnInterstitalStateChange.Invoke(state);
		}
	}
}
