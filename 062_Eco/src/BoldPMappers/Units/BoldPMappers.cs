/*
 * Writes persistence-mapper trace text under the LogPMapper switch and the Eco.PMapper category,
 * trimmed first; the formatting variant also trims its format string before substituting.
 */
namespace BoldPMappers.Units {
	using System;
	using Eco.Logging;
	using Eco.Support;
	
	public class BoldPMappers {
		public const int TIMESTAMPMEMBERINDEX = -2;
		
		public static void BoldPMLog(string s) {
			EcoSupport.TraceLogConditional(EcoLogSwitches.LogPMapper, s.Trim(), "Eco.PMapper");
		}
		
		public static void BoldPMLogFmtx(string s, params object[] Args) {
			BoldPMLog(string.Format(s.Trim(), Args));
		}
	}
}
