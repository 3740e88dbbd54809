using System.Collections.Generic;

namespace Eco.Framework
{
	/// <summary>
	/// The parts of an EcoSpace that are activated and deactivated together. Parts activate in the
	/// order they were added and deactivate in reverse order, after all have been told that
	/// deactivation is coming; a part added twice is held once.
	/// </summary>
	public class EcoSpacePartList
	{
		private readonly List<EcoSpacePart> m_Parts = new List<EcoSpacePart>();

		public void Add(EcoSpacePart part)
		{
			if (part != null && !m_Parts.Contains(part))
				m_Parts.Add(part);
		}

		public void Activate()
		{
			foreach (EcoSpacePart part in m_Parts)
				part.Activate();
		}

		public void Deactivate()
		{
			for (int i = m_Parts.Count - 1; i >= 0; i--)
				m_Parts[i].PreDeactivate();
			for (int i = m_Parts.Count - 1; i >= 0; i--)
				m_Parts[i].Deactivate();
		}

		/// <summary>
		/// Frees every part and empties the list.
		/// </summary>
		public void RemoveAllAndCleanForFree()
		{
			EcoSpacePart[] parts = m_Parts.ToArray();
			m_Parts.Clear();
			foreach (EcoSpacePart part in parts)
				part.CleanForFree();
		}
	}
}
