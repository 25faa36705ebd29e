using System;

namespace Draravo.LiMA_NG.Business
{
    /// <summary>
    /// Thrown by ConfigurationManager when a configuration cannot be read or a user record cannot
    /// be updated; ConfigurationController wraps it for the app.
    /// </summary>
    public class ConfigurationManagerException : Exception
    {
        public ConfigurationManagerException(string message) : base(message)
        {
        }

        public ConfigurationManagerException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
