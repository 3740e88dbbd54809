using System;
using Eco.UmlRt;

namespace Eco.Framework
{
	/// <summary>
	/// An EcoSpacePart that works against the type system of its EcoSpace.
	/// </summary>
	public abstract class EcoSpacePartWithTypeSystem : EcoSpacePart
	{
		private IEcoTypeSystem m_TypeSystem;

		protected EcoSpacePartWithTypeSystem(IEcoTypeSystem typeSystem)
		{
			if (typeSystem == null)
				throw new ArgumentNullException("typeSystem");
			m_TypeSystem = typeSystem;
		}

		/// <summary>The type system given to the constructor; null after CleanForFree.</summary>
		public IEcoTypeSystem TypeSystem
		{
			get { return m_TypeSystem; }
		}

		public override void CleanForFree()
		{
			m_TypeSystem = null;
			base.CleanForFree();
		}
	}
}
