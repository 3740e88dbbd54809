/*
 * Bundles a context view, a context id and an action runtime as settable properties.
 */
using System;
using Eco.Actions.Runtime;

namespace Eco.MVC
{
	public class ModalityCookie
	{
		public string ContextView { get; set; }
		public string ContextId { get; set; }
		public AbstractActionRuntime Action { get; set; }
	}
}
