/*
 * Serializable token record whose snake_case fields mirror JSON token keys. The two-argument
 * constructor leaves expires_in at 0 and scope null.
 */
using System;

namespace RentaBex.Common.Plugin.Network
{
    [System.Serializable]
    public class AuthenticationTokens
    {
        public string access_token;        
        public string refresh_token;
        public int expires_in;
        public string scope;

        public AuthenticationTokens()
        {}

        public AuthenticationTokens(string accessToken, string refreshToken)
        {
            this.access_token = accessToken;
            this.refresh_token = refreshToken;
        }
    }
}
