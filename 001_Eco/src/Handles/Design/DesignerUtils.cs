using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Resources;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Data.Common;
using System.Reflection;
using Eco.UmlCodeAttributes;
using Eco.Ide;
using Eco.Handles;
using Eco.Windows.Forms;
using System.Diagnostics.CodeAnalysis;

// DesignUtils contains utility functions that we use throughout the desinger code.
// This class is internal and meant for use within the .Design assembly.

namespace Eco.Handles.Design 
{
	internal sealed class DesignUtils 
	{
		private DesignUtils() 
		{
		}

		/// <summary>
		/// Setting through the TypeDescriptor, not directly, lets the designer see and record the
		/// change; an unknown property name throws.
		/// </summary>
		public static void SetPropertyValue(object instance, string propertyName, object value) 
		{
			TypeDescriptor.GetProperties(instance)[propertyName].SetValue(instance, value);
		}
	}

	/// <summary>
	/// Property names passed to SetPropertyValue; each must match a real property name on the
	/// handle or the lookup finds nothing.
	/// </summary>
	internal sealed class StringLiterals 
	{
		internal const string RootHandleProp = "RootHandle";
		internal const string VariablesProp = "Variables";
		internal const string BindingContextProp = "BindingContext";

		private StringLiterals() 
		{ 
		}
	}
}
