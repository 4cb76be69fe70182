/*
 * Serializable player record saved through the SecureData-constrained calls; level starts at 1,
 * and sound and vibration start on.
 */
using System;

#region data
[System.Serializable]
public class UserData : SecureData
{
    public static string USER_DATA_KEY = "USER_DATA";

    public int level = 1;
    public int session;

    public int bestScore;

    public bool sound = true;
    public bool vibration = true;
    public bool onBoardingPassed;
}
#endregion
