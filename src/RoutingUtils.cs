/*
 * Opens external pages with Application.OpenURL: either the rating address from TalritixAppConfig
 * or a fixed social page.
 */
using UnityEngine;

#region RoutingUtils
public static class RoutingUtils
{
    #region public methods
    public static void RequestRate()
    {
        Application.OpenURL(TalritixAppConfig.RATE_URL);
    }

    public static void RequestFacebook()
    {
        Application.OpenURL(TalritixAppConfig.FB_URL);
    }
    #endregion
}
#endregion
