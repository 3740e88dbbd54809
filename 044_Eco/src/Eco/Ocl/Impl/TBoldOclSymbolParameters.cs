using Eco.Ocl.Support;
using Eco.Subscription;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// The parameters the evaluator passes to an operation: the argument nodes (Values[0] is the
	/// receiver), the node that takes the result, the subscribers, the position of the call and
	/// the number of arguments.
	/// </summary>
	public class TBoldOclSymbolParameters : IOclOperationParameters
	{
		/// <summary>
		/// Slots for the arguments; more than any operation takes.
		/// </summary>
		private const int MaxParams = 64;

		private readonly OclNode[] m_Values = new OclNode[MaxParams];

		public OclNode[] Values
		{
			get { return m_Values; }
		}

		public OclNode Result { get; set; }

		public SubscriberPair SubscriberBlock { get; set; }

		/// <summary>
		/// Position of the call in the expression.
		/// </summary>
		public int Pos { get; set; }

		/// <summary>
		/// Number of the Values that hold arguments.
		/// </summary>
		public int ParamCount { get; set; }
	}
}
