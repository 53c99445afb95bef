/// <summary>
/// Error codes for game server and REST connections, account creation, and email, password and
/// username checks, valued 0 to 12.
/// </summary>
public enum EErrorNordadex
{
    GameServer_ConnectionFailed,
    RestAPI_AppConnectionFailed,
    RestAPI_UserConnectionFailed,
    RestAPI_UserCreationFailed,
    RestAccount_GeneralError,
    Email_Already_Registered,
    Email_Invalid_Format,
    Password_Too_Weak,
    Password_Too_Short,
    Password_And_Confirm_Password_Dont_Match,
    Username_Already_Taken,
    Username_Must_Be_Set,
    Username_Too_Short
}
