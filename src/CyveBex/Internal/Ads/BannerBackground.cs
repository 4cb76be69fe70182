/*
 * Keeps a banner background alive across scene loads and switches it on and off with the banner's
 * showing and hiding events, starting hidden.
 */
using UnityEngine;

namespace CyveBexSdk.Internal.Ads
{
	public class BannerBackground : MonoBehaviour
	{
		void Awake()
		{
			// if background is packed in a canvas, let' find the canvas and make it persist
			bool hasCanvas = transform.parent != null;
			DontDestroyOnLoad(hasCanvas ? transform.parent.gameObject : gameObject);
		}

		private void Start()
		{
			BannerAd.OnBannerShowing += Show;
			BannerAd.OnBannerHiding += Hide;

			// hide on start
			Hide();
		}

		/// <summary>
		/// Unsubscribing stops the static events from calling into a destroyed object.
		/// </summary>
		private void OnDestroy()
		{
			BannerAd.OnBannerShowing -= Show;
			BannerAd.OnBannerHiding -= Hide;
		}

		void Hide()
		{
			gameObject.SetActive(false);
		}

		void Show()
		{
			gameObject.SetActive(true);
		}
	}
}
