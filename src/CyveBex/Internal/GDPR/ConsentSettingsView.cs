/*
 * The consent settings: the ads and analytics switches start at the current consent; Close stores
 * them as the player's answer, applies them and calls back whoever opened the view. It lives on its
 * own GameObject, made when shown and destroyed when closed.
 */
using System;
using UnityEngine;

namespace CyveBexSdk.Internal.GDPR
{
    public class ConsentSettingsView : MonoBehaviour
    {
        private const string TAG = "ConsentSettings";

        private static ConsentSettingsView _current;

        private bool _adsConsent;
        private bool _analyticsConsent;
        private Action _onClosed;

        /// <summary>
        /// A second request while open keeps the open view.
        /// </summary>
        internal static void Show(Action onClosed)
        {
            if (_current != null)
            {
                DalmevanLog.Log(TAG, "Consent settings are already open");
                return;
            }

            _current = new GameObject(TAG).AddComponent<ConsentSettingsView>();
            _current._adsConsent = DalmevanGDPR.HasAdsConsent();
            _current._analyticsConsent = DalmevanGDPR.HasAnalyticsConsent();
            _current._onClosed = onClosed;
            DalmevanLog.Log(TAG, string.Format("Consent settings shown - ads: {0} - analytics: {1} - buttons: SetAdsConsent(bool), SetAnalyticsConsent(bool), Close",
                                               _current._adsConsent, _current._analyticsConsent));
        }

        public void SetAdsConsent(bool consent)
        {
            _adsConsent = consent;
            DalmevanLog.Log(TAG, "Ads consent: " + consent);
        }

        public void SetAnalyticsConsent(bool consent)
        {
            _analyticsConsent = consent;
            DalmevanLog.Log(TAG, "Analytics consent: " + consent);
        }

        public void Close()
        {
            DalmevanLog.Log(TAG, "Consent settings closed");
            DalmevanGDPR.SetConsent(_adsConsent, _analyticsConsent);
            Destroy(gameObject);

            Action onClosed = _onClosed;
            _onClosed = null;
            if (onClosed != null)
            {
                onClosed();
            }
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
