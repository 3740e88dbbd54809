/*
 * Tidies the names in a reverse-engineered package tree. It splits names on underscores and spaces
 * and recases all-upper parts, strips configured class name prefixes, optionally makes class names
 * singular, and drops a trailing ID from association ends. Before a class, attribute or
 * association end is renamed, its old name is stored in its TableName or ColumnName tag if that
 * tag is absent, so the database mapping keeps the original name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Eco.ModelLayer;
using static Eco.UmlRt.UmlTaggedValues;
using static Eco.UmlRt.EcoTaggedValues;

namespace Eco.Modlr.DbReverse
{
	public class NameBeautifier
	{
		public bool MakeClassNamesSingular { get; set; }

		/// <summary>
		/// Endings are checked in order and only the first plural ending found is replaced, so the
		/// catch-all s comes last. For example, Categories gives Category, Boxes gives Box, and
		/// Address matches ess and stays Address.
		/// </summary>
		List<StringPair> pluralEndings = new List<StringPair>();
		class StringPair
		{
			public StringPair(string singular, string plural)
			{
				this.Singular = singular;
				this.Plural = plural;
			}
			public string Singular { get; private set; }
			public string Plural { get; private set; }
		}

		public NameBeautifier()
		{
			pluralEndings.Add(new StringPair("o", "oes"));
			pluralEndings.Add(new StringPair("f", "ves"));
			pluralEndings.Add(new StringPair("y", "ies"));
			pluralEndings.Add(new StringPair("se", "ses"));
			pluralEndings.Add(new StringPair("dge", "dges"));
			pluralEndings.Add(new StringPair("tch", "tches"));
			pluralEndings.Add(new StringPair("ze", "zes"));
			pluralEndings.Add(new StringPair("x", "xes"));
			pluralEndings.Add(new StringPair("ess", "ess"));
			pluralEndings.Add(new StringPair("", "s"));
		}
		void MakeCamelCase(ModelElement el)
		{
			MakeCamelCase(el, null);
		}

		/// <summary>
		/// For example, ORDER_LINE gives OrderLine, while order_line gives orderline, because only
		/// all-upper parts are recased.
		/// </summary>
		void MakeCamelCase(ModelElement el, string tv)
		{
			string s = el.Name;
			if (s == "")
				return;
			string[] parts = s.Split(new char[] { '_', ' '});
			StringBuilder sb = new StringBuilder();
			foreach (string p in parts)
			{
				if (!string.IsNullOrEmpty(p) && p == p.ToUpper())
				{
					sb.Append(p.Substring(0, 1).ToUpper());
					sb.Append(p.Substring(1).ToLower());
				}
				else
					sb.Append(p);
			}
			string newName = sb.ToString();

			SetName(el, tv, newName);
		}

		/// <summary>
		/// Keeps the first original name, because a tag that is already present is not overwritten
		/// by later renames.
		/// </summary>
		void SetName(ModelElement el, string tv, string newName) 
		{
			if (el.Name != newName)
			{
				if (tv != null && !el.HasTV(tv))
					el.SetTaggedValue(tv, el.Name);
				el.Name = newName;
			}
		}

		public void FixUpPackage(Package package, string[] prefixes)
		{
			package.PluralSuffix = "s";
			MakeCamelCase(package);
			foreach (ModelElement child in package.OwnedElement)
			{
				if (child is Package)
					FixUpPackage(child as Package, prefixes);
				else if (child is Class)
					FixupClass(child as Class, prefixes);

			}
		}

		void FixupClass(Class cls, string[] prefixes)
		{
			foreach (string pr in prefixes)
			{
				string p = pr.Trim();
				// Every matching prefix is removed in turn, so several prefixes can be stripped
				// from one name.
				if (cls.Name.StartsWith(p))
					SetName(cls, TableName.Tag, cls.Name.Remove(0, p.Length));
			}
			MakeCamelCase(cls, TableName.Tag);

			if (MakeClassNamesSingular)
			{ 
				foreach (StringPair sp in pluralEndings)
					if (cls.Name.EndsWith(sp.Plural))
					{
						SetName(cls, TableName.Tag, cls.Name.Substring(0, cls.Name.Length - sp.Plural.Length) + sp.Singular);
						break;
					}
			}
			foreach (Feature feat in cls.Feature)
				if (feat is Eco.ModelLayer.Attribute)
					MakeCamelCase(feat, ColumnName.Tag);

			foreach (AssociationEnd ae in cls.AssociationEnd)
			{
				MakeCamelCase(ae, ColumnName.Tag);
				RemoveTrailingId(ae, ColumnName.Tag);
			}

		}

		/// <summary>
		/// The comparison ignores case, e.g. an end named CustomerId whose participant is Customer
		/// becomes Customer.
		/// </summary>
		private void RemoveTrailingId(AssociationEnd ae, string tv)
		{
			// Remove trailing ID to get cleaner navigations
			if (String.Compare(ae.Name, ae.Participant.Name + "ID", true) == 0)
				SetName(ae, tv, ae.Name.Substring(0, ae.Name.Length - 2));
		}
	}
}
