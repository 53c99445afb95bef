/// <summary>
/// Camera categories; Gameplay, value 0, is the only member.
/// </summary>
public enum ECameraCategoryType
{
    Gameplay
}
