using System;
using System.Collections.Generic;
using System.Text;

namespace Eco.ModelLayer.CodeGen
{
	/// <summary>
	/// Decides which classes get their code generated again: a class is generated when regeneration
	/// is forced, or when the checksum of its model differs from the checksum found on its code
	/// (FurtherInitBasedOnCodeAttributes), or when no code of it was found. The checksum is written
	/// into the [Checksum] attribute of the generated class and package.
	/// </summary>
	public class CodeGenGoverningInfo
	{
		private readonly bool forceAll;
		private readonly Dictionary<string, int> codeChecksums = new Dictionary<string, int>();
		private readonly Dictionary<string, int> modelChecksums = new Dictionary<string, int>();

		public CodeGenGoverningInfo(bool forceAll)
		{
			this.forceAll = forceAll;
		}

		public bool ForceAll
		{
			get { return forceAll; }
		}

		/// <summary>Records the checksum that the existing code of a class carries.</summary>
		public void FurtherInitBasedOnCodeAttributes(string id, int checksum)
		{
			if (id != null)
				codeChecksums[id] = checksum;
		}

		public bool ShouldCodeGenThis(string id)
		{
			if (forceAll || id == null)
				return true;
			int codeChecksum, modelChecksum;
			if (!codeChecksums.TryGetValue(id, out codeChecksum) || !modelChecksums.TryGetValue(id, out modelChecksum))
				return true;
			return codeChecksum != modelChecksum;
		}

		/// <summary>
		/// A checksum of what the code of a class is generated from: its names, tagged values and
		/// features (attributes, methods, association ends and their types and multiplicities).
		/// </summary>
		public int GetChecksum(Class c)
		{
			StringBuilder sb = new StringBuilder();
			AddElement(sb, c);
			sb.Append(c.EffectiveSuperClass != null ? c.EffectiveSuperClass.Name : "").Append(c.IsAbstract);
			foreach (Feature f in c.Feature)
			{
				AddElement(sb, f);
				Attribute a = f as Attribute;
				if (a != null)
					sb.Append(a.AttributeTypeNullable).Append(a.Multiplicity);
			}
			foreach (AssociationEnd ae in c.AssociationEnd)
				if (ae.OtherEnd != null)
				{
					AddElement(sb, ae.OtherEnd);
					sb.Append(ae.OtherEnd.Multiplicity).Append(ae.OtherEnd.Aggregation);
				}
			return Remember(c.id, Hash(sb));
		}

		/// <summary>A checksum of a package: its names and tagged values and the names of what it owns.</summary>
		public int GetChecksum(Package p)
		{
			StringBuilder sb = new StringBuilder();
			AddElement(sb, p);
			foreach (ModelElement me in p.OwnedElement)
				sb.Append(me.GetType().Name).Append(':').Append(me.Name).Append(';');
			return Remember(p.id, Hash(sb));
		}

		private int Remember(string id, int checksum)
		{
			if (id != null)
				modelChecksums[id] = checksum;
			return checksum;
		}

		private static void AddElement(StringBuilder sb, ModelElement me)
		{
			sb.Append(me.Name).Append('|').Append(me.Stereotype).Append('|');
			foreach (TaggedValue tv in me.TaggedValue)
				sb.Append(tv.Tag).Append('=').Append(tv.Value).Append(';');
		}

		/// <summary>FNV-1a over the text: the same model gives the same checksum in every run.</summary>
		private static int Hash(StringBuilder sb)
		{
			unchecked
			{
				uint h = 2166136261;
				string s = sb.ToString();
				for (int i = 0; i < s.Length; i++)
					h = (h ^ s[i]) * 16777619;
				return (int)h;
			}
		}
	}
}
