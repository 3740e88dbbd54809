using Eco;
using TelmeVan;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ModlrExtendedModelLayer
{
   	/// <summary>
   	/// Same members as INorviRenRebelFileHandler, but with no model space parameter.
   	/// </summary>
   	public interface INorviRenRebel
	{
		String GetVMHtmlForDesign(Span sp);
		void LoadModlrBytes(Byte[] bytes, Boolean replaceexisting);
		Byte[] SaveModlrBytes();
		Boolean SpanColumnDoesNotHaveDisplayPosition(Column c);
	}
}
