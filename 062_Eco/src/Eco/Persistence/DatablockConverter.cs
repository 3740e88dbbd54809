using System;
using System.Globalization;
using System.Xml.Linq;
using Eco.DataRepresentation;
using Eco.UmlRt;

namespace Eco.Persistence
{
	/// <summary>
	/// Converts attribute values to and from text the way a person reads and types them: dates
	/// without a time part when the time is midnight, numbers in the current culture (the static
	/// members). An instance converts a datablock of a type system to XML and back (DataMigrate's
	/// migration file): one Object element per object with its class name, key, timestamp and
	/// existence, one M element per member by name, values in the invariant culture, links as Id
	/// elements. Reading maps class and member names to the type system's current ones, so a file
	/// stays readable after the model changed, and gives the values as the cache holds them.
	/// </summary>
	public class DatablockConverter
	{
		private readonly IEcoTypeSystem m_TypeSystem;

		public DatablockConverter(IEcoTypeSystem typeSystem)
		{
			if (typeSystem == null)
				throw new ArgumentNullException("typeSystem");
			m_TypeSystem = typeSystem;
		}

		/// <summary>Null members are left out of the XML (else written with null="true").</summary>
		public bool Compact { get; set; }

		/// <summary>Each value is written with its CLR type name (type="…"), for reading the file.</summary>
		public bool DebugMode { get; set; }

		/// <summary>A class or member of the file that the type system lacks throws; else it is skipped.</summary>
		public bool StrictParsing { get; set; }

		/// <summary>The datablock as XML; with idsOnly just the objects' classes and keys.</summary>
		public XDocument ConvertToXml(Datablock datablock, bool idsOnly)
		{
			XElement root = new XElement("Datablock");
			foreach (ObjectContents contents in datablock.List)
			{
				IClass umlClass = m_TypeSystem.AllClasses[contents.ObjectId.ClassId];
				XElement obj = IdElement("Object", contents.ObjectId);
				root.Add(obj);
				if (idsOnly)
					continue;
				obj.SetAttributeValue("timestamp", contents.Timestamp);
				obj.SetAttributeValue("existence", contents.ExistenceState);
				for (int i = 0; i < contents.MemberCount && i < umlClass.AllStructuralFeatures.Count; i++)
				{
					if (!contents.IsMemberAssigned(i))
						continue;
					object value = contents.GetMember(i);
					if (value == null && Compact)
						continue;
					XElement member = new XElement("M", new XAttribute("n", umlClass.AllStructuralFeatures[i].Name));
					if (value == null)
						member.SetAttributeValue("null", "true");
					else if (value is SingleAssociationEnd)
					{
						ObjectId id = ((SingleAssociationEnd)value).Id;
						if (id == null)
							member.SetAttributeValue("null", "true");
						else
							member.Add(IdElement("Id", id));
					}
					else if (value is MultiAssociationEnd)
					{
						foreach (ObjectId id in ((MultiAssociationEnd)value).List)
							member.Add(IdElement("Id", id));
					}
					else
					{
						member.Value = ValueToText(value);
						if (DebugMode)
							member.SetAttributeValue("type", value.GetType().FullName);
					}
					obj.Add(member);
				}
			}
			return new XDocument(root);
		}

		private XElement IdElement(string name, ObjectId id)
		{
			return new XElement(name, new XAttribute("class", m_TypeSystem.AllClasses[id.ClassId].Name), new XAttribute("key", Convert.ToString(id.Key, CultureInfo.InvariantCulture)));
		}

		/// <summary>The datablock of XML written by ConvertToXml.</summary>
		public Datablock ConvertToDatablock(XDocument document)
		{
			Datablock result = new Datablock();
			foreach (XElement obj in document.Root.Elements("Object"))
			{
				ObjectId id = ReadId(obj);
				if (id == null)
					continue;
				IClass umlClass = m_TypeSystem.AllClasses[id.ClassId];
				ObjectContents contents = result.GetEnsuredObjectContents(id);
				XAttribute timestamp = obj.Attribute("timestamp");
				if (timestamp != null)
					contents.Timestamp = int.Parse(timestamp.Value, CultureInfo.InvariantCulture);
				XAttribute existence = obj.Attribute("existence");
				if (existence != null)
					contents.ExistenceState = (ExistenceState)Enum.Parse(typeof(ExistenceState), existence.Value);
				foreach (XElement member in obj.Elements("M"))
				{
					IStructuralFeature feature = FindMember(umlClass, (string)member.Attribute("n"));
					if (feature == null)
						continue;
					SetMemberAsRead(contents, feature.IndexInAllStructuralFeatures, ReadValue(feature, member));
				}
			}
			return result;
		}

		/// <summary>
		/// The value as the cache holds it (an enumeration value stays one, where SetMember would
		/// make it a DynamicEnumString); null as ObjectContents' null value.
		/// </summary>
		private static void SetMemberAsRead(ObjectContents contents, int index, object value)
		{
			while (contents.Members.Count <= index)
				contents.Members.Add(null);
			contents.Members[index] = value ?? new ObjectContents.NullValue();
		}

		private IStructuralFeature FindMember(IClass umlClass, string name)
		{
			IStructuralFeature feature = umlClass.AllStructuralFeatures.GetItemByName(name);
			if (feature == null && StrictParsing)
				throw new InvalidOperationException(umlClass.Name + " has no member " + name);
			return feature;
		}

		private ObjectId ReadId(XElement element)
		{
			string className = (string)element.Attribute("class");
			IClass umlClass = m_TypeSystem.AllClasses.GetItemByName(className);
			if (umlClass == null)
			{
				if (StrictParsing)
					throw new InvalidOperationException("The model has no class " + className);
				return null;
			}
			string key = (string)element.Attribute("key");
			int intKey;
			return new DefaultId(int.TryParse(key, NumberStyles.Integer, CultureInfo.InvariantCulture, out intKey) ? intKey : key, umlClass.InternalIndex);
		}

		private object ReadValue(IStructuralFeature feature, XElement member)
		{
			IAssociationEnd end = feature as IAssociationEnd;
			if (end != null)
			{
				if (end.Multiplicity.IsSingle)
				{
					XElement idElement = member.Element("Id");
					return new SingleAssociationEnd(idElement == null ? null : ReadId(idElement), 0);
				}
				ObjectIdList ids = new ObjectIdList();
				foreach (XElement idElement in member.Elements("Id"))
				{
					ObjectId id = ReadId(idElement);
					if (id != null)
						ids.Add(id);
				}
				return new MultiAssociationEnd(ids);
			}
			if ((string)member.Attribute("null") == "true")
				return null;
			Type type = feature.Type_.ObjectType;
			if (type == typeof(byte[]))
				return Convert.FromBase64String(member.Value);
			return ConvertValueFromString(type, member.Value, CultureInfo.InvariantCulture);
		}

		private static string ValueToText(object value)
		{
			if (value is byte[])
				return Convert.ToBase64String((byte[])value);
			if (value is DateTime)
				return ((DateTime)value).ToString("o", CultureInfo.InvariantCulture);
			if (value is IFormattable)
				return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
			return value.ToString();
		}

		public static string ConvertValueToStringReadableDates(ISimpleType type, object value)
		{
			if (value == null)
				return "";
			if (value is DateTime)
			{
				DateTime d = (DateTime)value;
				return d.TimeOfDay == TimeSpan.Zero ? d.ToString("d", CultureInfo.CurrentCulture) : d.ToString("g", CultureInfo.CurrentCulture);
			}
			if (value is IFormattable)
				return (value as IFormattable).ToString(null, CultureInfo.CurrentCulture);
			return value.ToString();
		}

		/// <summary>
		/// The value of type that the text stands for; empty text gives null. A null provider
		/// means the current culture.
		/// </summary>
		public static object ConvertValueFromString(Type type, string s, IFormatProvider provider)
		{
			if (string.IsNullOrEmpty(s))
				return null;
			provider = provider ?? CultureInfo.CurrentCulture;
			Type t = Nullable.GetUnderlyingType(type) ?? type;
			if (t == typeof(string))
				return s;
			if (t.IsEnum)
				return Enum.Parse(t, s, true);
			if (t == typeof(Guid))
				return new Guid(s);
			if (t == typeof(TimeSpan))
				return TimeSpan.Parse(s, provider);
			if (t == typeof(bool))
				return s == "1" || s.Equals("true", StringComparison.OrdinalIgnoreCase) || s.Equals("yes", StringComparison.OrdinalIgnoreCase);
			return Convert.ChangeType(s, t, provider);
		}
	}
}
