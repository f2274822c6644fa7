/*
 * Direction in which a FixCountScorll lays out and scrolls its items.
 */

namespace Core.Singleton
{
	public enum FixCountScorllAspect
	{
		horizontal,
		vertical,
	}
}
