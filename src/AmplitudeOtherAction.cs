/// <summary>
/// Other action for screen_display. Not_applicable is first, so it is the default.
/// </summary>
public enum AmplitudeOtherAction
{
    not_applicable,
    open_facebook_link_page,
    open_twitter_link_page,
    open_youtube_link_page,
    open_instagram_link_page,
    open_helpshift_link_page
}
