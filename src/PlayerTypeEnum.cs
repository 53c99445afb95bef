/// <summary>
/// Player types, valued to match ECreatePlayerType so casts between them agree.
/// </summary>
public enum PlayerTypeEnum
{
    AiEasy = ECreatePlayerType.AIEasy
}
