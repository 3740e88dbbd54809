/*
 * Holds two process-wide static Boolean switches, both false until some code sets them.
 */
namespace Eco.Support
{
	public static class MemoryTracking
	{
		public static bool TrackDisposeLifecycle;
		public static bool CollectInstantiationStackTrace;
	}
}
