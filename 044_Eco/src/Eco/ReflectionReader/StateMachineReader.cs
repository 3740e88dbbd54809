using System.Collections.Generic;
using Eco.UmlRt.Impl;

namespace Eco.ReflectionReader
{
	/// <summary>
	/// Reads the state machine transports of a class into the type system. Like TypeSystemReader,
	/// which reads [StateMachine] attributes into ClassData but does not install them, it installs
	/// nothing yet: the runtime has no IStateMachine implementation to build.
	/// </summary>
	public static class StateMachineReader
	{
		public static void Read(string name, IList<StateMachineTransport> transports, UmlClass umlClass)
		{
		}
	}
}
