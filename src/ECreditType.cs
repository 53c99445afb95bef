/// <summary>
/// Kinds of credit entry: Title, SubTitle and Name, valued 0 to 2.
/// </summary>
public enum ECreditType
{
    Title,
    SubTitle,
    Name
}
