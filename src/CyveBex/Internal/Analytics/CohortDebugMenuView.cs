/*
 * The cohort debug menu: lists the settings' A/B test cohorts and the player's current one.
 * SelectCohort(name) makes that cohort the player's ("" is the control group) and closes the menu;
 * Close leaves the cohort as it is. It lives on its own GameObject, made when shown and destroyed
 * when closed.
 */
using UnityEngine;

namespace CyveBexSdk.Internal.Analytics
{
    public class CohortDebugMenuView : MonoBehaviour
    {
        private const string TAG = "CohortDebugMenu";

        private static CohortDebugMenuView _current;

        internal static void Show()
        {
            if (_current != null)
            {
                DalmevanLog.Log(TAG, "Cohort debug menu is already open");
                return;
            }

            _current = new GameObject(TAG).AddComponent<CohortDebugMenuView>();
            DalmevanLog.Log(TAG, string.Format("Cohort debug menu shown - cohorts: {0} - current: \"{1}\" - buttons: SelectCohort(name), Close",
                                               string.Join(", ", DalmevanAnalytics.GetCohorts()),
                                               DalmevanAnalytics.GetPlayerCohort()));
        }

        public void SelectCohort(string cohort)
        {
            if (DalmevanAnalytics.SetPlayerCohort(cohort))
            {
                Close();
            }
        }

        public void Close()
        {
            DalmevanLog.Log(TAG, "Cohort debug menu closed");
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
