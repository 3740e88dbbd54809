using System;
using System.Windows.Forms;
using System.ComponentModel.Design;

using Eco.UmlRt;
using Eco.Services;
using Eco.ObjectRepresentation;

using Eco.Windows.Forms;

namespace Eco.Handles
{
	/// <summary>
	/// Immutable pair of the dialog outcome and the expression text as it was when the dialog
	/// closed.
	/// </summary>
	public class OclEditorResult
	{
		private DialogResult m_DialogResult;
		private string m_Expression;

		public OclEditorResult(DialogResult dialogResult, string expression)
		{
			m_DialogResult = dialogResult;
			m_Expression = expression;
		}

		public DialogResult DialogResult
		{ get { return m_DialogResult; } }

		public string Expression
		{ get { return m_Expression; } }

	}
}


namespace Eco.Handles
{
	/// <summary>
	/// Carries every editor argument to a host handler; a handler sets result to replace the
	/// built-in dialog.
	/// </summary>
	public class BringUpOclEditorEventArgs: System.EventArgs
	{
		public string header;
        public Services.ITypeService typeService;
        public IEcoTypeSystem typeSystem;
        public IClassifier context;
        public string oldExpression;
        public IExternalVariableList variables;
        public bool binariesOutOfDate;
        public IClassifier expectedType;
        public System.ComponentModel.Design.IHelpService helpService;
        public System.Action<object, System.EventArgs> onModelAccess;
        public System.Action<object, System.EventArgs> onExpressionAnalyze;
        		
		public Services.IVariableFactoryService varfactservice;
		public object UntypedModlrCookieForExpressionMemoryAndAppply;

		/// <summary>
		/// Left null, the built-in editor is shown after the event returns.
		/// </summary>
		public OclEditorResult result;
		
		public System.Action<string> onOkAction;
	}
	
	public class OclEditorSupport
	{
	
		/// <summary>
		/// Shows the Ocl Editor and awaits user interaction. Returns the result of the 
		/// user interaction and possibly the edited expression
		/// </summary>
		/// <param name="header"></param>
		/// <param name="typeService"></param>
		/// <param name="typeSystem"></param>
		/// <param name="context"></param>
		/// <param name="expression"></param>
		/// <param name="variables"></param>
		/// <returns></returns>
		static public OclEditorResult ShowEditor(
			string header,
            Eco.Services.ITypeService typeService,
            Eco.UmlRt.IEcoTypeSystem typeSystem,
			Eco.UmlRt.IClassifier context,
			string expression,
			Eco.ObjectRepresentation.IExternalVariableList variables
			)
		{
			// No expected type, help service, callbacks or variable factory; binaries are treated
			// as up to date.
			return ShowEditor(header, typeService, typeSystem, context, expression, variables, false, null, null, null, null, null, null);
		}

		/// <summary>
		/// Shows the Ocl Editor and awaits user interaction. Returns the result of the 
		/// user interaction and possibly the edited expression
		/// </summary>
		/// <param name="header"></param>
		/// <param name="typeService"></param>
		/// <param name="typeSystem"></param>
		/// <param name="context"></param>
		/// <param name="expression"></param>
		/// <param name="variables"></param>
		/// <param name="varfactservice"></param>
		/// <returns></returns>
		static public OclEditorResult ShowEditor(
			string header,
			Eco.Services.ITypeService typeService,
			Eco.UmlRt.IEcoTypeSystem typeSystem,
			Eco.UmlRt.IClassifier context,
			string expression,
			Eco.ObjectRepresentation.IExternalVariableList variables,
			Eco.Services.IVariableFactoryService varfactservice
			)
		{
			return ShowEditor(header, typeService, typeSystem, context, expression, variables, false, null, null, null, null, varfactservice, null);
		}

		static public event EventHandler<BringUpOclEditorEventArgs> BringUpOclEditorEvent;

		/// <summary>
		/// Shows the Ocl Editor and awaits user interaction. Returns the result of the 
		/// user interaction and possibly the edited expression
		/// </summary>
		/// <param name="header">Edit window title</param>
		/// <param name="typeService">typeservice for expression</param>
		/// <param name="typeSystem">typesystem</param>
		/// <param name="context">navigation context</param>
		/// <param name="oldExpression">Old expression</param>
		/// <param name="variables">External variables</param>
		/// <param name="binariesOutOfDate">If binaries used on OclService are out of date -> true else false</param>
		/// <param name="expectedType">Expected output type of Ocl expression (can be null)</param>
		/// <param name="helpService">Help service</param>
		/// <param name="onModelAccess"></param>
		/// <param name="onExpressionAnalyze"></param>
		/// <param name="varfactservice"></param>
		/// <returns>Edited expression</returns>
		static public OclEditorResult ShowEditor(
            string header,
            Eco.Services.ITypeService typeService,
            Eco.UmlRt.IEcoTypeSystem typeSystem,
            Eco.UmlRt.IClassifier context,
            string oldExpression,
            Eco.ObjectRepresentation.IExternalVariableList variables,
            bool binariesOutOfDate,
            Eco.UmlRt.IClassifier expectedType,
            System.ComponentModel.Design.IHelpService helpService,
            System.Action<object, System.EventArgs> onModelAccess,
            System.Action<object, System.EventArgs> onExpressionAnalyze,
			Eco.Services.IVariableFactoryService varfactservice,
			object untypedModlrCookieForExpressionMemoryAndAppply
			)
		{
			
			if(BringUpOclEditorEvent != null)
			{
				var da = new BringUpOclEditorEventArgs();
				da.header = header;
				da.typeService = typeService;
				da.typeSystem = typeSystem;
				da.context = context;
				da.oldExpression = oldExpression;
				da.variables = variables;
				da.binariesOutOfDate = binariesOutOfDate;
				da.expectedType = expectedType;
				da.helpService = helpService;
				da.onModelAccess = onModelAccess;
				da.onExpressionAnalyze = onExpressionAnalyze;
				da.varfactservice = varfactservice;
				da.UntypedModlrCookieForExpressionMemoryAndAppply = untypedModlrCookieForExpressionMemoryAndAppply;
				
				// Raised with a null sender since the event is static; handlers run in
				// subscription order and share one args object.
				BringUpOclEditorEvent(null, da);
				// A handler that leaves result null falls through to the built-in editor, so a
				// host can decline per call.
				if(da.result != null)
					return da.result;
			}
			
			// The built-in editor never receives varfactservice or the cookie; those reach only
			// event handlers.
			OclEditor editor = new OclEditor(
				header,
				binariesOutOfDate,
				oldExpression,
				typeService,
				typeSystem,
				variables,
				context,
				expectedType,
				helpService
				);

			// Buttons whose callback is null are hidden so the user cannot press an action with no
			// handler.
			if (onModelAccess != null)
				editor.OnModelAccess += (sender, args) => onModelAccess(sender, args);
			else
				editor.HideModelAccessButton();

			if (onExpressionAnalyze != null)
				editor.OnExpressionAnalyze += (sender, args) => onExpressionAnalyze(sender, args);
			else
				editor.HideExpressionAnalyzeButton();

			DialogResult res = editor.ShowDialog();
			// OclExpr is read before Dispose so the result does not depend on a disposed form.
			OclEditorResult result = new OclEditorResult(res, editor.OclExpr);

			editor.Dispose();
			editor = null;

			return result;
		}

		/// <summary>
		/// Shows the Ocl Editor
		/// </summary>
		/// <param name="header"></param>
		/// <param name="serviceProvider">Services of hosting environment</param>
		/// <param name="e">Object holding the data for the editor</param>
		/// <param name="binariesOutOfDate">if binaries on OclService are out of date</param>
		/// <returns></returns>
		static public bool ShowEditor(
			string header,
			System.IServiceProvider serviceProvider,
			IHasEditableExpression e,
			bool binariesOutOfDate)
		{
			System.ComponentModel.Design.IHelpService helpService = null;
			// A null provider or a missing help service leaves helpService null.
			if (serviceProvider != null)
				helpService = serviceProvider.GetService(typeof(System.ComponentModel.Design.IHelpService)) as System.ComponentModel.Design.IHelpService;

            return ShowEditor(header, helpService, e, binariesOutOfDate);
		}

		/// <summary>
		/// Shows the Ocl Editor
		/// </summary>
		/// <param name="header"></param>
		/// <param name="helpService">Help service used by other forms</param>
		/// <param name="e">Object holding the data for the editor</param>
		/// <param name="binariesOutOfDate">if binaries on OclService are out of date</param>
		/// <returns></returns>
		static public bool ShowEditor(
			string header,
			System.ComponentModel.Design.IHelpService helpService,
			IHasEditableExpression e,
			bool binariesOutOfDate)
		{
			if (e == null)
				throw new System.ArgumentNullException("e");

            Eco.Services.ITypeService typeService = null;
			// Any other expression kind leaves typeService null and the editor is opened with it.
			switch (e.ExpressionKind)
			{
				case ExpressionKind.Ocl:
				case ExpressionKind.DiagramOcl:
					typeService = e.StaticContext.OclTypeService;
					break;
                case ExpressionKind.OclPs:
                case ExpressionKind.PlatformSpecificOcl:
                    typeService = e.StaticContext.OclPsTypeService;
					break;
				case ExpressionKind.ActionLanguage:
					typeService = e.StaticContext.ActionLanguageTypeService;
					break;
			}
            OclEditorResult result = ShowEditor(header, typeService, e.StaticContext.TypeSystem, e.StaticContext.StaticUmlType, e.Expression, e.StaticContext.VariableList,
                                                binariesOutOfDate, e.ExpectedType, helpService, null, null, null, null);

			// The edited expression is written back only on OK; Cancel or any other result leaves
			// e unchanged.
			if (result.DialogResult == DialogResult.OK)
				e.Expression = result.Expression;

			return result.DialogResult == DialogResult.OK;
		}

		static public bool ShowEditor(string header, IHasEditableExpression e)
		{
			// The cast selects the IHelpService overload, since a bare null would make the call
			// ambiguous.
			return ShowEditor(header, (System.ComponentModel.Design.IHelpService)null, e, false);
		}
	}
}
