/*
 * Maps a component holder and a proposed component Type to the Type to use.
 */
using System;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IComponentTypeSwitchBroker
    {
        Type SwitchThis(IMDCompHolder compholder, Type theType);
    }
}
