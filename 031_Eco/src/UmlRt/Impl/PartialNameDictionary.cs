/*
 * Resolves model elements by dotted full names or by shortened forms of them, all kept in one
 * dictionary. Install stores the full name and, for a dotted name, every shorter form that keeps
 * the last segment and drops at least one earlier segment. A short form that matches one element
 * maps to a partial entry pointing at that element's full entry. A form that matches several
 * elements becomes an ambiguous entry listing them all. The lookup methods differ in how they
 * treat a name known only as a partial form, an ambiguous name and an unknown name.
 */
using System;
using System.Collections.Generic;
using System.Text;

namespace Eco.UmlRt.Impl {
	public class PartialNameDictionary {
		private readonly Dictionary<string, NameEntry> m_NameDictionary = new Dictionary<string, NameEntry>();

		/// <returns>null if fullName is not defined</returns>
		public IModelElement ElementByFullName(string fullName) {
			NameEntry entry;
			// Requires a full-name entry: a name known only as a partial form yields null even
			// when it is unique.
			if (m_NameDictionary.TryGetValue(fullName, out entry) && entry.IsFullName)
				return entry.ModelElement;
			else
				return null;
		}

		/// <returns>empty array if element is not defined</returns>
		public IModelElement[] ElementsByPartialName(string partialName) {
			NameEntry entry;
			// Returns the element list even for an ambiguous name; a full or partial entry yields
			// a one-element array.
			if (m_NameDictionary.TryGetValue(partialName, out entry))
				return entry.ModelElements;
			else
				return new IModelElement[] { };
		}

		/// <returns>null if partial name is not defined</returns>
		public IModelElement ElementByPartialName(string partialName) {
			NameEntry entry;
			// A full-name entry passes this test too, so a full name also works here; an ambiguous
			// name gives null, the same as an unknown one.
			if (m_NameDictionary.TryGetValue(partialName, out entry) && (!entry.IsAmbiguous))
				return entry.ModelElement;
			else
				return null;
		}

		/// <returns>the model element, if found</returns>
		/// <exception cref="InvalidOperationException">When a partial name is not unique or undefined</exception>
		public IModelElement EnsuredElementByPartialName(string partialName) {
			NameEntry entry;
			if (!m_NameDictionary.TryGetValue(partialName, out entry))
				throw new InvalidOperationException(Interfaces.InterfacesStringRes.sNameNotDefined(partialName));
			// The message lists every candidate full name, separated by commas inside brackets.
			if (entry.IsAmbiguous)
				throw new InvalidOperationException(Interfaces.InterfacesStringRes.sNameAmbiguous(partialName, Support.EcoSupport.SeparateStringCollection(entry.FullNames, ", ", "[", "]")));

			return entry.ModelElement;
		}

		public void Install(string fullName, IModelElement modelElement) {
			FullNameEntry entry = new FullNameEntry(fullName, modelElement);
			// The indexer replaces whatever entry held this key, including a partial or ambiguous
			// one from earlier installs; partial entries that point at an earlier full entry under
			// the same name stay in place.
			m_NameDictionary[fullName] = entry; // will throw off any existing entry

			string[] names = fullName.Split(SplitChars);
			// A single-segment name has no shorter forms, so only the full entry is stored.
			if (names.Length > 1)
				InstallPartialNames(names, entry);
		}

		private void InstallPartialNames(string[] names, FullNameEntry fullnameEntry) {
			// Bit i of bitnum keeps segment i, and the last segment is always kept. For "A.B.C":
			// names has 3 parts, max is 4, and bitnum runs 0 to 2, giving "C", "A.C" and "B.C";
			// mask 3 would rebuild "A.B.C" itself and is excluded.
			int maxNamePartNumbers = 1 << (names.Length - 1);
			// NOTE: "1 <<" means a bit number of "1", >= 0, and the (0,0,..,0,0) case is excluded
			// This gives a total of 2^(#names-1)-1 partial strings
			for (int bitnum = 0; bitnum < (maxNamePartNumbers - 1); bitnum++) {
				StringBuilder strb = new StringBuilder();
				int i = 0;
				while (i < names.Length - 1) {
					int tmp = 1 << i;
					if ((bitnum & tmp) != 0) {
						strb.Append(names[i]);
						strb.Append(".");
					}
					i++;
				}
				strb.Append(names[names.Length - 1]);
				string partialName = strb.ToString();
				NameEntry entry;
				// No entry: a new partial entry. Ambiguous: rebuilt with this full entry added.
				// Partial for another element: becomes ambiguous between the two. A full-name
				// entry, or a partial one already pointing at this same full entry, is left as it
				// is.
				if (!m_NameDictionary.TryGetValue(partialName, out entry))
					m_NameDictionary[partialName] = new PartialNameEntry(partialName, fullnameEntry);
				else if (entry.IsAmbiguous)
					m_NameDictionary[partialName] = new AmbiguousNameEntry(entry as AmbiguousNameEntry, fullnameEntry);
				else if (!entry.IsFullName && !((entry as PartialNameEntry).FullNameEntry == fullnameEntry))
					m_NameDictionary[partialName] = new AmbiguousNameEntry(entry as PartialNameEntry, fullnameEntry);
			}
		}

		/// <summary>
		/// Only '.' separates name segments.
		/// </summary>
		static char[] SplitChars = new char[] { '.' };

		#region NameEntrys

		/// <summary>
		/// Common shape of the three entry kinds; IsFullName and IsAmbiguous let callers tell them
		/// apart before asking for a single element.
		/// </summary>
		private abstract class NameEntry {
			public readonly string Name;

			public abstract string FullName { get; }

			public abstract string[] FullNames { get; }

			public abstract IModelElement ModelElement { get; }

			public abstract IModelElement[] ModelElements { get; }

			public abstract bool IsFullName { get; }

			public abstract bool IsAmbiguous { get; }

			public NameEntry(string name) {
				Name = name;
			}
		}

		private class FullNameEntry : NameEntry {
			private readonly IModelElement m_ModelElement;

			public override string FullName { get { return Name; } }

			public override string[] FullNames { get { return new string[] { Name }; } }

			public override IModelElement ModelElement { get { return m_ModelElement; } }

			public override IModelElement[] ModelElements { get { return new IModelElement[] { m_ModelElement }; } }

			public override bool IsFullName { get { return true; } }

			public override bool IsAmbiguous { get { return false; } }

			public FullNameEntry(string name, IModelElement modelElement)
				: base(name) {
				m_ModelElement = modelElement;
			}
		}

		private class PartialNameEntry : NameEntry {
			public readonly FullNameEntry FullNameEntry;

			public PartialNameEntry(string name, FullNameEntry fullNameEntry)
				: base(name) {
				FullNameEntry = fullNameEntry;
			}

			public override string FullName { get { return FullNameEntry.FullName; } }

			public override string[] FullNames { get { return FullNameEntry.FullNames; } }

			public override IModelElement ModelElement { get { return FullNameEntry.ModelElement; } }

			public override IModelElement[] ModelElements { get { return FullNameEntry.ModelElements; } }

			public override bool IsFullName { get { return false; } }

			public override bool IsAmbiguous { get { return false; } }
		}

		private class AmbiguousNameEntry : NameEntry {
			public readonly FullNameEntry[] FullNameEntries;
			readonly private string m_Name;

			public AmbiguousNameEntry(PartialNameEntry partialNameEntry, FullNameEntry fullNameEntry)
				: base(partialNameEntry.Name) {
				// Exactly two candidates: the element the partial entry already named and the new
				// one.
				FullNameEntries = new FullNameEntry[2];
				FullNameEntries[0] = partialNameEntry.FullNameEntry;
				FullNameEntries[1] = fullNameEntry;
				m_Name = partialNameEntry.Name;
			}

			public AmbiguousNameEntry(AmbiguousNameEntry ambiguousNameEntry, FullNameEntry fullNameEntry)
				: base(ambiguousNameEntry.Name) {
				FullNameEntries = new FullNameEntry[ambiguousNameEntry.FullNameEntries.Length + 1];
				// The newest full entry goes first, followed by the earlier ones in their existing
				// order.
				FullNameEntries[0] = fullNameEntry;
				ambiguousNameEntry.FullNameEntries.CopyTo(FullNameEntries, 1);
				m_Name = ambiguousNameEntry.Name;
			}

			void ThrowNotUnique() {
				throw new InvalidOperationException(Interfaces.InterfacesStringRes.sNameNotUnique(m_Name));
			}

			/// <summary>
			/// Asking an ambiguous entry for one full name or one element throws
			/// InvalidOperationException, so the return statements are never reached.
			/// </summary>
			public override string FullName {
				get {
					ThrowNotUnique();
					return string.Empty;
				}
			}

			public override string[] FullNames {
				get {
					string[] result = new string[FullNameEntries.Length];
					for (int i = FullNameEntries.Length; i-- > 0; ) {
						result[i] = FullNameEntries[i].FullName;
					}
					return result;
				}
			}

			public override IModelElement ModelElement {
				get {
					ThrowNotUnique();
					return null;
				}
			}

			public override IModelElement[] ModelElements {
				get {
					IModelElement[] result = new IModelElement[FullNameEntries.Length];
					for (int i = FullNameEntries.Length; i-- > 0; ) {
						result[i] = FullNameEntries[i].ModelElement;
					}
					return result;
				}
			}

			public override bool IsFullName { get { return false; } }

			public override bool IsAmbiguous { get { return true; } }
		}

		#endregion
	}
}
