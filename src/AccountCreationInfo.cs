/// <summary>
/// Holds the username, email, password and newsletter choice entered when creating an account.
/// </summary>
struct AccountCreationInfo
{
    public string username;
    public string mail;
    public string password;
    public bool newsletter;
}
