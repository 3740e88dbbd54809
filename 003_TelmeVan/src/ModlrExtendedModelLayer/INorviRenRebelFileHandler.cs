using Eco;
using TelmeVan;
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ModlrExtendedModelLayer
{
   	public interface INorviRenRebelFileHandler
	{
		/// <summary>
		/// Each member takes the model space explicitly, unlike the matching members on
		/// INorviRenRebel.
		/// </summary>
		String GetVMHtmlForDesign(EcoModelLayerSpace_WithDiagrams es, Span sp);
		void LoadModlrBytes(EcoModelLayerSpace_WithDiagrams es, byte[] bytes, Boolean replaceexisting);
		byte[] SaveModlrBytes(EcoModelLayerSpace_WithDiagrams es);
		Boolean SpanColumnDoesNotHaveDisplayPosition(EcoModelLayerSpace_WithDiagrams es, Column c);
	}
}
