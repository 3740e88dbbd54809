/*
 * Two event argument types. One carries the property whose cached value changed. The other carries
 * a package plus an IsReadOnly flag that subscribers may set; the code raising the event reads the
 * flag back after every handler has run.
 */
#pragma warning disable 1591

namespace Eco.ModelLayer
{
	using System;

	[System.Diagnostics.DebuggerStepThrough]
	public class EcoModelChangeEventArgs : EventArgs
	{
		private readonly Eco.ObjectRepresentation.IProperty property;
		public EcoModelChangeEventArgs(Eco.ObjectRepresentation.IProperty property)
		{
			this.property = property;
		}

		public Eco.ObjectRepresentation.IProperty Property {
			get	{
				return property;
			}
		}

	}
}




namespace Eco.ModelLayer
{
	using System;


	[System.Diagnostics.DebuggerStepThrough]
	public class EcoPackageReadonlyEventArgs : EventArgs
	{
		private readonly Package package;

		/// <summary>
		/// Starts false, so a package counts as writable unless some handler sets the flag.
		/// </summary>
		private bool isReadOnly = false;

		public EcoPackageReadonlyEventArgs(Package package)
		{
			this.package = package;
		}

		public Package Package
		{
			get
			{
				return package;
			}
		}
		public bool IsReadOnly
		{
			get
			{
				return isReadOnly;
			}
			set
			{
				isReadOnly = value;
			}
		}
	}
}
