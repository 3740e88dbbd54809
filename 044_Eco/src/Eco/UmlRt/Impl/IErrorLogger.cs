/*
 * Logs initialization errors with a browsable flag and a message, with or without format
 * arguments.
 */
using System;
using Eco.Utilities.Resource;
using Eco.UmlRt;
using Eco.UmlRt.Impl;

namespace Eco.UmlRt.Impl
{
    public interface IErrorLogger
    {
        void InitializationError(bool browsable, String message, Object[] args);
        void InitializationError(bool browsable, String message);
    }
}
