/*
 * Lets an OCL operation run its own semantic check against an environment, and its own evaluation
 * with the stack of loop variable bindings.
 */
using System.Collections.Generic;
using Eco.Ocl.Impl;
using Eco.Collections;
using Eco.Ocl.Support;
using Eco.FrameworkImpl.Ocl;


namespace Eco.FrameworkImpl.Ocl
{
    public interface IExtendedEval
    {
        void SemanticCheckExtended(IOclOperationParameters oclParameters, OclEnvironment oclenv);
        void EvaluateExtended(IOclOperationParameters oclParameters, Stack<OclVariableBinding> loopvars);
    }
}
