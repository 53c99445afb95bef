/// <summary>
/// Commands by name; SendChatMessage, value 0, is the only member here.
/// </summary>
public enum EVelsavikCommand
{
    SendChatMessage
}
