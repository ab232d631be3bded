/*
 * Holds a log4net Level so BraritoLogger.Write overloads can accept it.
 */
using log4net.Core;

namespace Brarito.TimeKeeper
{
	public class LevelWrapper
	{
		private Level _level;
		
		public LevelWrapper(Level level)
		{
			_level = level;
		}
		public Level Level {get { return _level;}}
	}
}
