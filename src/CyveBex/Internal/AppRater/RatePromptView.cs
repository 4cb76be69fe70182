/*
 * The rate prompt, offered after a won game until the player rates. Rate opens the app's store
 * page and never asks again; Later closes it until the next offer. It lives on its own GameObject,
 * made when shown and destroyed when closed.
 */
using UnityEngine;

namespace CyveBexSdk.Internal.AppRater
{
    public class RatePromptView : MonoBehaviour
    {
        private const string TAG = "RatePrompt";
        private const string PrefsRated = "CyveBex_AppRated";
        private const string StoreUrl = "market://details?id=";

        private static RatePromptView _current;

        internal static void TryToShow()
        {
            if (PlayerPrefs.GetInt(PrefsRated, 0) == 1)
            {
                DalmevanLog.Log(TAG, "App already rated, no rate prompt");
                return;
            }

            if (_current != null)
            {
                DalmevanLog.Log(TAG, "Rate prompt is already open");
                return;
            }

            _current = new GameObject(TAG).AddComponent<RatePromptView>();
            DalmevanLog.Log(TAG, "Rate prompt shown - enjoying the game? - buttons: Rate, Later");
        }

        public void Rate()
        {
            PlayerPrefs.SetInt(PrefsRated, 1);
            DalmevanLog.Log(TAG, "Rate: opening the store page");
            Application.OpenURL(StoreUrl + Application.identifier);
            Destroy(gameObject);
        }

        public void Later()
        {
            DalmevanLog.Log(TAG, "Later");
            Destroy(gameObject);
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
