/*
 * Serializable record of one achievement's saved ID, count and completion flag.
 */
using System;

namespace net.fendenor.mobile.evliya
{
	[Serializable]
	public class AchievementProgressData
	{
		public int ID;
		public int currentCount;
		public bool isCompleted;
	}
}
