/*
 * Stands in for the analytics service, which is not rebuilt: the manager keeps the calls the game
 * makes and the purchase-tracking flags it sets, and hands each event with its properties to a
 * plain log (Debug.Log) instead of sending it.
 */
using System;
using System.Text;
using Boardgame.Achievement;
using UnityEngine;

public class AmplitudeManager : MonoSingleton<AmplitudeManager>
{
    public bool ShopItemPurchase;
    public bool ShopItemPurchaseConfirmedUser;
    public bool ShopItemPurchaseConfirmedFirstParty;

    /// <summary>
    /// Start of the current gameplay session in realtimeSinceStartup seconds. -1 means no session
    /// is being timed.
    /// </summary>
    private float m_GamePlayStartTime = -1;

    protected override void Init()
    {
    }

    public void AppBoot(string aSource)
    {
        LogEvent("app_boot", "source", aSource);
    }

    public void ScreenDisplay(AmplitudeContext aContext, Enum m_ScreenShow, Enum m_ScreenHide, AmplitudeNavAction aNavAction = default(AmplitudeNavAction), AmplitudeOtherAction aOtherAction = default(AmplitudeOtherAction))
    {
        // Enum values are written by their names. If no other action is passed,
        // default(AmplitudeOtherAction) is logged as not_applicable.
        LogEvent("screen_display", "context", aContext, "screen_show", m_ScreenShow, "screen_hide", m_ScreenHide, "nav_action", aNavAction, "other_action", aOtherAction);
    }

    public void ShopStart(AmplitudeShopEntryPoint aEntryPoint, EGameVersion aItem = EGameVersion.None)
    {
        // ShopStart clears the three public purchase flags, so that ShopStop only reports what was
        // set between these two calls.
        ShopItemPurchase = false;
        ShopItemPurchaseConfirmedUser = false;
        ShopItemPurchaseConfirmedFirstParty = false;
        LogEvent("shop_start", "entry_point", aEntryPoint, "item", aItem);
    }

    public void ShopItemFocus(AmplitudeShopEntryPoint aEntryPoint, EGameVersion aItem)
    {
        LogEvent("shop_item_focus", "entry_point", aEntryPoint, "item", aItem);
    }

    public void ShopStop()
    {
        // The flags are read here but not cleared. They keep their values until the next
        // ShopStart.
        LogEvent("shop_stop", "purchase", ShopItemPurchase, "confirmed_user", ShopItemPurchaseConfirmedUser, "confirmed_first_party", ShopItemPurchaseConfirmedFirstParty);
    }

    public void MatchStart()
    {
        UpdateTimeSessionGamePlay(true);
        LogEvent("match_start");
    }

    public void MatchStop(AmplitudeEndGameReason aReason)
    {
        UpdateTimeSessionGamePlay(false);
        LogEvent("match_stop", "reason", aReason);
    }

    /// <summary>
    /// Starts (true) or ends (false) the timing of a gameplay session.
    /// </summary>
    public void UpdateTimeSessionGamePlay(bool aStart)
    {
        // A second start before an end overwrites the earlier time and logs nothing, so only the
        // latest start is measured.
        if (aStart)
        {
            m_GamePlayStartTime = Time.realtimeSinceStartup;
        }
        else if (m_GamePlayStartTime >= 0)
        {
            // realtimeSinceStartup does not follow Time.timeScale, so paused or slowed time still
            // counts. For example, a start at 12.5 and an end at 72.5 log seconds=60.
            LogEvent("gameplay_session", "seconds", Time.realtimeSinceStartup - m_GamePlayStartTime);
            // Going back to -1 makes a repeated end, or an end with no start, log nothing.
            m_GamePlayStartTime = -1;
        }
    }

    public void PlayerScore()
    {
        LogEvent("player_score");
    }

    public void AchievementUnlock(AchievementList aAchievement)
    {
        LogEvent("achievement_unlock", "achievement", aAchievement);
    }

    public void SettingChange(float aMusic, float aSfx, bool aFullInGameAnimation, bool aNotification, int aLanguage, int aQuality, bool aMeepleBounce)
    {
        LogEvent("setting_change", "music", aMusic, "sfx", aSfx, "full_in_game_animation", aFullInGameAnimation, "notification", aNotification, "language", aLanguage, "quality", aQuality, "meeple_bounce", aMeepleBounce);
    }

    public void FriendManagement(AmplitudeFriendAction aAction)
    {
        LogEvent("friend_management", "action", aAction);
    }

    public void TutorielStep(TutorialManager.ETutorialStep aStep, string aStatus, double aTime, bool aIsLastStep)
    {
        LogEvent("tutorial_step", "step", aStep, "status", aStatus, "time", aTime, "last_step", aIsLastStep);
    }

    public void CrossPromoOpened()
    {
        LogEvent("cross_promo_opened");
    }

    public void CreateTorsaNixAccount(bool aNewsletter)
    {
        LogEvent("create_account", "newsletter", aNewsletter);
    }

    /// <summary>
    /// The stand-in for sending: writes the event and its name/value pairs to the log.
    /// </summary>
    private static void LogEvent(string aEvent, params object[] aProperties)
    {
        StringBuilder text = new StringBuilder("Analytics event: ").Append(aEvent);
        // Properties are read as name/value pairs. With five items, i takes 0 and 2, and the
        // unpaired fifth item is dropped. With none, only the event name is written, e.g.
        // "Analytics event: match_start".
        for (int i = 0; i + 1 < aProperties.Length; i += 2)
        {
            // StringBuilder.Append appends nothing for a null object, so a null value shows as
            // "name=".
            text.Append(' ').Append(aProperties[i]).Append('=').Append(aProperties[i + 1]);
        }
        Debug.Log(text.ToString());
    }
}
