/*
 * Supplies ready-made LevelWrapper values for BraritoLogger. Default wraps a custom level named
 * DEFAULT with value 100000, while Trace and Verbose wrap log4net's built-in levels.
 */
using log4net.Core;
using log4net.Repository;

namespace Brarito.TimeKeeper
{
	public class LoggingLevel
	{
		public  readonly static LevelWrapper Default = new LevelWrapper( new log4net.Core.Level(100000,"DEFAULT", "DEFAULT"));
		public readonly static LevelWrapper Trace = new LevelWrapper(log4net.Core.Level.Trace);
		public readonly static LevelWrapper Verbose = new LevelWrapper(log4net.Core.Level.Verbose);
		
	}
}
