using System.Collections.Generic;
using Talritix;
/// <summary>
/// Fixed app settings for links, reward timing, ad frequency and product id lists.
/// </summary>
public static class TalritixAppConfig
{
    public const string FB_URL = "https://fb.me/malvogames";
    public static readonly string RATE_URL = "market://details?id=com.talritix.carousel";
    public const string APP_ID = "YOUR_APP_ID";

    //reward 7200 is two hours
    public const int REWARD_DELAY_IN_SECONDS = 7200;

    //reward 40 is once per 40 seconds
    public const int ADS_FREQUENCY_IN_SECONDS = 40; // time in seconds to show an ad

    //IAP consumable
    public static List<string> IAP_CONSUMABLES = new List<string> { "consumable_id_1", "consumable_id_2", "consumable_id_3" };
    //IAP non-consumable
    public static List<string> IAP_NON_CONSUMABLES = new List<string> { "no_ads_1", "no_ads_2", "another_NON_consumable_id" };



}
