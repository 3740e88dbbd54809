using System;
using System.Collections.Generic;
using Eco.Logging;

namespace Eco.Support
{
	/// <summary>
	/// This class servves as a collector of tracing info that can be preceded with a tracelog statement to give non-intrusive extra trace info
	/// </summary>
	public class TraceOrigin : IDisposable
	{
		private bool _active;
		private string _originInfo;

        /// <summary>
        /// Each thread keeps its own stack, so nesting is per thread and EnsureStack must run on
        /// every thread before use.
        /// </summary>
        [ThreadStatic]
		private static Stack<string> _stack;


		static void EnsureStack()
		{
			if (_stack == null)
				_stack = new Stack<string>();
		}

		public static string Current()
		{
			if (EcoLogSwitches.OriginTrace)
			{
				EnsureStack();

				lock (_stack)
				{
                    string s = "";
                    // Stack enumeration goes from most recent to oldest, so "b" pushed after "a"
                    // gives "<-b<-a".
                    foreach (string h in _stack)
                        s = s + "<-" + h;
				    return s;
				}
			}
			return "";
		}


		public TraceOrigin(Func<string> aFunctionThatGivesTheOriginString)
		{
			if (EcoLogSwitches.OriginTrace)
			{
				EnsureStack();

				// Set only when tracing was on at construction, so Dispose pops only what was
				// pushed, even if the switch changes in between.
				_active = true;

                _originInfo = aFunctionThatGivesTheOriginString();
                    
				lock (_stack)
				{
					_stack.Push(_originInfo);
				}
			}
		}

		#region IDisposable Members

		/// <summary>
		/// Disposal must follow reverse order of construction on the same thread, or the wrong
		/// entry is popped.
		/// </summary>
		public void Dispose()
		{
			if (_active)
			{
				lock (_stack)
				{
					_stack.Pop();
				}
			}
		}

		#endregion
	}
}
