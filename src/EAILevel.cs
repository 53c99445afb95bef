// Ordered: a node compares levels with <.
public enum EAILevel
{
    Easy,
    Medium,
    Hard,
    ExtremelySmart,
    AILEVEL_0 = Easy,
    AILEVEL_1 = Medium,
    AILEVEL_2 = Hard
}
