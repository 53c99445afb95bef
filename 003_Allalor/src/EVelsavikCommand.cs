public enum EVelsavikCommand
{
    SendChatMessage
}
