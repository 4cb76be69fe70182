/*
 * Static show and hide events signal the promotion widget; each Trigger method calls every current
 * subscriber.
 */
using System;

namespace CyveBexSdk.Internal.CrossPromo.Canvas
{
    public static class CrossPromoEvents
    {
        public static event Action ShowEvent;

        public static event Action HideEvent;

        public static void TriggerShow()
        {
            // Skipped with no subscribers, since invoking a null delegate throws.
            if (ShowEvent != null)
                ShowEvent();
        }

        public static void TriggerHide()
        {
            if (HideEvent != null)
                HideEvent();
        }
    }
}
