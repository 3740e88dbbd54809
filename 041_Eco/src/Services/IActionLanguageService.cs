/*
 * Executes or evaluates action-language expressions, optionally against a root element, a context
 * classifier or external variables. Execute returns nothing, while Evaluate returns an IElement.
 * Model side effects can be switched off, and SideEffectsTurnedOff reports the current setting. It
 * extends the type services and is visible to COM.
 */
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System;
using System.Runtime.InteropServices;

namespace Eco.Services
{
	[ComVisible(true)]
	[Guid("C414A3EB-2B7B-42DE-B3AD-62F2A7D26662")]
	public interface IActionLanguageService : IActionLanguageTypeService, ITypeService
	{
		void Execute(string expression);
		void Execute(string expression, IExternalVariableList variableList); 
		void Execute(IElement root, string expression);
		void Execute(IElement root, string expression, IExternalVariableList variableList);
 
		IElement Evaluate(string expression);
		IElement Evaluate(string expression, IExternalVariableList variableList);
		IElement Evaluate(IElement root, string expression);
		IElement Evaluate(IElement root, string expression, IExternalVariableList variableList);
		/// <summary>
		/// The only overload that names the context classifier along with the root.
		/// </summary>
		IElement Evaluate(IElement root, IClassifier context, string expression, IExternalVariableList vars);
		
		void TurnOffAllModelSideEffects(bool turnOff);
		bool SideEffectsTurnedOff { get; }
		/// <summary>True while an Execute call runs on the calling thread.</summary>
		bool IsCurrentlyInActionEvaluation { get; }
	}
}
