/// <summary>
/// Internet check result: OK is 0 and the default, NoInternet 1.
/// </summary>
public enum EInternetError
{
    OK,
    NoInternet
}
