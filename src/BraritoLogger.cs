/*
 * Sends messages to the log4net logger named by LoggingAppenders.DEFAULT_LOG_APPENDER. Each public
 * Write overload funnels into the private Write, which logs through the underlying ILogger with a
 * level and an optional exception. Overloads that take no level use LoggingLevel.Default.
 */
using System;
using log4net;
using log4net.Layout;
using log4net.Config;
using log4net.Repository;
using log4net.Core;

namespace Brarito.TimeKeeper
{
	/// <summary>
	/// Writes messages to the default log4net logger.
	/// </summary>
	public class BraritoLogger 
	{	
		private log4net.ILog _defaultLogger;
		
		public BraritoLogger()
		{
			_defaultLogger = log4net.LogManager.GetLogger(LoggingAppenders.DEFAULT_LOG_APPENDER);
		}
			
		public enum Log4NetSetting { PaymentService, KioskService, BraritoService }

		public virtual void Write(string message)
		{
			Write(message, LoggingLevel.Default);
		}

		public virtual void Write(string message, LevelWrapper level)
		{
			Write(message, level, null);
		}
	
		public virtual void Write(string message, Exception ex)
		{
			Write(message, LoggingLevel.Default, ex);
		}

		private void Write(string message, LevelWrapper level, Exception ex)
		{
			// Passing typeof(BraritoLogger) as the boundary type lets log4net report this class's
			// caller as the logging location.
			_defaultLogger.Logger.Log(typeof(BraritoLogger), level.Level, message, ex);
		}

		public static void Configure()
		{
			log4net.Config.XmlConfigurator.Configure();
		}
	}
}
