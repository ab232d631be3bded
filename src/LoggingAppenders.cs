namespace Brarito.TimeKeeper
{
	public class LoggingAppenders
	{
		/// <summary>
		/// Matches the logger name that BraritoLogger passes to GetLogger.
		/// </summary>
		public const string DEFAULT_LOG_APPENDER = "DefaultLogger";
	}
}
