using System;
using Eco.FrameworkImpl.Ocl;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// Runs action language expressions: OCL with the operations that change the objects
	/// (assignment :=, statement sequences ;, create, delete, list changes...) of
	/// TBoldDefaultActionLanguageSymbolFactory installed on top of the query operations.
	/// </summary>
	public class ActionServiceImpl : OclTypeServiceBase, IActionLanguageService
	{
		private bool m_SideEffectsTurnedOff;

		public ActionServiceImpl(OclSupport support) : base(support)
		{
			TBoldDefaultActionLanguageSymbolFactory.InstallSymbols(this, support.TypeSystem, new OclTypeMethodInstaller(this));
		}

		public void Execute(string expression)
		{
			m_ExecuteDepth++;
			try { DoEvaluate(null, null, null, expression, null, true); }
			finally { m_ExecuteDepth--; }
		}

		public void Execute(string expression, IExternalVariableList variableList)
		{
			m_ExecuteDepth++;
			try { DoEvaluate(null, null, variableList, expression, null, true); }
			finally { m_ExecuteDepth--; }
		}

		public void Execute(IElement root, string expression)
		{
			m_ExecuteDepth++;
			try { DoEvaluate(root, null, null, expression, null, true); }
			finally { m_ExecuteDepth--; }
		}

		public void Execute(IElement root, string expression, IExternalVariableList variableList)
		{
			m_ExecuteDepth++;
			try { DoEvaluate(root, null, variableList, expression, null, true); }
			finally { m_ExecuteDepth--; }
		}

		[System.ThreadStatic]
		private static int m_ExecuteDepth;

		/// <summary>True while an Execute call runs on this thread.</summary>
		public bool IsCurrentlyInActionEvaluation
		{
			get { return m_ExecuteDepth > 0; }
		}

		public IElement Evaluate(string expression)
		{
			return DoEvaluate(null, null, null, expression, null, true);
		}

		public IElement Evaluate(string expression, IExternalVariableList variableList)
		{
			return DoEvaluate(null, null, variableList, expression, null, true);
		}

		public IElement Evaluate(IElement root, string expression)
		{
			return DoEvaluate(root, null, null, expression, null, true);
		}

		public IElement Evaluate(IElement root, string expression, IExternalVariableList variableList)
		{
			return DoEvaluate(root, null, variableList, expression, null, true);
		}

		public IElement Evaluate(IElement root, IClassifier context, string expression, IExternalVariableList vars)
		{
			return DoEvaluate(root, context, vars, expression, null, true);
		}

		/// <summary>
		/// The action expression on root (of rootType, or root's own type) with the variables,
		/// made ready for the step debugger; onStop is called at each stop.
		/// </summary>
		public DebugStep DebugStepEvaluateInit(string expression, IElement root, IClassifier rootType, IExternalVariableList variables, Action onStop)
		{
			return DebugStepInit(expression, root, rootType, variables, onStop, true);
		}

		/// <summary>Runs the prepared expression; returns when it is evaluated (or broken off).</summary>
		public void DebugStepEvaluateRun(DebugStep step)
		{
			DebugStepRun(step);
		}

		/// <summary>
		/// While turned off, operations that change objects raise an error instead.
		/// </summary>
		public void TurnOffAllModelSideEffects(bool turnOff)
		{
			m_SideEffectsTurnedOff = turnOff;
		}

		public bool SideEffectsTurnedOff
		{
			get { return m_SideEffectsTurnedOff; }
		}
	}
}
