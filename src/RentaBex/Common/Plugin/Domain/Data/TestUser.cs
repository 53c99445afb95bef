/*
 * Stores a test account's credentials and expected id as an asset from the Create menu, with
 * constructors for building one in code.
 */
namespace RentaBex.Common.Plugin.Domain.Data
{
    [UnityEngine.CreateAssetMenu]
    public class TestUser : UnityEngine.ScriptableObject
    {
        public string Login;
        public string Email;
        public string Password;
        public string OauthToken;

        [UnityEngine.Header("Automatic Unit Test")]
        public int DoWID;
        /// <summary>
        /// Hidden from the inspector, so it acts as runtime state during automated tests. As a
        /// public field it is still serialized.
        /// </summary>
        [UnityEngine.HideInInspector]
        public bool Waiting;

        public TestUser()
        {
        }

        public TestUser(string login, string password)
        {
            Login = login;
            Password = password;
        }

        public TestUser(string login, string password, int velsavikID)
        {
            Login = login;
            Password = password;
            DoWID = velsavikID;
        }

        public TestUser(string login, string password, string email, int velsavikID)
        {
            Login = login;
            Password = password;
            Email = email;
            DoWID = velsavikID;
        }
    }
}
