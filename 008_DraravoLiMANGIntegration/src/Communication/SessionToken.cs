/*
 * Holds a token string together with an expiry that is parsed once at construction, and reports
 * whether local time has reached that expiry.
 */
using System;

namespace Draravo.LiMA_NG.Integration.Communication
{
    public class SessionToken
    {
        private DateTime expirationTime;

        public SessionToken(string token, string expTime)
        {
            Token = token;
            // DateTime.Parse uses the current culture and throws if expTime can't be read, so a
            // bad value fails construction.
            expirationTime = DateTime.Parse(expTime);
        }

        public string Token { get; private set;}

        public bool IsExpired
        {
            get
            {
                return DateTime.Now >= expirationTime;
            }
        }
    }
}
