/// <summary>
/// Kinds of text entry: Title is 0 and Text is 1.
/// </summary>
public enum ETextEntryType
{
    Title,
    Text
}
