using System.Diagnostics;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Reports data an evaluation expected but did not find (for example a list that changed
	/// while it was being sorted); the evaluation goes on with what it has.
	/// </summary>
	public static class NorviRenOclEvaluatorVisitor
	{
		public static void HandleMissingData(string message)
		{
			Trace.TraceWarning("OCL evaluation: missing data: {0}", message);
		}
	}
}
