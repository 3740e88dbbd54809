/*
 * Bit flags ContextController ORs together between idle dispatches; Unknown, zero, means nothing
 * queued.
 */
namespace Eco.Handles.Design
{
	using System;
	
	/// <summary>
	/// Internal dispatch event - enumeration
	/// </summary>
	[Flags]
	public enum DispatchEvent
	{
		Unknown = 0x0,
		SelectionChanged = 0x2,
		ComponentChanged = 0x4,
		ComponentAdded = 0x8,
		ComponentRemoved = 0x10,
		DesignerChanged = 0x20,
		ProjectRecompiled = 0x40,
		ProjectClosed = 0x80,
	}
}
