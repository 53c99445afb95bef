/*
 * Settings for the rating popup. By default it needs 20 games played and 2 days between displays.
 * The provider fields hold the Apple id and the Android market URL.
 */
using System;
using UnityEngine;

[Serializable]
public class RateMyAppConfiguration
{
    [Header("Rate My App")]
    [Tooltip ("Number of games required before we display the rate my app popup")]
    public int NumberOfGamesBeforeRatePopup = 20;
    [Tooltip ("Number of days required before we redisplay the rate my app popup")]
    public int NumberOfDaysBeforeRatePopup = 2;

    [Header("Provider Ids")]
    [Tooltip ("The Id of our application in Apple")]
    public string AppleId = "YOUR_APPLE_APP_ID";
    [Tooltip ("The url of our application in android")]
    public string AndroidAppUrl = "market://details?id=YOUR_ANDROID_PACKAGE_ID";
}
