/*
 * Kinds of change, visible to COM. With no explicit values they run from 0 to 4, and All comes
 * last.
 */
using System;
using System.Runtime.InteropServices;

namespace Eco.Services
{
    [ComVisible(true)]
    [Guid("769CF26F-D3FD-414A-9CE8-C44B4781DF8C")]
    public enum ChangeKind 
	{
        MemberChanged,
        ObjectCreated,
        ObjectDeleted,
        LinkConflict,
        All
	}
}
