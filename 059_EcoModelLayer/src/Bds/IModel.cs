/*
 * Declares two COM-visible interfaces: a per-project model exposing its element space, type data
 * and IDE project, source generation, validation and regeneration state, and a service that looks
 * up that model for a project.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;


using Eco.ModelLayer;
using Eco.Ide;
using Eco.UmlRt;

namespace Eco.ModelLayer.Bds
{  
	/// <summary>
	/// The fixed Guid gives the interface a stable COM identity; changing it breaks COM clients
	/// bound to it.
	/// </summary>
	[Guid("0A6173BA-54A2-4D10-A8A8-18F03C2FE2C4")]
	[ComVisible(true)]
	public interface IModel
	{
		EcoModelLayerSpace Space { get; }
		TypeDictionary Dictionary { get; }
		IEcoTypeSystem TypeSystem { get; }
		IIdeProject IdeProject { get; }

		void GenerateSource( bool forceAll );
		void ShowSource( ModelElement modelElement );

		bool GetContainsEcoCode( IIdeFile ideFile );
		void SetContainsEcoCode( IIdeFile ideFile, bool value);

		bool Validate();

		bool NeedsRegen { get; }
		bool IsRecentlyCompiled { get; }

		bool IsReadOnly( ModelElement modelElement );

		event EventHandler AfterCodeGen;
	}

	[Guid("1116D8FF-9E7F-4886-8F41-9CE1ACE28DEA")]
	[ComVisible(true)]
	public interface IModelService
	{
		IModel GetModelForProject( IIdeProject project );
	}
}
