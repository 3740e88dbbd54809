using System;
using System.Threading;
using Eco.Ocl.Support;
using Eco.Subscription;
using Units;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// The evaluator of a step debugger: after each node is evaluated, and at each pass of an
	/// iteration, it tells the debugger (the stop callback) and waits until NextStep lets it go on.
	/// BreakOnNext makes the next stop end the evaluation (OperationCanceledException).
	/// </summary>
	public class TBoldOclDebugEvaluatorVisitor : TBoldOclEvaluatorVisitor
	{
		private readonly Action m_OnStop;
		private readonly AutoResetEvent m_Continue = new AutoResetEvent(false);
		private volatile bool m_Break;

		public TBoldOclDebugEvaluatorVisitor(SubscriberPair subscribers, OclSupport help, bool sideeffectsAllowed, Action onStop)
			: base(subscribers, help, sideeffectsAllowed)
		{
			m_OnStop = onStop;
		}

		/// <summary>The node the evaluation waits at.</summary>
		public OclNode StoppedOnNode { get; private set; }

		/// <summary>How many iterations are running around the current node.</summary>
		public int ActiveLoopVarCount { get; private set; }

		public void NextStep()
		{
			m_Continue.Set();
		}

		public void BreakOnNext()
		{
			m_Break = true;
		}

		private void Stop(OclNode node)
		{
			if (m_Break)
				throw new OperationCanceledException();
			StoppedOnNode = node;
			if (m_OnStop != null)
				m_OnStop();
			m_Continue.WaitOne();
			if (m_Break)
				throw new OperationCanceledException();
		}

		protected override void LoopPass(TBoldOclIteration N)
		{
			Stop(N);
		}

		public override void VisitTBoldOclIteration(TBoldOclIteration N)
		{
			ActiveLoopVarCount++;
			try
			{
				base.VisitTBoldOclIteration(N);
			}
			finally
			{
				ActiveLoopVarCount--;
			}
			Stop(N);
		}

		public override void VisitTBoldOclListCoercion(OclListCoercion N) { base.VisitTBoldOclListCoercion(N); Stop(N); }
		public override void VisitTBoldOclOperation(OclOperation N) { base.VisitTBoldOclOperation(N); Stop(N); }
		public override void VisitTBoldOclMember(TBoldOclMember N) { base.VisitTBoldOclMember(N); Stop(N); }
		public override void VisitTBoldOclVariableReference(TBoldOclVariableReference N) { base.VisitTBoldOclVariableReference(N); Stop(N); }
		public override void VisitTBoldOclNamedEnumLiteral(TBoldOclNamedEnumLiteral N) { base.VisitTBoldOclNamedEnumLiteral(N); Stop(N); }
		public override void VisitTBoldOclTypedEnumLiteral(TBoldOclTypedEnumLiteral N) { base.VisitTBoldOclTypedEnumLiteral(N); Stop(N); }
		public override void VisitTBoldOclCollectionLiteral(TBoldOClCollectionLiteral N) { base.VisitTBoldOclCollectionLiteral(N); Stop(N); }
		public override void VisitTBoldOclNumericLiteral(TBoldOclNumericLiteral N) { base.VisitTBoldOclNumericLiteral(N); Stop(N); }
		public override void VisitTBoldOclIntLiteral(TBoldOclIntLiteral N) { base.VisitTBoldOclIntLiteral(N); Stop(N); }
		public override void VisitTBoldOclStrLiteral(TBoldOclStrLiteral N) { base.VisitTBoldOclStrLiteral(N); Stop(N); }
		public override void VisitTBoldOclDateLiteral(TBoldOclDateLiteral N) { base.VisitTBoldOclDateLiteral(N); Stop(N); }
		public override void VisitTBoldOclTimeLiteral(TBoldOclTimeLiteral N) { base.VisitTBoldOclTimeLiteral(N); Stop(N); }
	}
}
