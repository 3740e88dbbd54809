using System.Collections.Generic;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// The variables of a view kept between requests (in a web session, as JSON): values by
	/// variable name; objects as external ids, lists as comma-joined ids.
	/// </summary>
	public class WECPOFVarsForStoringInSessionState
	{
		public WECPOFVarsForStoringInSessionState()
		{
			Values = new Dictionary<string, object>();
		}

		public Dictionary<string, object> Values { get; set; }
	}
}
