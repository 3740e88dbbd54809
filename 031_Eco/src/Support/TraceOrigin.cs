using System.Collections.Generic;
using Eco.Logging;
using System;

namespace Eco.Support
{

    /// <summary>
    /// TraceOrigin is used to track down code that uses a function in Eco.
    /// The idea is that this flumm allows you to write questions about who called a function.
    /// Create an object of this class in a using statement in a function in Eco, then any
    /// Trace message during its life will have the text of who called you attached to the message,
    /// so that even if the function is called from many places, you can see who called what.
    /// The function Current() in TraceOrigin lets you get the info in any function that does not
    /// create a TraceOrigin. Just include the original string in trace messages and use that to
    /// write lookups in your filtering trace listener.
    /// The function is unreasonably inefficient, so only use this temporarily when analysing application behaviour.
    /// </summary>
    public class TraceOrigin : IDisposable
    {
        /// <summary>
        /// Each thread has its own stack, so the text reflects only nesting on the current thread.
        /// </summary>
        [ThreadStatic]
        static Stack<string> _stack; // Make it thread static to avoid locking overhead under normal operations.
        bool _active;
        string _originInfo;

        private static void EnsureStack()
        {
            if (_stack == null)
                _stack = new Stack<string>();
        }

        /// <summary>
        /// Example: with "A" pushed and then "B", the result is "&lt;-B&lt;-A", newest first. It
        /// returns an empty string when OriginTrace is off.
        /// </summary>
        public static string Current()
        {
            if (EcoLogSwitches.OriginTrace)
            {
                EnsureStack();
                lock (_stack)
                {
                    string res = "";
                    foreach (string s in _stack)
                    {
                        res = res + "<-" + s;
                    }
                    return res;
                }
            }
            else
                return "";
        }

        /// <summary>
        /// Creates an instance that either does nothing or adds information to the stack in a thread safe way.
        /// </summary>
        /// <param name="aFunctionThatGivesTheOriginString">A function that can be called when a new intance is created,
        /// and which will return a string describing the context for the object. Typically it
        /// will use a stackframe to query for the previous function.</param>
        public TraceOrigin(Func<string> aFunctionThatGivesTheOriginString)
        {
            // The switch is read once here, and _active records it so that Dispose pops only if
            // this instance pushed, even if the switch changes later.
            if (EcoLogSwitches.OriginTrace)
            {
                EnsureStack();
                _active = true;
                _originInfo = aFunctionThatGivesTheOriginString.Invoke();
                lock (_stack)
                {
                    _stack.Push(_originInfo);
                }
            }
        } 

        public void Dispose()
        {
            if (_active)
            {
                // Must be disposed in reverse order of creation, on the same thread, or the wrong
                // entry is popped.
                lock (_stack)
                {
                    _stack.Pop();
                }
            }
        }
    }
}
