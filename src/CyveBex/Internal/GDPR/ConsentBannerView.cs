/*
 * The consent banner: Accept gives both consents; Settings opens the consent settings, where the
 * player answers. It lives on its own GameObject, made when shown and destroyed when closed.
 */
using UnityEngine;

namespace CyveBexSdk.Internal.GDPR
{
    public class ConsentBannerView : MonoBehaviour
    {
        private const string TAG = "ConsentBanner";

        private static ConsentBannerView _current;

        internal static void Show()
        {
            if (_current != null)
            {
                DalmevanLog.Log(TAG, "Consent banner is already open");
                return;
            }

            _current = new GameObject(TAG).AddComponent<ConsentBannerView>();
            DalmevanLog.Log(TAG, "Consent banner shown - we and our partners use data for ads and analytics - buttons: Accept, Settings");
        }

        public void Accept()
        {
            DalmevanLog.Log(TAG, "Accepted");
            DalmevanGDPR.SetConsent(true, true);
            Destroy(gameObject);
        }

        public void Settings()
        {
            Destroy(gameObject);
            DalmevanGDPR.ShowGDPRSettings(null);
        }

        private void OnDestroy()
        {
            if (_current == this)
            {
                _current = null;
            }
        }
    }
}
