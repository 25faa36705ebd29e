/*
 * Declares an internal exception type that only passes a message, and optionally a cause, to
 * System.Exception.
 */
namespace Draravo.LiMA_NG
{
	// Configuration controller exception
	class ConfigurationControllerException : System.Exception
	{
		public ConfigurationControllerException(string message) : base(message) { }
		/// <summary>
		/// Keeps the wrapped exception as InnerException, so the original failure stays visible to
		/// handlers.
		/// </summary>
		public ConfigurationControllerException(string message, System.Exception innerException) : base(message, innerException) { }
	}
}
