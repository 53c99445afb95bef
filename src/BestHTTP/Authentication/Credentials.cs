/*
 * Holds a user name, a password and an authentication type for HTTP requests. All three are set
 * only in the constructors and cannot be changed afterwards.
 */
namespace BestHTTP.Authentication
{
    public sealed class Credentials
    {
        public AuthenticationTypes Type { get; private set; }
        public string UserName { get; private set; }
        public string Password { get; private set; }

        /// <summary>
        /// The two-argument form records the type as AuthenticationTypes.Unknown.
        /// </summary>
        public Credentials(string userName, string password)
            : this(AuthenticationTypes.Unknown, userName, password)
        {}

        public Credentials(AuthenticationTypes type, string userName, string password)
        {
            this.Type = type;
            this.UserName = userName;
            this.Password = password;
        }
    }
}
