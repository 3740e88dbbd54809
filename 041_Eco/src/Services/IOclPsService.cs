/*
 * Evaluates expressions through PS handling. Execute returns an object list, GetValue a single
 * element and GetTuples an element collection, with optional root, external variables and
 * maxAnswers and offset paging. ExpandDerivationsThenExecute expands derivations before it
 * executes. The three ReturnPlatformQuery methods return a string for the object, value or tuple
 * form instead of results. It extends the PS type service and is visible to COM.
 */
using Eco.ObjectRepresentation;
using Eco.UmlRt;
using System;
using System.Runtime.InteropServices;

namespace Eco.Services
{
	/// <summary>
	/// For PS handling
	/// </summary>
	[ComVisible(true)]
	[Guid("86F79502-6257-40B4-868D-F867B16A7DFD")]
	public interface IOclPsService : IOclPsTypeService
    {
		IObjectList Execute(string expression);
		IObjectList Execute(string expression, int maxAnswers, int offset);
		IObjectList Execute(IElement root, string expression);
		IObjectList Execute(IElement root, IExternalVariableList variableList, string expression,int maxAnswers, int offset);
        IObjectList ExpandDerivationsThenExecute(IElement root, IExternalVariableList variableList, string expression, int maxAnswers, int offset);
        IElement GetValue(IElement root, IExternalVariableList variableList, string expression, int maxAnswers, int offset);
        string ReturnPlatformQuery(IElement root, IExternalVariableList variableList, string expression);
        string ReturnPlatformQueryValue(IElement root, IExternalVariableList variableList, string expression);
        IElementCollection GetTuples(IElement root, IExternalVariableList variableList, string expression, int maxAnswers, int offset);
        string ReturnPlatformQueryTuples(IElement root, IExternalVariableList variableList, string expression);
    }
}
