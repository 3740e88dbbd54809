using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;
using Eco.ObjectRepresentation;
using Eco.UmlRt;

namespace Eco.ModelLayer {
	/// <summary>
	/// Writes model objects in the XML form that PackageXmlReader reads: an element per object,
	/// named by its class, with its id and its stored attributes as XML attributes and an element
	/// per association end holding the objects it owns (written in full) or refers to
	/// (written as &lt;Class idref="..." Name="..."/&gt;). Datatypes and enumerations are referred to by name.
	/// Each link is written from one side only, so reading it back adds it once.
	/// </summary>
	public class PackageXmlWriter {
		public PackageXmlWriter() { }

		#region WritePackage
		public void WritePackage(Package package, TextWriter w) {
			CommonWrite(w, delegate(XmlWriter xw) {
				xw.WriteStartDocument();
				WriteElement(package.AsIObject(), xw);
				xw.WriteEndDocument();
			});
		}
		#endregion

		#region CommonWrite
		/// <summary>An indented XML writer over the text writer, flushed after the action.</summary>
		protected void CommonWrite(TextWriter w, Action<XmlWriter> action) {
			XmlTextWriter xw = new XmlTextWriter(w);
			xw.Formatting = Formatting.Indented;
			action(xw);
			xw.Flush();
		}
		#endregion

		#region WriteCollection
		/// <summary>
		/// Writes the objects one after the other (a reader reads them as siblings); the name of the
		/// section goes into a comment before them.
		/// </summary>
		protected void WriteCollection(IObjectList list, string sectionName, XmlWriter xw) {
			xw.WriteComment(sectionName);
			foreach (IObject o in list)
				WriteElement(o, xw);
		}
		#endregion

		/// <summary>Lets a writer add attributes of its own to an element (after the stored ones).</summary>
		protected virtual void OpportunityToAddAttribute(IObject element, XmlWriter xw) {
		}

		#region WriteElement
		protected void WriteElement(IObject element, XmlWriter xw) {
			xw.WriteStartElement(element.UmlClass.Name);
			foreach (IStructuralFeature feature in element.UmlClass.AllStructuralFeatures) {
				IAttribute attribute = feature as IAttribute;
				if (attribute == null || !feature.Persistent || (feature.IsDerived && !feature.IsReverseDerived))
					continue;
				string value = ValueToString(element.Properties[feature].AsObject);
				if (value != null)
					xw.WriteAttributeString(feature.Name, value);
			}
			OpportunityToAddAttribute(element, xw);
			foreach (IStructuralFeature feature in element.UmlClass.AllStructuralFeatures) {
				IAssociationEnd end = feature as IAssociationEnd;
				if (end == null || !WrittenFromThisEnd(element, end))
					continue;
				IProperty property = element.Properties[feature];
				bool owned = end.Aggregation == AggregationKind.Composite;
				List<IObject> targets = new List<IObject>();
				if (property is IObjectList) {
					foreach (IObject o in (IObjectList)property)
						targets.Add(o);
				} else if (property.AsObject is IEcoObject)
					targets.Add(((IEcoObject)property.AsObject).AsIObject());
				targets.RemoveAll(t => t == null || (!owned && IdOf(t) == null));
				if (targets.Count == 0)
					continue;
				xw.WriteStartElement(feature.Name);
				if (end.OppositeEnd.Multiplicity.IsSingle)
					xw.WriteAttributeString("SingleInOtherEnd", "true");
				foreach (IObject target in targets) {
					if (owned)
						WriteElement(target, xw);
					else
						WriteReference(target, xw);
				}
				xw.WriteEndElement();
			}
			xw.WriteEndElement();
		}

		private void WriteReference(IObject target, XmlWriter xw) {
			xw.WriteStartElement(target.UmlClass.Name);
			xw.WriteAttributeString("idref", IdOf(target));
			// the name too, for readers without the model's ids (the run-time view model finds its class by name)
			if (target.AsObject is ModelElement && !string.IsNullOrEmpty(((ModelElement)target.AsObject).Name))
				xw.WriteAttributeString("Name", ((ModelElement)target.AsObject).Name);
			xw.WriteEndElement();
		}
		#endregion

		#region Ids
		/// <summary>What the reader identifies the object by: the Name of a datatype or enumeration, else its id (or Id).</summary>
		private static string IdOf(IObject o) {
			if (o.AsObject is Datatype || o.AsObject is Enumeration)
				return ((ModelElement)o.AsObject).Name;
			IProperty id = o.Properties.TryGetName("id") ?? o.Properties.TryGetName("Id");
			return id == null ? null : id.AsObject as string;
		}
		#endregion

		#region WrittenFromThisEnd
		/// <summary>
		/// A link is written from one of its two ends: derived, transient and link-object ends are not
		/// written; an end that the code of its class declares wins over one that exists only in the
		/// model (the other side of a link into another package); then the owning (composite) end;
		/// then the end whose objects a reference can name (a Region or a validation rule has no id);
		/// then the single-valued end; else the last end of the association, the side the readers
		/// read (Column.ReferedNesting, Region.StateAttribute, SpanValidationRule.ValidatesColumns,
		/// AccessGroup.AbstractActions).
		/// </summary>
		private static bool WrittenFromThisEnd(IObject element, IAssociationEnd end) {
			if (!end.IsNavigable || end.IsDerived || !end.Persistent || end.AssociationEndKind != AssociationEndKind.Normal)
				return false;
			IAssociationEnd other = end.OppositeEnd;
			if (other == null || !other.IsNavigable || other.IsDerived || other.AssociationEndKind != AssociationEndKind.Normal)
				return true;
			bool declaredHere = IsDeclared(element.AsObject.GetType(), end.Name);
			bool declaredThere = other.Owner != null && other.Owner.ObjectType != null && IsDeclared(other.Owner.ObjectType, other.Name);
			if (declaredHere != declaredThere)
				return declaredHere;
			if (end.Aggregation == AggregationKind.Composite)
				return true;
			if (other.Aggregation == AggregationKind.Composite)
				return false;
			bool referableThere = IsReferable(other.Owner), referableHere = IsReferable(end.Owner);
			if (referableThere != referableHere)
				return referableThere;
			if (end.Multiplicity.IsSingle != other.Multiplicity.IsSingle)
				return end.Multiplicity.IsSingle;
			return end.Association == null || end.Association.Count == 0 || end.Association[end.Association.Count - 1] == end;
		}

		/// <summary>Whether IdOf gives the objects of the class a name to be referred to by.</summary>
		private static bool IsReferable(IClassifier classifier) {
			IClass c = classifier as IClass;
			if (c == null || (c.ObjectType != null && (typeof(Datatype).IsAssignableFrom(c.ObjectType) || typeof(Enumeration).IsAssignableFrom(c.ObjectType))))
				return true;
			return c.AllStructuralFeatures.GetItemByName("id") != null || c.AllStructuralFeatures.GetItemByName("Id") != null;
		}

		private static bool IsDeclared(Type type, string propertyName) {
			return type.GetProperty(propertyName, BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Instance) != null;
		}
		#endregion

		#region ValueToString
		/// <summary>The text PackageXmlReader.ValueFromString reads back (invariant culture); null for no value or a value it can not read.</summary>
		private static string ValueToString(object value) {
			if (value == null)
				return null;
			if (value is string)
				return (string)value;
			if (value is Expression || value is Enum || value is bool)
				return value.ToString();
			if (value is byte[])
				return null;
			if (value is DateTime)
				return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
			if (value is double)
				return ((double)value).ToString("R", CultureInfo.InvariantCulture);
			if (value is IFormattable)
				return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			TypeConverter converter = TypeDescriptor.GetConverter(value.GetType());
			if (converter.CanConvertTo(typeof(string)) && converter.CanConvertFrom(typeof(string)))
				return converter.ConvertToInvariantString(value);
			return null;
		}
		#endregion
	}
}
