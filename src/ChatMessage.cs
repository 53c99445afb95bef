/*
 * Fills one chat row with the sender name, local send time, text and avatar.
 */
using System;
using UnityEngine;
using TMPro;

public class ChatMessage : MonoBehaviour {

    public TextMeshProUGUI m_NameText;
    public TextMeshProUGUI m_DateText;
    public TextMeshProUGUI m_MessageText;
    [SerializeField]
    private PlayerAvatar m_PlayerAvatar;

    public void SetInfo(com.zenmerix.async.ChatHistoryEntry aChatEntry)
    {
        m_NameText.text = aChatEntry.from;

        // The UTC offset in effect now is added to the UTC time. For example, a timestamp of
        // 90,000,000 ms is 25 hours after the epoch start, 01:00 UTC on its second day, and with a
        // +2 hour offset it shows as 03:00.
        TimeSpan lCurrentOffset = TimeZone.CurrentTimeZone.GetUtcOffset(DateTime.Now);
        DateTime lDateTimeStart = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        TimeSpan lTimeFromFirstOfJan1970UTC = TimeSpan.FromMilliseconds(aChatEntry.timestamp);
        DateTime lSaveTime = lDateTimeStart.Add(lTimeFromFirstOfJan1970UTC + lCurrentOffset);

        // Written as dd/MM/yyyy -- HH:mm, with day, month, hour and minute padded to two digits.
        m_DateText.text = lSaveTime.Day.ToString("00") + "/" + lSaveTime.Month.ToString("00") + "/" + lSaveTime.Year+" -- "+ lSaveTime.Hour.ToString("00")+":"+ lSaveTime.Minute.ToString("00");
        m_MessageText.text = aChatEntry.text;
        // The avatar is reset before it is built for this sender's player id.
        m_PlayerAvatar.Reset();
        m_PlayerAvatar.InitAvatar(aChatEntry.player_id, false);
    }
}
