/*
 * Fixed triple of level, time zone and rain flag. GameProgressData keeps a cycle of these and
 * copies the fields out in ProgressToNextLevel.
 */
namespace net.fendenor.mobile.evliya
{
	public class LevelInfo
	{
		public Level level
		{
			get;
			private set;
		}
		
		public TimeZone timeZone
		{
			get;
			private set;
		}
		
		public bool isRaining
		{
			get;
			private set;
		}
		
		public LevelInfo(Level level, TimeZone timeZone, bool isRaining)
		{
			this.level = level;
			this.timeZone = timeZone;
			this.isRaining = isRaining;
		}
	}
}
