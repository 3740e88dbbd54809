/*
 * Reports initialization errors with a browsable flag, with or without extra arguments.
 */
using Eco.UmlRt;

namespace Eco.UmlRt.Impl {
    public interface IErrorLogger {
        void InitializationError(bool browsable, string message, params object[] args);
        void InitializationError(bool browsable, string message);		
    }
}
