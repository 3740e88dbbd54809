/*
 * Stores every object of a space in one XML file and serves each space's fetches, queries and
 * updates from it. The component caches the file content as an XmlStore: objects by integer key,
 * the next free key and one UTC time per saved version. Each space gets its own Adapter, which
 * reads and writes that cache under the component's lock. CurrentStore reads the file when nothing
 * is cached, in MultiUser mode, or when the file's write time has changed. Write saves through a
 * temporary file and then makes the written store the cached one. Update changes a clone and
 * writes it only once every step has succeeded, while queries run AllInstances or an OCL-PS tree
 * over the objects in memory.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using Eco.DataRepresentation;
using Eco.Framework;
using Eco.Ocl.Impl;
using Eco.Services;
using Eco.UmlRt;

namespace Eco.Persistence
{
  /// <summary>
  /// Keeps all objects of a space in one XML file: each object with its id, its class name and its
  /// attribute values and links by member name. Ids are integers handed out from a counter kept in
  /// the file. An update is applied to a copy of the stored objects and written as a whole, so a
  /// failing update leaves the file as it was.
  /// </summary>
  [ToolboxItem(true)]
  public class PersistenceMapperXml : PersistenceMapper
  {
    /// <summary>
    /// Never null: the setter turns null into an empty string, and EnsuredFileName rejects the
    /// empty one.
    /// </summary>
    private string m_FileName = string.Empty;
    /// <summary>
    /// Cached file content. It is null until the first read and is reset whenever FileName changes,
    /// so the next access reads the new file.
    /// </summary>
    private XmlStore m_Store;
    /// <summary>
    /// Guards m_Store and m_FileTime; each Adapter method that reads or writes the store takes it
    /// around CurrentStore and Write.
    /// </summary>
    private readonly object m_Lock = new object();

    /// <summary>The file holding the objects; it is created by the first save.</summary>
    [DefaultValue("")]
    public string FileName
    {
      get { return m_FileName; }
      set
      {
        // Taken so that the name change and the dropped cache happen as one step for adapters
        // holding the same lock.
        lock (m_Lock)
        {
          m_FileName = value ?? string.Empty;
          // Dropping the cache makes the next CurrentStore read the new file instead of serving
          // objects of the old one.
          m_Store = null;
        }
      }
    }

    /// <summary>Writes the file indented, one member per line, for reading by people.</summary>
    [DefaultValue(false)]
    public bool DebugMode { get; set; }

    /// <summary>
    /// Several processes share the file: it is read again before each fetch and update. Otherwise
    /// the file is read once and kept in memory.
    /// </summary>
    [DefaultValue(false)]
    public bool MultiUser { get; set; }

    /// <summary>Takes each update's changes, so that spaces over the same file can sync (GetChangesSince).</summary>
    [DefaultValue(null)]
    public AbstractSyncHandler SyncHandler { get; set; }

    /// <summary>
    /// Raised when the file was written by someone else since it was read: the objects were read
    /// again, and the spaces' cached values are stale (InvalidateAllInES).
    /// </summary>
    public event EventHandler OnFileBasedCacheDetectedInvalidAndReRead;

    /// <summary>
    /// UTC write time of the file as last read or written by this component, or DateTime.MinValue
    /// when the file did not exist. A different time on disk means the file was written elsewhere.
    /// </summary>
    private DateTime m_FileTime;

    /// <summary>Marks every loaded object of the space as changed outside, so it is fetched again when read.</summary>
    public void InvalidateAllInES(Eco.ObjectRepresentation.IEcoServiceProvider es)
    {
      IPersistenceService persistence = es.GetEcoService<IPersistenceService>();
      IExtentService extents = es.GetEcoService<IExtentService>();
      // Invalidates class by class: the loaded instances of each class in the type system are
      // handed to SuspectExternalUpdateInvalidate.
      foreach (IClass c in es.GetEcoService<ITypeSystemService>().TypeSystem.AllClasses)
        persistence.SuspectExternalUpdateInvalidate(extents.AllLoadedInstances(c));
    }

    /// <summary>
    /// Each call makes a new Adapter bound to this component and the given type system. Nothing is
    /// pooled, which is why ReturnPersistenceMapper has nothing to do.
    /// </summary>
    public override IPersistenceMapper GetPersistenceMapper(ITypeSystemService typeSystemService)
    {
      if (typeSystemService == null)
        throw new ArgumentNullException("typeSystemService");
      return new Adapter(this, typeSystemService.TypeSystem);
    }

    /// <summary>
    /// Nothing to release, since adapters hold no resources of their own.
    /// </summary>
    public override void ReturnPersistenceMapper(IPersistenceMapper persistenceMapper)
    {
    }

    private string EnsuredFileName()
    {
      // Any read or write without a file name fails here rather than touching a file with an empty
      // path.
      if (string.IsNullOrEmpty(m_FileName))
        throw new InvalidOperationException("PersistenceMapperXml.FileName is not set");
      return m_FileName;
    }

    /// <summary>The stored objects, read from the file when needed.</summary>
    private XmlStore CurrentStore()
    {
      string fileName = EnsuredFileName();
      // Read fresh when nothing is cached, and on every call in MultiUser mode so that other
      // processes' writes are seen. A missing file gives an empty store with NextId 1 and a
      // MinValue time.
      if (m_Store == null || MultiUser)
      {
        m_Store = XmlStore.Read(fileName);
        m_FileTime = File.Exists(fileName) ? File.GetLastWriteTimeUtc(fileName) : DateTime.MinValue;
      }
      else if (File.Exists(fileName) && File.GetLastWriteTimeUtc(fileName) != m_FileTime)
      {
        // In single-user mode the file's time now differs from the one last seen, so the file was
        // written elsewhere: it is read again and listeners learn that spaces may hold stale
        // values. If the file was deleted meanwhile, the cached store stays in use.
        m_Store = XmlStore.Read(fileName);
        m_FileTime = File.GetLastWriteTimeUtc(fileName);
        if (OnFileBasedCacheDetectedInvalidAndReRead != null)
          OnFileBasedCacheDetectedInvalidAndReRead(this, EventArgs.Empty);
      }
      return m_Store;
    }

    private void Write(XmlStore store)
    {
      string fileName = EnsuredFileName();
      // Writes to a side file first, so a failure while writing leaves the real file untouched;
      // the temporary file is the target name with .tmp appended.
      string tempName = fileName + ".tmp";
      XmlWriterSettings settings = new XmlWriterSettings();
      settings.Indent = DebugMode;
      using (XmlWriter writer = XmlWriter.Create(tempName, settings))
        store.Write(writer);
      // File.Replace needs an existing target, so a first save moves the temporary file into place
      // instead. The null argument means no backup copy is kept.
      if (File.Exists(fileName))
        File.Replace(tempName, fileName, null);
      else
        File.Move(tempName, fileName);
      // The written store becomes the cache and its file time is recorded, so the next
      // CurrentStore does not mistake this component's own write for a foreign one.
      m_Store = store;
      m_FileTime = File.GetLastWriteTimeUtc(fileName);
    }

    /// <summary>A stored object: its class and its stored members by name.</summary>
    private sealed class StoredObject
    {
      /// <summary>
      /// Model class name, looked up by name on read; a name the model lacks makes ClassOf throw
      /// for that object.
      /// </summary>
      public string ClassName;
      /// <summary>
      /// Attribute values as invariant text, produced by Format and read back by Parse, keyed by
      /// member name.
      /// </summary>
      public readonly Dictionary<string, string> Values = new Dictionary<string, string>();
      /// <summary>
      /// Attributes stored as null. StoreMember clears a member from all four collections before
      /// adding it to one of them.
      /// </summary>
      public readonly HashSet<string> Nulls = new HashSet<string>();
      /// <summary>
      /// Target key of a single link end, or null for an empty link.
      /// </summary>
      public readonly Dictionary<string, int?> SingleLinks = new Dictionary<string, int?>();
      /// <summary>
      /// Target keys of a multi link end, in stored order. StoreMember never puts an end here whose
      /// opposite is single.
      /// </summary>
      public readonly Dictionary<string, List<int>> MultiLinks = new Dictionary<string, List<int>>();

      /// <summary>
      /// Deep enough for Update to change the copy freely: the dictionaries and each key list are
      /// copied, and strings are immutable.
      /// </summary>
      public StoredObject Clone()
      {
        StoredObject result = new StoredObject();
        result.ClassName = ClassName;
        foreach (KeyValuePair<string, string> pair in Values)
          result.Values.Add(pair.Key, pair.Value);
        result.Nulls.UnionWith(Nulls);
        foreach (KeyValuePair<string, int?> pair in SingleLinks)
          result.SingleLinks.Add(pair.Key, pair.Value);
        foreach (KeyValuePair<string, List<int>> pair in MultiLinks)
          result.MultiLinks.Add(pair.Key, new List<int>(pair.Value));
        return result;
      }

      public void Clear(string member)
      {
        Values.Remove(member);
        Nulls.Remove(member);
        SingleLinks.Remove(member);
        MultiLinks.Remove(member);
      }
    }

    /// <summary>The content of the file: the objects by id, the next free id and the saved versions.</summary>
    private sealed class XmlStore
    {
      /// <summary>
      /// Key for the next created object. Update only ever increments it, so keys of deleted
      /// objects are not handed out again.
      /// </summary>
      public int NextId = 1;
      /// <summary>
      /// Sorted by key, so the file lists objects in key order and AllInstances queries return them
      /// in key order, which offset and maxResults depend on.
      /// </summary>
      public readonly SortedDictionary<int, StoredObject> Objects = new SortedDictionary<int, StoredObject>();
      /// <summary>
      /// UTC time of each saved update. Version n is entry n-1, so the count is the latest version
      /// number.
      /// </summary>
      public readonly List<DateTime> VersionTimes = new List<DateTime>();

      public XmlStore Clone()
      {
        XmlStore result = new XmlStore();
        result.NextId = NextId;
        foreach (KeyValuePair<int, StoredObject> pair in Objects)
          result.Objects.Add(pair.Key, pair.Value.Clone());
        result.VersionTimes.AddRange(VersionTimes);
        return result;
      }

      public static XmlStore Read(string fileName)
      {
        XmlStore store = new XmlStore();
        // No file yet means an empty store.
        if (!File.Exists(fileName))
          return store;
        XmlDocument document = new XmlDocument();
        // Opened with FileShare.Read, so others may read at the same time but not write while the
        // file loads.
        using (FileStream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read))
          document.Load(stream);
        XmlElement root = document.DocumentElement;
        // GetAttribute gives an empty string for a missing attribute, which int.Parse rejects, so
        // a file without a numeric NextId fails to load.
        store.NextId = int.Parse(root.GetAttribute("NextId"), CultureInfo.InvariantCulture);
        foreach (XmlElement element in root.ChildNodes.OfType<XmlElement>())
        {
          // Write puts Version elements before the objects, but on read any element not named
          // Version is taken as an object.
          if (element.Name == "Version")
          {
            store.VersionTimes.Add(XmlConvert.ToDateTime(element.GetAttribute("Time"), XmlDateTimeSerializationMode.RoundtripKind));
            continue;
          }
          StoredObject stored = new StoredObject();
          stored.ClassName = element.GetAttribute("Class");
          foreach (XmlElement member in element.ChildNodes.OfType<XmlElement>())
          {
            string name = member.GetAttribute("Name");
            // Member elements with other names are ignored.
            switch (member.Name)
            {
              case "Attribute":
                if (member.GetAttribute("Null") == "true")
                  stored.Nulls.Add(name);
                else
                  stored.Values[name] = member.InnerText;
                break;
              case "Single":
                string id = member.GetAttribute("Id");
                // An empty Id attribute reads back as an empty single link, matching what Write
                // emits for null.
                stored.SingleLinks[name] = id.Length == 0 ? null : int.Parse(id, CultureInfo.InvariantCulture);
                break;
              case "Multi":
                List<int> ids = new List<int>();
                foreach (XmlElement link in member.ChildNodes.OfType<XmlElement>())
                  ids.Add(int.Parse(link.GetAttribute("Id"), CultureInfo.InvariantCulture));
                stored.MultiLinks[name] = ids;
                break;
            }
          }
          // A duplicate object id in the file makes Add throw.
          store.Objects.Add(int.Parse(element.GetAttribute("Id"), CultureInfo.InvariantCulture), stored);
        }
        return store;
      }

      /// <summary>
      /// Emits one root element carrying NextId, then Version elements numbered from 1, then one
      /// Object element per key with Attribute, Single and Multi children. Read accepts exactly
      /// this shape.
      /// </summary>
      public void Write(XmlWriter writer)
      {
        writer.WriteStartElement("EcoSpace");
        writer.WriteAttributeString("NextId", NextId.ToString(CultureInfo.InvariantCulture));
        for (int i = 0; i < VersionTimes.Count; i++)
        {
          writer.WriteStartElement("Version");
          // Read does not use No; version order comes from the order of the elements.
          writer.WriteAttributeString("No", (i + 1).ToString(CultureInfo.InvariantCulture));
          writer.WriteAttributeString("Time", XmlConvert.ToString(VersionTimes[i], XmlDateTimeSerializationMode.RoundtripKind));
          writer.WriteEndElement();
        }
        foreach (KeyValuePair<int, StoredObject> pair in Objects)
        {
          writer.WriteStartElement("Object");
          writer.WriteAttributeString("Id", pair.Key.ToString(CultureInfo.InvariantCulture));
          writer.WriteAttributeString("Class", pair.Value.ClassName);
          foreach (KeyValuePair<string, string> value in pair.Value.Values)
          {
            writer.WriteStartElement("Attribute");
            writer.WriteAttributeString("Name", value.Key);
            // WriteString escapes the text, so attribute text round-trips through InnerText on
            // read.
            writer.WriteString(value.Value);
            writer.WriteEndElement();
          }
          foreach (string name in pair.Value.Nulls)
          {
            writer.WriteStartElement("Attribute");
            writer.WriteAttributeString("Name", name);
            writer.WriteAttributeString("Null", "true");
            writer.WriteEndElement();
          }
          foreach (KeyValuePair<string, int?> link in pair.Value.SingleLinks)
          {
            writer.WriteStartElement("Single");
            writer.WriteAttributeString("Name", link.Key);
            writer.WriteAttributeString("Id", link.Value.HasValue ? link.Value.Value.ToString(CultureInfo.InvariantCulture) : string.Empty);
            writer.WriteEndElement();
          }
          foreach (KeyValuePair<string, List<int>> link in pair.Value.MultiLinks)
          {
            writer.WriteStartElement("Multi");
            writer.WriteAttributeString("Name", link.Key);
            foreach (int id in link.Value)
            {
              writer.WriteStartElement("Link");
              writer.WriteAttributeString("Id", id.ToString(CultureInfo.InvariantCulture));
              writer.WriteEndElement();
            }
            writer.WriteEndElement();
          }
          writer.WriteEndElement();
        }
        writer.WriteEndElement();
      }
    }

    /// <summary>The mapper handed to one space: reads and writes the store of the component for the model of that space.</summary>
    private sealed class Adapter : IPersistenceMapper
    {
      private readonly PersistenceMapperXml m_Owner;
      private readonly IEcoTypeSystem m_TypeSystem;

      public Adapter(PersistenceMapperXml owner, IEcoTypeSystem typeSystem)
      {
        if (typeSystem == null)
          throw new ArgumentNullException("typeSystem");
        m_Owner = owner;
        m_TypeSystem = typeSystem;
      }

      private IClass ClassOf(StoredObject stored)
      {
        // Classes are matched by name, so the model, not the file, decides the class index given
        // to each object.
        IClass result = m_TypeSystem.AllClasses.GetItemByName(stored.ClassName);
        if (result == null)
          throw new InvalidOperationException("The XML file holds objects of class " + stored.ClassName + ", which the model lacks");
        return result;
      }

      private IClass ClassOf(ObjectId id)
      {
        // Rejects ids whose class index lies outside AllClasses before indexing with it.
        if (id.ClassId < 0 || id.ClassId >= m_TypeSystem.AllClasses.Count)
          throw new InvalidOperationException("Object id " + id.Key + " has no class of the model");
        return m_TypeSystem.AllClasses[id.ClassId];
      }

      /// <summary>
      /// Returns null for a key no longer in the store; FetchedValue uses this to drop dangling
      /// links.
      /// </summary>
      private ObjectId IdOf(XmlStore store, int key)
      {
        StoredObject stored;
        if (!store.Objects.TryGetValue(key, out stored))
          return null;
        return new DefaultId(key, ClassOf(stored).InternalIndex);
      }

      private static int KeyOf(ObjectId id)
      {
        // Keys are ints; an id whose Key does not convert makes Convert throw.
        return Convert.ToInt32(id.Key, CultureInfo.InvariantCulture);
      }

      private static bool IsStoredMember(IStructuralFeature feature)
      {
        // Transient and derived members are neither read nor written.
        return feature.Persistent && !feature.IsDerived;
      }

      /// <summary>A multi end whose opposite is single is not stored: the opposite end holds the link.</summary>
      private static bool IsHeldByOpposite(IAssociationEnd end)
      {
        // In a one-to-many association, for example, the many side is rebuilt on fetch by scanning
        // for objects whose single end points here, and StoreMember skips it.
        return !end.Multiplicity.IsSingle && end.OppositeEnd != null && end.OppositeEnd.Multiplicity.IsSingle;
      }

      /// <summary>
      /// Produces text forms that Parse reads back: base64 for bytes, the round-trip form for
      /// DateTime, names for enums, invariant culture for formattable values, and the type
      /// converter for the rest.
      /// </summary>
      private static string Format(object value)
      {
        if (value is byte[])
          return Convert.ToBase64String((byte[])value);
        if (value is DateTime)
          return XmlConvert.ToString((DateTime)value, XmlDateTimeSerializationMode.RoundtripKind);
        if (value is Enum || value is Eco.ObjectRepresentation.DynamicEnumString)
          return value.ToString();
        if (value is IFormattable)
          return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
        return TypeDescriptor.GetConverter(value).ConvertToInvariantString(value);
      }

      private static object Parse(string text, Type type)
      {
        // Nullable types parse as their underlying type. Nulls never reach here, because they are
        // kept in Nulls.
        type = Nullable.GetUnderlyingType(type) ?? type;
        if (type == typeof(string))
          return text;
        if (type == typeof(byte[]))
          return Convert.FromBase64String(text);
        if (type == typeof(DateTime))
          return XmlConvert.ToDateTime(text, XmlDateTimeSerializationMode.RoundtripKind);
        // Enum.Parse accepts the comma-joined flag names that Enum.ToString writes.
        if (type.IsEnum)
          return Enum.Parse(type, text);
        return TypeDescriptor.GetConverter(type).ConvertFromInvariantString(text);
      }

      private object FetchedValue(XmlStore store, int key, StoredObject stored, IStructuralFeature feature)
      {
        IAssociationEnd end = feature as IAssociationEnd;
        if (end == null)
        {
          string text;
          if (!stored.Values.TryGetValue(feature.Name, out text))
            return new ObjectContents.NullValue();
          return Parse(text, feature.Type_.ObjectType);
        }
        if (end.Multiplicity.IsSingle)
        {
          int? target;
          // A missing entry leaves target null, giving an empty link; a target no longer stored
          // also gives a null id through IdOf.
          stored.SingleLinks.TryGetValue(feature.Name, out target);
          return new SingleAssociationEnd(target.HasValue ? IdOf(store, target.Value) : null, 0);
        }
        ObjectIdList ids = new ObjectIdList();
        if (IsHeldByOpposite(end))
        {
          IAssociationEnd opposite = end.OppositeEnd;
          IClass targetClass = opposite.Owner as IClass;
          // Scans every stored object for each fetched end. Only objects conforming to the class
          // that owns the opposite end count, so same-named members of unrelated classes are not
          // taken as links.
          foreach (KeyValuePair<int, StoredObject> pair in store.Objects)
          {
            int? target;
            if (pair.Value.SingleLinks.TryGetValue(opposite.Name, out target) && target == key &&
                (targetClass == null || ClassOf(pair.Value).ConformsTo(targetClass)))
              ids.Add(IdOf(store, pair.Key));
          }
        }
        else
        {
          List<int> keys;
          // Dangling keys are skipped rather than failing the fetch.
          if (stored.MultiLinks.TryGetValue(feature.Name, out keys))
            foreach (int target in keys)
            {
              ObjectId id = IdOf(store, target);
              if (id != null)
                ids.Add(id);
            }
        }
        return new MultiAssociationEnd(ids);
      }

      public void Fetch(ObjectIdList idList, out Datablock datablock, int[] memberIdList, FetchStrategy fetchStrategy)
      {
        if (idList == null)
          throw new ArgumentNullException("idList");
        datablock = new Datablock();
        lock (m_Owner.m_Lock)
        {
          XmlStore store = m_Owner.CurrentStore();
          foreach (ObjectId id in idList)
          {
            int key = KeyOf(id);
            StoredObject stored;
            // Ids not in the store are skipped, so the datablock may hold fewer objects than were
            // asked for.
            if (!store.Objects.TryGetValue(key, out stored))
              continue;
            IClass umlClass = ClassOf(stored);
            // The id is rebuilt from the stored class, so the returned class index is the object's
            // actual class even when the caller's id named a superclass.
            ObjectContents contents = datablock.GetEnsuredObjectContents(new DefaultId(key, umlClass.InternalIndex));
            contents.ExistenceState = ExistenceState.Existing;
            IStructuralFeatureCollection features = umlClass.AllStructuralFeatures;
            // No member list means every stored member. Otherwise, indexes that are out of range
            // or not stored are ignored.
            if (memberIdList == null || memberIdList.Length == 0)
            {
              foreach (IStructuralFeature feature in features)
                if (IsStoredMember(feature))
                  contents.SetMember(feature.IndexInAllStructuralFeatures, FetchedValue(store, key, stored, feature));
            }
            else
              foreach (int memberId in memberIdList)
                if (memberId >= 0 && memberId < features.Count && IsStoredMember(features[memberId]))
                  contents.SetMember(memberId, FetchedValue(store, key, stored, features[memberId]));
          }
        }
      }

      /// <summary>
      /// Serves only two condition kinds: OCL-PS goes to IdsWithOcl, and AllInstancesCondition
      /// scans the store for objects conforming to the class, subclasses included.
      /// </summary>
      private ObjectIdList IdsWithCondition(AbstractCondition condition, int maxResults, int offset)
      {
        if (condition == null)
          throw new ArgumentNullException("condition");
        if (condition is TBoldOclCondition)
          return IdsWithOcl((TBoldOclCondition)condition, maxResults, offset);
        if (!(condition is AllInstancesCondition))
          throw new NotSupportedException("PersistenceMapperXml only fetches with AllInstancesCondition or an OCL-PS condition, not " + condition.GetType().Name);
        if (condition.ClassId < 0 || condition.ClassId >= m_TypeSystem.AllClasses.Count)
          throw new ArgumentException("Class id " + condition.ClassId + " is not a class of the model");
        IClass umlClass = m_TypeSystem.AllClasses[condition.ClassId];
        ObjectIdList result = new ObjectIdList();
        lock (m_Owner.m_Lock)
        {
          XmlStore store = m_Owner.CurrentStore();
          int skipped = 0;
          foreach (KeyValuePair<int, StoredObject> pair in store.Objects)
          {
            IClass objectClass = ClassOf(pair.Value);
            if (!objectClass.ConformsTo(umlClass))
              continue;
            // Offset counts matching objects. With offset 2 and maxResults 3, matches one and two
            // are skipped and three to five returned; a negative maxResults means no limit.
            if (skipped++ < offset)
              continue;
            if (maxResults >= 0 && result.Count >= maxResults)
              break;
            result.Add(new DefaultId(pair.Key, objectClass.InternalIndex));
          }
        }
        return result;
      }

      /// <summary>
      /// An OCL-PS query (the light tree the space sends to a SQL mapper) run over the stored objects:
      /// allInstances, size, select/reject/collect, orderBy/orderDescending, members, variables, literals, the
      /// comparisons, and/or/not, isNull/notNull, toUpper/toLower and SqlLike(CaseInsensitive).
      /// </summary>
      private ObjectIdList IdsWithOcl(TBoldOclCondition condition, int maxResults, int offset)
      {
        ObjectIdList result = new ObjectIdList();
        lock (m_Owner.m_Lock)
        {
          XmlStore store = m_Owner.CurrentStore();
          // Eval binds iteration variables here while it walks the tree. Each binding is its own
          // key, so nested iterations do not overwrite each other.
          var loopVars = new Dictionary<TBoldOLWVariableBinding, object>();
          IEnumerable<object> found = AsList(Eval(store, condition.RootNode, loopVars, condition.Context));
          // Results that are not ids are dropped, and a negative offset acts as zero.
          foreach (ObjectId id in found.OfType<ObjectId>().Skip(Math.Max(offset, 0)))
          {
            if (maxResults >= 0 && result.Count >= maxResults)
              break;
            result.Add(id);
          }
        }
        return result;
      }

      /// <summary>
      /// Lists pass through, null becomes empty and any other value a one-item list. So the size of
      /// a null is 0 and of a single object 1.
      /// </summary>
      private static IEnumerable<object> AsList(object value)
      {
        if (value is IEnumerable<object>)
          return (IEnumerable<object>)value;
        return value == null ? new object[0] : new[] { value };
      }

      private object Eval(XmlStore store, TBoldOLWNode node, Dictionary<TBoldOLWVariableBinding, object> loopVars, ObjectIdList context)
      {
        if (node is TBoldOLWStrLiteral) return ((TBoldOLWStrLiteral)node).StrValue;
        if (node is TBoldOLWIntLiteral) return ((TBoldOLWIntLiteral)node).IntValue;
        if (node is TBoldOLWFloatLiteral) return ((TBoldOLWFloatLiteral)node).FloatValue;
        if (node is TBoldOLWDateLiteral) return ((TBoldOLWDateLiteral)node).DateValue;
        // Coercion to a list turns a single value into a one-item list.
        if (node is TBoldOLWListCoercion) return AsList(Eval(store, ((TBoldOLWListCoercion)node).Child, loopVars, context)).ToList();
        if (node is TBoldOLWVariableReference)
        {
          TBoldOLWVariableBinding binding = ((TBoldOLWVariableReference)node).VariableBinding;
          object value;
          // Iteration bindings take precedence over external values.
          if (loopVars.TryGetValue(binding, out value))
            return value;
          // External id lists are copied into object lists, so iterations treat them like any
          // other collection.
          if (binding.ExternalVarvalue is ObjectIdList)
            return ((ObjectIdList)binding.ExternalVarvalue).Cast<object>().ToList();
          // An unset self with a non-empty context means the first context object.
          if (binding.ExternalVarvalue == null && context != null && context.Count > 0 && string.Equals(binding.Name, "self", StringComparison.OrdinalIgnoreCase))
            return context[0];
          return binding.ExternalVarvalue;
        }
        if (node is TBoldOLWMember)
        {
          TBoldOLWMember member = (TBoldOLWMember)node;
          ObjectId id = Eval(store, member.MemberOf, loopVars, context) as ObjectId;
          StoredObject stored;
          if (id == null || !store.Objects.TryGetValue(KeyOf(id), out stored))
            return null;
          // MemberIndex indexes AllStructuralFeatures of the stored object's class. Going through
          // FetchedValue also resolves multi ends held by the opposite end.
          object value = FetchedValue(store, KeyOf(id), stored, ClassOf(stored).AllStructuralFeatures[member.MemberIndex]);
          // Link ends unwrap to an id or a list of ids, and a stored null becomes null so that
          // isNull and the comparisons see it.
          if (value is SingleAssociationEnd) return ((SingleAssociationEnd)value).Id;
          if (value is MultiAssociationEnd) return ((MultiAssociationEnd)value).List.Cast<object>().ToList();
          return value is ObjectContents.NullValue ? null : value;
        }
        TBoldOLWOperation operation = node as TBoldOLWOperation;
        if (operation == null)
          throw new NotSupportedException("PersistenceMapperXml does not run " + node.GetType().Name + " in an OCL-PS query");
        // Operation names match case-insensitively.
        string name = operation.OperationName.ToLowerInvariant();
        if (name == "allinstances")
        {
          // The type argument's TopSortedIndex selects the class in AllClasses; objects of
          // subclasses are included.
          IClass umlClass = m_TypeSystem.AllClasses[((TBoldOLWTypeNode)operation.Args[0]).TopSortedIndex];
          return store.Objects.Where(pair => ClassOf(pair.Value).ConformsTo(umlClass)).Select(pair => (object)IdOf(store, pair.Key)).ToList();
        }
        if (operation is TBoldOLWIteration)
        {
          TBoldOLWVariableBinding loopVar = ((TBoldOLWIteration)operation).LoopVar;
          List<object> source = AsList(Eval(store, operation.Args[0], loopVars, context)).ToList();
          // Each call binds the loop variable to the item and then evaluates the body; the binding
          // stays in loopVars after the iteration ends.
          Func<object, object> body = item =>
          {
            loopVars[loopVar] = item;
            return Eval(store, operation.Args[1], loopVars, context);
          };
          switch (name)
          {
            // Only an exact boolean true keeps an item in select; null or non-boolean results
            // count as false, and reject keeps exactly those items.
            case "select": return source.Where(item => true.Equals(body(item))).ToList();
            case "reject": return source.Where(item => !true.Equals(body(item))).ToList();
            // collect flattens: list results are spliced in and nulls are dropped.
            case "collect": return source.SelectMany(item => AsList(body(item))).ToList();
            // Keys are computed once per item before sorting. The LINQ sort is stable, so items
            // with equal keys keep their source order.
            case "orderby": return source.Select(item => new { item, key = body(item) }).ToList().OrderBy(p => p.key, Comparer<object>.Create(Compare)).Select(p => p.item).ToList();
            case "orderdescending": return source.Select(item => new { item, key = body(item) }).ToList().OrderByDescending(p => p.key, Comparer<object>.Create(Compare)).Select(p => p.item).ToList();
          }
        }
        // All operands are evaluated before the operator is chosen, so and/or do not
        // short-circuit.
        object[] args = new object[operation.Args.Count];
        for (int i = 0; i < args.Length; i++)
          args[i] = Eval(store, operation.Args[i], loopVars, context);
        switch (name)
        {
          // The comparisons go through Compare, so 1 = 1.0 holds because both sides compare as
          // decimals.
          case "=": return Compare(args[0], args[1]) == 0;
          case "<>": return Compare(args[0], args[1]) != 0;
          case "<": return Compare(args[0], args[1]) < 0;
          case ">": return Compare(args[0], args[1]) > 0;
          case "<=": return Compare(args[0], args[1]) <= 0;
          case ">=": return Compare(args[0], args[1]) >= 0;
          case "and": return true.Equals(args[0]) && true.Equals(args[1]);
          case "or": return true.Equals(args[0]) || true.Equals(args[1]);
          case "not": return !true.Equals(args[0]);
          case "size": return AsList(args[0]).Count();
          case "isnull": return args[0] == null;
          case "notnull": return args[0] != null;
          case "toupper": return args[0] == null ? null : ((string)args[0]).ToUpperInvariant();
          case "tolower": return args[0] == null ? null : ((string)args[0]).ToLowerInvariant();
          case "sqllike":
          case "sqllikecaseinsensitive":
            if (args[0] == null || args[1] == null)
              return false;
            // SQL wildcards become regex ones after escaping: the pattern A%b_ becomes ^A.*b.$,
            // which matches Axxbz. Singleline lets % match across line breaks.
            string pattern = "^" + Regex.Escape((string)args[1]).Replace("%", ".*").Replace("_", ".") + "$";
            return Regex.IsMatch((string)args[0], pattern, RegexOptions.Singleline | (name == "sqllike" ? RegexOptions.None : RegexOptions.IgnoreCase));
        }
        throw new NotSupportedException("PersistenceMapperXml does not run " + operation.OperationName + " in an OCL-PS query");
      }

      /// <summary>Null first; objects by id; numbers as numbers; else the values' own order.</summary>
      private static int Compare(object a, object b)
      {
        // Null sorts before any value and equals only null.
        if (a == null || b == null)
          return a == null ? (b == null ? 0 : -1) : 1;
        if (a is ObjectId || b is ObjectId)
        {
          if (a.Equals(b))
            return 0;
          // Two distinct ids order by key. When only one side is an id, or the keys tie, the
          // result is 1, so the values count as unequal but not less.
          int byKey = a is ObjectId && b is ObjectId ? KeyOf((ObjectId)a).CompareTo(KeyOf((ObjectId)b)) : 0;
          return byKey != 0 ? byKey : 1;
        }
        // Non-string, non-date IConvertible values compare as decimals, so an int 2 and a double
        // 2.0 give 0.
        if (a is IConvertible && b is IConvertible && !(a is string) && !(b is string) && !(a is DateTime) && !(b is DateTime))
          return Convert.ToDecimal(a, CultureInfo.InvariantCulture).CompareTo(Convert.ToDecimal(b, CultureInfo.InvariantCulture));
        // Strings compare ordinally, so upper case sorts before lower case: B comes before a.
        if (a is string && b is string)
          return string.CompareOrdinal((string)a, (string)b);
        // Other pairs, such as dates or mixed types, use the default comparer, which relies on the
        // values' IComparable.
        return Comparer<object>.Default.Compare(a, b);
      }

      public void FetchIDListWithCondition(AbstractCondition condition, out ObjectIdList result, int maxResults, int offset)
      {
        result = IdsWithCondition(condition, maxResults, offset);
      }

      public void FetchDatablockWithCondition(AbstractCondition condition, out Datablock result, int maxResults, int offset)
      {
        TBoldOclCondition ocl = condition as TBoldOclCondition;
        // Element mode asks for a value, not for objects, so maxResults and offset do not apply.
        if (ocl != null && ocl.PSMode == PsMode.Element)
        {
          // a simple value (a size...): member 0 of the object contents of id 0, as the SQL mappers answer it
          result = new Datablock();
          lock (m_Owner.m_Lock)
            result.GetEnsuredObjectContents(new DefaultId(0, -1)).SetMember(0, Eval(m_Owner.CurrentStore(), ocl.RootNode, new Dictionary<TBoldOLWVariableBinding, object>(), ocl.Context));
          return;
        }
        // Other conditions fetch all stored members of the objects found.
        Fetch(IdsWithCondition(condition, maxResults, offset), out result, null, FetchStrategy.EagerSingle);
      }

      public void VersionForTime(DateTime clockTime, out int version)
      {
        lock (m_Owner.m_Lock)
        {
          List<DateTime> times = m_Owner.CurrentStore().VersionTimes;
          version = 0;
          // Counts the versions saved at or before the given time. With versions at t1 < t2, a
          // time between them gives 1 and a time before t1 gives 0. Stored times are UTC, and
          // DateTime comparison ignores Kind.
          while (version < times.Count && times[version] <= clockTime)
            version++;
        }
      }

      public void TimeForVersion(int version, out DateTime clockTime)
      {
        lock (m_Owner.m_Lock)
        {
          List<DateTime> times = m_Owner.CurrentStore().VersionTimes;
          // Versions are numbered from 1, and version n is the nth saved update.
          if (version < 1 || version > times.Count)
            throw new ArgumentOutOfRangeException("version", version, "The XML file has versions 1 to " + times.Count);
          clockTime = times[version - 1];
        }
      }

      public bool SupportsSync
      {
        get { return m_Owner.SyncHandler != null; }
      }

      /// <summary>Stores one member of an object of the update.</summary>
      private void StoreMember(XmlStore store, StoredObject stored, IStructuralFeature feature, object value, IdTranslationList translations)
      {
        // Clearing first keeps the member in one collection, even when the kind of value changes.
        stored.Clear(feature.Name);
        IAssociationEnd end = feature as IAssociationEnd;
        if (end == null)
        {
          if (value == null || value is ObjectContents.NullValue)
            stored.Nulls.Add(feature.Name);
          else
            stored.Values[feature.Name] = Format(value);
          return;
        }
        if (value is SingleAssociationEnd)
        {
          ObjectId target = ((SingleAssociationEnd)value).Id;
          // Targets are resolved through the translations, so links to objects created in this
          // update get their new keys.
          stored.SingleLinks[feature.Name] = target == null ? null : StoredKey(store, target, translations);
        }
        else if (value is MultiAssociationEnd)
        {
          // Nothing is stored for an end held by its opposite; the single end on the other objects
          // carries the link.
          if (IsHeldByOpposite(end))
            return;
          List<int> keys = new List<int>();
          foreach (ObjectId target in ((MultiAssociationEnd)value).List)
            keys.Add(StoredKey(store, target, translations));
          stored.MultiLinks[feature.Name] = keys;
        }
        else
          throw new NotSupportedException("PersistenceMapperXml does not store " + (value == null ? "null" : value.GetType().Name) + " for " + feature.Name);
      }

      /// <summary>The key of a linked object, which must be stored or saved in the same update.</summary>
      private int StoredKey(XmlStore store, ObjectId id, IdTranslationList translations)
      {
        // Translating first maps temporary ids of new objects to their just-assigned keys. A
        // target that is neither stored nor created throws, and since the update works on a copy,
        // the file stays as it was.
        ObjectId stored = translations.TranslateToNewId(id);
        int key = KeyOf(stored);
        if (!stored.IsStorable || !store.Objects.ContainsKey(key))
          throw new InvalidOperationException("A link points at object " + id.Key + ", which is neither stored nor saved with it");
        return key;
      }

      public void Update(Datablock datablock, UpdatePrecondition precondition, out IdTranslationList translationList, out int version, out SyncVersion syncVersion, out UpdateResult result)
      {
        if (datablock == null)
          throw new ArgumentNullException("datablock");
        translationList = new IdTranslationList();
        syncVersion = null;
        lock (m_Owner.m_Lock)
        {
          // Work on a copy: the stored objects change only when the whole update succeeded.
          XmlStore store = m_Owner.CurrentStore().Clone();
          // The first pass handles only deletes and creates, so every created object has a key
          // before the second pass stores any link to it. Deleting an object that was never stored
          // does nothing.
          foreach (ObjectContents contents in datablock)
          {
            ObjectId id = contents.ObjectId;
            if (contents.ExistenceState == ExistenceState.Deleted)
            {
              if (id.IsStorable)
                store.Objects.Remove(KeyOf(id));
              continue;
            }
            if (!id.IsStorable)
            {
              // Keys come from the counter: NextId 7 gives key 7 and leaves 8, and the counter is
              // saved with the store.
              int key = store.NextId++;
              StoredObject created = new StoredObject();
              created.ClassName = ClassOf(id).Name;
              store.Objects.Add(key, created);
              translationList.AddTranslation(id, new DefaultId(key, id.ClassId));
            }
            else if (!store.Objects.ContainsKey(KeyOf(id)))
              throw new InvalidOperationException("Object " + id.Key + " of class " + ClassOf(id).Name + " is not in the XML file");
          }
          foreach (ObjectContents contents in datablock)
          {
            if (contents.ExistenceState == ExistenceState.Deleted)
              continue;
            // In the second pass, new objects are found under their translated keys.
            ObjectId id = translationList.TranslateToNewId(contents.ObjectId);
            StoredObject stored = store.Objects[KeyOf(id)];
            IStructuralFeatureCollection features = ClassOf(stored).AllStructuralFeatures;
            // Only assigned members are written; the others keep their stored values, so a partial
            // datablock changes only what it carries.
            for (int i = 0; i < contents.MemberCount && i < features.Count; i++)
              if (contents.IsMemberAssigned(i) && IsStoredMember(features[i]))
                StoreMember(store, stored, features[i], contents.GetMember(i), translationList);
          }
          // Links to deleted objects go with them.
          foreach (StoredObject stored in store.Objects.Values)
          {
            // The key list is copied before the loop sets values in the dictionary.
            foreach (string name in new List<string>(stored.SingleLinks.Keys))
              if (stored.SingleLinks[name].HasValue && !store.Objects.ContainsKey(stored.SingleLinks[name].Value))
                stored.SingleLinks[name] = null;
            foreach (List<int> keys in stored.MultiLinks.Values)
              keys.RemoveAll(k => !store.Objects.ContainsKey(k));
          }
          // Every update adds a version, even one with no changes, and the returned version is the
          // new count.
          store.VersionTimes.Add(DateTime.UtcNow);
          version = store.VersionTimes.Count;
          // The file is written before the sync handler sees the changes. If writing throws,
          // neither the cache nor the handler changes.
          m_Owner.Write(store);
          ISyncSink sink = m_Owner.SyncHandler;
          if (sink != null)
            lock (sink.SyncRoot)
            {
              // The datablock is rewritten to the new ids so that other spaces receive stored keys
              // rather than temporary ones; the handler's SyncRoot is held while submitting.
              datablock.ApplyTranslationList(translationList);
              syncVersion = sink.Submit(new CommitBlock(datablock, new Datablock()), null, m_TypeSystem);
            }
        }
        // The result is OkResult whenever no exception was thrown.
        result = new OkResult();
      }

      public void GetChangesSince(SyncVersion syncVersion, SyncVersion[] excludeList, out DBChangeCollection changes, out SyncVersion lastSyncVersion)
      {
        if (m_Owner.SyncHandler == null)
          throw new NotSupportedException("PersistenceMapperXml does not support sync without a SyncHandler");
        // Changes come from the sync handler's record, not from the file.
        changes = m_Owner.SyncHandler.GetChangesSince(syncVersion, excludeList, out lastSyncVersion, m_TypeSystem);
      }

      public SyncVersion CurrentSyncVersion
      {
        get
        {
          if (m_Owner.SyncHandler == null)
            throw new NotSupportedException("PersistenceMapperXml does not support sync without a SyncHandler");
          return m_Owner.SyncHandler.CurrentSyncVersion(m_TypeSystem);
        }
      }
    }
  }
}
