using System;
using System.Collections.Generic;

namespace Eco.Ocl.Impl
{
	/// <summary>
	/// The variables an expression can name while it is type checked: bindings added for the
	/// whole expression (self, external variables) and a stack of the bindings of the enclosing
	/// iterations and lets, innermost last. Names are compared without regard to case; a name
	/// not found here is looked up in the outer environment.
	/// </summary>
	public class OclEnvironment
	{
		private readonly OclEnvironment m_Outer;
		private readonly List<OclVariableBinding> m_Bindings = new List<OclVariableBinding>();
		private readonly List<OclVariableBinding> m_Stack = new List<OclVariableBinding>();
		private int m_GenSymCounter;

		public OclEnvironment(OclEnvironment outer)
		{
			m_Outer = outer;
		}

		/// <summary>
		/// Adds a binding that is visible in the whole expression; it replaces a binding of the
		/// same name.
		/// </summary>
		public void AddBinding(OclVariableBinding binding)
		{
			if (binding == null)
				throw new ArgumentNullException("binding");
			for (int i = 0; i < m_Bindings.Count; i++)
			{
				if (SameName(m_Bindings[i].VariableName, binding.VariableName))
				{
					m_Bindings[i] = binding;
					return;
				}
			}
			m_Bindings.Add(binding);
		}

		/// <summary>
		/// Makes the binding visible until the matching popBinding.
		/// </summary>
		public void PushBinding(OclVariableBinding binding)
		{
			if (binding == null)
				throw new ArgumentNullException("binding");
			m_Stack.Add(binding);
		}

		public OclVariableBinding popBinding()
		{
			if (m_Stack.Count == 0)
				throw new InvalidOperationException("No variable binding to pop");
			OclVariableBinding result = m_Stack[m_Stack.Count - 1];
			m_Stack.RemoveAt(m_Stack.Count - 1);
			return result;
		}

		/// <summary>
		/// The innermost binding of the name, or null.
		/// </summary>
		public OclVariableBinding Lookup(string name)
		{
			if (name == null)
				return null;
			for (int i = m_Stack.Count - 1; i >= 0; i--)
			{
				if (SameName(m_Stack[i].VariableName, name))
					return m_Stack[i];
			}
			foreach (OclVariableBinding binding in m_Bindings)
			{
				if (SameName(binding.VariableName, name))
					return binding;
			}
			return m_Outer != null ? m_Outer.Lookup(name) : null;
		}

		/// <summary>
		/// The variable a name written alone refers to the members of: the innermost loop
		/// variable, else self; null when there is neither.
		/// </summary>
		public OclVariableBinding CurrentImplicitVariable()
		{
			for (int i = m_Stack.Count - 1; i >= 0; i--)
			{
				if (m_Stack[i].IsLoopVar)
					return m_Stack[i];
			}
			OclVariableBinding self = null;
			foreach (OclVariableBinding binding in m_Bindings)
			{
				if (SameName(binding.VariableName, "self"))
					self = binding;
			}
			if (self != null)
				return self;
			return m_Outer != null ? m_Outer.CurrentImplicitVariable() : null;
		}

		/// <summary>
		/// A variable name that no binding of this environment has, for loop variables the user
		/// did not name.
		/// </summary>
		public string MakeGenSymName()
		{
			string result;
			do
			{
				m_GenSymCounter++;
				result = "_gensym" + m_GenSymCounter.ToString(System.Globalization.CultureInfo.InvariantCulture);
			}
			while (Lookup(result) != null);
			return result;
		}

		private static bool SameName(string a, string b)
		{
			return string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
		}
	}
}
