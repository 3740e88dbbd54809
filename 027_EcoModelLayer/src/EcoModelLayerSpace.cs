/*
 * The space puts a ReadOnlyFilterCache in front of the existing frontside cache, so every value
 * write goes through its SetCurrentValue before reaching the next cache. That method records the
 * touched locator and times, marks the model dirty for code generation, and rejects writes into
 * read-only packages. A package is read-only when a PackageReadOnly handler says so. The space
 * subscribes its own handler, which flags packages loaded from files (tracked by file name in
 * referencedPackages) and their subpackages. The space also registers itself as package handler
 * and datatype cache, and detects staleness by comparing the type system checksum with the one
 * stored by ResetCodeGenDirtyFlag.
 */
#pragma warning disable 1591

namespace Eco.ModelLayer {

	#region using

	using System;
	using System.IO;
	using Eco.UmlRt;
	using Eco.UmlCodeAttributes;
	using Eco.Services;
	using Eco.Handles;
	using Eco.Framework;
	using System.Collections;
	using System.Collections.Generic;
	using Eco.Cache;
	using Eco.ObjectRepresentation;
	#endregion

	[System.Runtime.InteropServices.ClassInterface(System.Runtime.InteropServices.ClassInterfaceType.AutoDual)]
	[System.Runtime.InteropServices.ComVisible(true)]
	[System.Runtime.InteropServices.Guid("EEC8FFFE-19ED-4C36-8362-0C1FFF2F5206")]
	[EcoSpace]
	[EcoSpacePackage(typeof(CorePackage))]
	[EcoSpacePackage(typeof(ExtensionMechanismsPackage))]
	[EcoSpacePackage(typeof(ModelManagementPackage))]
	[EcoSpacePackage(typeof(StateMachinesPackage))]
	public class EcoModelLayerSpace : DefaultEcoSpace, IPackageHandler, IDatatypeCache
	{

		#region Static Initialize

		private void InitializeComponent()
		{
		}

		#endregion

		/// <summary>
		/// Thread-static, so each thread reads and writes its own copy of this flag.
		/// </summary>
		[ThreadStatic] public static bool IsCommandLine;

		/// <summary>
		/// Created in the constructor and chained ahead of the previous frontside cache; most
		/// tracking members of this class delegate to it.
		/// </summary>
		private ReadOnlyFilterCache _readOnlyFilterCache=null;
		/// <summary>
		/// Type system checksum captured by ResetCodeGenDirtyFlag; null until then, or when no type
		/// system or checksum is available.
		/// </summary>
		private int? _checkSumLastCodeGen;
		/// <summary>
		/// Set by the filter cache on every recorded write and cleared by SaveStarted.
		/// </summary>
		private bool _ModifiedSinceSaveStart;
        /// <summary>
        /// Not intended for public use - access only from generated code
        /// </summary>
        public ReadOnlyFilterCache ReadOnlyFilterCacheProp
        {
            get { return _readOnlyFilterCache; }
        }
        /// <summary>
		/// Not intended for public use
		/// </summary>
        public void ResetModifiedClasses()
        {
            _readOnlyFilterCache.ResetModifiedClasses();
        }

		/// <summary>
        /// Not intended for public use
		/// </summary>
        public DateTime ActivationChangeTime { get; internal set; }
		/// <summary>
				/// Not intended for public use
		/// </summary>
		public override bool Active { get => base.Active;
			// Stamps local time after the base setter runs, including the deactivation done in
			// Dispose.
			set { base.Active = value; ActivationChangeTime = DateTime.Now; }
		}
	/// <summary>
	/// Not intended for public use
	/// </summary>
        public bool IsModifiedSinceCodeGen(Class c)
		{
			return _readOnlyFilterCache.IsModifiedSinceCodeGen(c);
		}
		public DateTime TouchedTime
		{
			// Updated by every write through the filter cache except writes to features tagged
			// DoNotPersist.
			get { return _readOnlyFilterCache._touchedTime; }
		}
		public DateTime TouchedTimeSomethingBelongingToRuntimeTypes
		{
			// Advances only for writes that count as type system changes, that is, writes to
			// classes of the four modeling packages that the delegate or the tagged-value rule
			// does not exempt.
			get { return _readOnlyFilterCache._touchedTimeSomethingBelongingToRuntimeTypes; }
		}
	/// <summary>
												/// Not intended for public use
	/// </summary>
		public DateTime LastSpanTouchedTime { get; set; }
		public void SetTouchedTimeSomethingBelongingToRuntimeTypes(DateTime dt)
		{
			_readOnlyFilterCache._touchedTimeSomethingBelongingToRuntimeTypes = dt;
		}

		/// <summary>
		/// Not to be used throughout generated code - only for tests because the locators in HashSet are mutable after the query
		/// </summary>
        public bool IsInvalidated(Eco.Cache.Locator l)
		{
			// Holds every locator written through the filter cache since the last
			// ClearAllInvalidated.
			return _touchedHash.Contains(l);
		}
		public void ClearAllInvalidated()
		{
			_touchedHash.Clear();
		}
		/// <summary>
		/// Builds a separate set, so writes recorded after the call do not show up in the result.
		/// </summary>
		public HashSet<Locator> InvalidatedCopy() {
			var res = new HashSet<Locator>();
			foreach(var l in _touchedHash)
				res.Add(l);
			return res;
		}
		public int InvalidatedPeekCount()
		{
			return _touchedHash.Count;
		}

		private System.ComponentModel.Container components = null;
		/// <summary>
		/// Filled by ReadOnlyFilterCache.SetCurrentValue; entries leave it only through
		/// ClearAllInvalidated.
		/// </summary>
		internal HashSet<Locator> _touchedHash = new HashSet<Locator>();

		/// <summary>
		/// Set true by the filter cache on the first write counted as a type system change, and
		/// cleared by ResetCodeGenDirtyFlag; the ModifiedSinceCodeGen property uses the checksum
		/// instead.
		/// </summary>
		private bool modifiedSinceCodeGen = false;
		/// <summary>
		/// Maps a file name to the package loaded from that file; any package reachable here,
		/// directly or as a root ancestor, is treated as read-only.
		/// </summary>
		private Dictionary<string, Package> referencedPackages = new Dictionary<string, Package>();
		/// <summary>
		/// Lazily filled by GetDatatypeByName; stale entries are dropped when looked up.
		/// </summary>
		private Dictionary<string, Datatype> cachedDataTypes = new Dictionary<string, Datatype>();
		public EcoModelLayerSpace(TypeDictionary dictionary, INewPackageGrabber newPackageGrabber) 
		{
			// Order matters: the filter captures the current FrontsidePolicy.Cache as its
			// NextCache before replacing it. Swapping these steps would chain the filter to
			// itself.
			_readOnlyFilterCache = new ReadOnlyFilterCache(this);
			_readOnlyFilterCache.NextCache = FrontsidePolicy.Cache;
			_readOnlyFilterCache.objectRepresentationProvider = FrontsidePolicy.ObjectRepresentationProvider;

			FrontsidePolicy.Cache = (ICache) _readOnlyFilterCache;

			InitializeComponent();

			if (dictionary != null) 
				EcoServiceProvider.RegisterEcoService(dictionary);
			if(newPackageGrabber != null)
				EcoServiceProvider.RegisterEcoService(newPackageGrabber);
			// Cache value changes are re-raised as ModelChanged through CacheValueChanged.
			DefaultCacheImpl.ValueChanged += this.CacheValueChanged;
			EcoServiceProvider.RegisterEcoService<Eco.Framework.IObjectRepresentationProvider>(FrontsidePolicy.ObjectRepresentationProvider);
			EcoServiceProvider.RegisterEcoService<IPackageHandler>(this); //self
			EcoServiceProvider.RegisterEcoService<IDatatypeCache>(this); //self
			// Goes through the event accessor below, so this rule for referenced packages is
			// registered on the filter cache, which raises it on each checked write.
			PackageReadOnly += PackageIsReadOnly;
		}


	/// <summary>
	/// When true, the filter cache skips both the read-only checks and the per-class code-gen
	/// flagging, but still records touched locators and times.
	/// </summary>
	public bool SkipMemberChecks
	{
		get => _readOnlyFilterCache.SkipMemberChecks;
		set => _readOnlyFilterCache.SkipMemberChecks = value;
	}

	public event EcoPackageReadonlyEventHandler PackageReadOnly
		{
			add { _readOnlyFilterCache.PackageReadOnly += value; }
			remove { _readOnlyFilterCache.PackageReadOnly -= value; }
		}
		public event EcoModelChangeEventHandler ModelChanged;
		/// <summary>
		/// Resolves the locator to its IObject and passes the property for the changed feature; the
		/// lookup runs even when ModelChanged has no subscribers.
		/// </summary>
		private void CacheValueChanged(Eco.Cache.Locator locator, Eco.UmlRt.IStructuralFeature feature)
		{
			Eco.ObjectRepresentation.IObject iobject = (Eco.ObjectRepresentation.IObject) FrontsidePolicy.ObjectRepresentationProvider.IObjectForLocator(locator);
			if (ModelChanged != null)
				ModelChanged(this, new EcoModelChangeEventArgs(iobject.Properties[feature]));
		}
		/// <summary>
		/// Not intended for public use
		/// </summary>
        public bool ModifiedSinceCodeGen
		{
			// True whenever the current checksum differs from the stored one, so it is true before
			// the first reset if a checksum exists, and false when both are null.
			get
			{ return GetTypeSystemProvider()?.TypeSystem?.CheckSum != _checkSumLastCodeGen; }
		}
		public bool ModifiedSinceSaveStart
		{
			get { return _ModifiedSinceSaveStart; }
		}
		/// <summary>
		/// Not intended for public use
		/// </summary>
        public int AsyncSaveQueue { get; set; }
		/// <summary>
		/// Not intended for public use
		/// </summary>
        public void SaveStarted()
		{
			// After this, any write sets the flag again, so ModifiedSinceSaveStart shows whether
			// the model changed once the save began.
			_ModifiedSinceSaveStart = false;
		}
		/// <summary>
		/// Not intended for public use
		/// </summary>
        public bool IgnoreCodeGenWarnings { get; set; }
		/// <summary>
		/// Not intended for public use
		/// </summary>
        public void SerializeAllSkipUndo(MemoryStream ms) {
			// Omits undo data so the stream holds only model state.
			EcoSpaceSerializationConfig config = new EcoSpaceSerializationConfig();
			config.SerializeUndo = false;
			config.CacheMode = EcoSpaceSerializationConfig.CacheSerializationMode.CacheSnapshot;  //Very important, never serialize changed cache
			base.Serialize(ms, config);
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				// Deactivating first also stamps ActivationChangeTime before components and the
				// base space are torn down.
				Active = false;
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
		private static ITypeSystemService c_TypeSystemProvider;
		/// <summary>
		/// Built at most once per process with double-checked locking on the type object; every
		/// later call returns the same service.
		/// </summary>
		public static ITypeSystemService GetTypeSystemService()
		{
			if (c_TypeSystemProvider == null) {
				lock (typeof (EcoModelLayerSpace)) {
					if (c_TypeSystemProvider == null)
						c_TypeSystemProvider = DefaultEcoSpace.MakeTypeService(typeof (EcoModelLayerSpace));
				}
			}
			return c_TypeSystemProvider;
		}
		protected override ITypeSystemService GetTypeSystemProvider () {
			return GetTypeSystemService();
		}


		/// <summary>
		/// Throws InvalidOperationException when the space is inactive; an entry is null if an
		/// extent member's AsObject is not a Package.
		/// </summary>
		public Package[] AllPackages
		{
			get
			{
				if (!this.Active)
					throw new InvalidOperationException(ModelLayerStringRes.sModelLayerEcoSpacenotactive);
				IObjectList pl = Extents.AllInstances(typeof(Eco.ModelLayer.Package));
				Package[] res = new Package[pl.Count];
				for (int i = 0; i < pl.Count; i++)
					res[i] = (pl[i].AsObject as Package);
				return res;
			}
		}
		
		/// <summary>
		/// Generic form of AllPackages with the same inactive check and the same null entries on a
		/// failed as-cast.
		/// </summary>
		public T[] AllInstances<T>()  where  T:class,IObjectProvider
		{
			if (!this.Active)
				throw new InvalidOperationException(ModelLayerStringRes.sModelLayerEcoSpacenotactive);
			IObjectList pl = Extents.AllInstances(typeof(T));
			T[] res = new T[pl.Count];
			for (int i = 0; i < pl.Count; i++)
				res[i] = (pl[i].AsObject as T);
			return res;
		}

		/// <summary>
		/// Keeps the packages with no owning Package_, in extent order; throws like AllPackages
		/// when inactive.
		/// </summary>
		public Package[] TopLevelPackages {
			get {
				Package[] packages = AllPackages;
				ArrayList retList = new ArrayList();
				foreach(Package package in packages) 
					if (package.Package_ == null)
						retList.Add(package);
				Package[] retPL = new Package[retList.Count];
				retList.CopyTo(retPL);
				return retPL;
			}
		}

		/// <summary>
		/// Overwrites any package already stored under the same file name.
		/// </summary>
		public void AddReferencedPackage(string fileName, Package p)
		{
			referencedPackages[fileName] = p;
		}

		/// <summary>
		/// Inverts the map to package name and file name; null packages are skipped, and when two
		/// files hold packages with the same name, only the first one met in dictionary enumeration
		/// is kept.
		/// </summary>
		public Dictionary<string, string> GetReferencePackageNamesAndFileDict()
		{
			Dictionary<string, string> dict = new Dictionary<string, string>();
			foreach (KeyValuePair<string, Package> kvp in referencedPackages)
			{
				if (kvp.Value!=null && !dict.ContainsKey(kvp.Value.Name))
					dict.Add(kvp.Value.Name, kvp.Key);
			}
			return dict;
		}

		/// <summary>
		/// Throws KeyNotFoundException for an unknown file name; besides dropping the mapping, it
		/// deletes the package object from the space.
		/// </summary>
		public void RemoveReferencedPackage(string fileName)
		{
			var p = referencedPackages[fileName];
			referencedPackages.Remove(fileName);
			p.AsIObject().Delete();
		}

		/// <summary>
		/// Drops the mapping without deleting the package, so it stops being read-only and stays in
		/// the model. The break is required because removing an entry while the foreach continues
		/// would make the enumerator throw.
		/// </summary>
		public void AdoptReferencedPackage(Package p)
		{
			foreach (KeyValuePair<string, Package> o in referencedPackages)
			{
				if (o.Value == p)
				{
					referencedPackages.Remove(o.Key);
					break;
				}
			}
		}

		/// <summary>
		/// Throws KeyNotFoundException if the old name is unknown, and ArgumentException if the new
		/// name is already mapped.
		/// </summary>
		public void ChangeLocationReferencedPackage(string oldfileName, string newfilename)
		{
			var p = referencedPackages[oldfileName];
			referencedPackages.Remove(oldfileName);
			referencedPackages.Add(newfilename, p);
		}

		/// <summary>
		/// Returns the live key collection, so it reflects later changes, and changing the map
		/// while enumerating it throws.
		/// </summary>
		public IEnumerable<string> ReferencedPackageFileNames()
		{
			return referencedPackages.Keys;
		}

		public Package GetReferencedPackageByFileName(string fileName)
		{
			if (referencedPackages.ContainsKey(fileName))
				return referencedPackages[fileName];
			else
				return null;
		}

		public bool IsReferencedPackage(Package p)
		{
			return referencedPackages.ContainsValue(p) || IsSubPackageToReferencedPackage(p);
		}

		/// <summary>
		/// Walks Package_ up to the root and tests only the root. For example, with R referenced
		/// and nesting R &gt; S &gt; T, T goes to S, then to R, which has no owner and is in the
		/// map, so the result is true.
		/// </summary>
		public bool IsSubPackageToReferencedPackage(Package p)
		{
			if (p == null)
				return false;
			else if (p.Package_ == null)
			{
				return referencedPackages.ContainsValue(p);
			}
			else
			{
				return IsSubPackageToReferencedPackage(p.Package_);
			}
		}

		/// <summary>
		/// Only ever sets true, so it never clears a true set by another handler.
		/// </summary>
		private void PackageIsReadOnly(object sender, EcoPackageReadonlyEventArgs e)
		{
			if (IsReferencedPackage(e.Package))
				e.IsReadOnly = true;
		}

		/// <summary>
		/// Compares the object's service provider with this space's by reference; null yields
		/// false.
		/// </summary>
		public bool ObjectBelongsToEcoSpace(IEcoObject obj)
		{
			return obj != null && obj.AsIObject().ServiceProvider == EcoServiceProvider;
		}

		/// <summary>
		/// Storing the current checksum makes ModifiedSinceCodeGen false until the type system
		/// checksum changes again.
		/// </summary>
		public void ResetCodeGenDirtyFlag()
		{
			modifiedSinceCodeGen = false;
			_checkSumLastCodeGen = GetTypeSystemProvider()?.TypeSystem?.CheckSum;
		}

		/// <summary>
		/// A cached hit is checked again: if the datatype has been renamed or deleted, it is
		/// dropped. On a miss, the whole cache is refilled from all Datatype instances, where the
		/// last instance with a given name wins. Returns null if no datatype has the name; a null
		/// name makes the dictionary throw.
		/// </summary>
		public Datatype GetDatatypeByName(string name)
		{
			Datatype datatype = null;
			if (cachedDataTypes.TryGetValue(name, out datatype))
			{
				if (datatype.Name != name || datatype.AsIObject().Deleted)
				{
					datatype = null;
					cachedDataTypes.Remove(name);
				}
			}
			if (datatype == null)
			{
				foreach (Datatype dt in Extents.AllInstances<Datatype>())
					cachedDataTypes[dt.Name] = dt;
				cachedDataTypes.TryGetValue(name, out datatype);
			}
			return datatype;
		}

		public class ReadOnlyFilterCache:ChainedCacheBase
		{
			internal IObjectRepresentationProvider objectRepresentationProvider;
			bool skipMemberChecks;
			public bool SkipMemberChecks {
				get => skipMemberChecks;
				set => skipMemberChecks = value;
			}

			public event EcoPackageReadonlyEventHandler PackageReadOnly;

			/// <summary>
			/// Every handler sees the same args, so the result is whatever the last handler that
			/// wrote IsReadOnly left; with no subscribers it is false.
			/// </summary>
			bool PackageIsReadonly(Package p)
			{
				if (PackageReadOnly != null)
				{
					EcoPackageReadonlyEventArgs args = new EcoPackageReadonlyEventArgs(p);
					PackageReadOnly(this, args);
					return args.IsReadOnly;
				}
				else
					return false;
			}
			
			/// <summary>
			/// Throws InvalidOperationException only when the member's owner sits in a read-only
			/// package and AllowedToModifyInReadonlyPackage refuses it.
			/// </summary>
			private void BeforeSetMember(IProperty member, object value)
			{
				if (skipMemberChecks)
					return;
				Package p = Package.GetOwningPackage(member.Owner as IObjectInstance);
				if (p != null && PackageIsReadonly(p))
				{
					if (!AllowedToModifyInReadonlyPackage(member))
					{
						throw new InvalidOperationException(ModelLayerStringRes.sAttempToModifyReferredPackage);
					}
				}
			}
			
			/// <summary>
			/// Writes to association ends touching PlacedState on either side are allowed.
			/// Otherwise only multi-valued, non-composite ends may change, so adding a link is
			/// permitted while attributes and single-valued ends are refused. For example, setting
			/// a single-valued Participant on an element of a referenced package returns false, and
			/// the caller throws.
			/// </summary>
			protected virtual bool AllowedToModifyInReadonlyPackage(IProperty member) {
				IAssociationEnd role = member.StructuralFeature as IAssociationEnd;
				if (role != null) {
					//special case for code gen during initialization - since sort method creates runtime instances
					if(role.Owner.ObjectType.Name=="PlacedState")//restricted use by code gen
						return true;
					if (role.OppositeEnd != null && role.OppositeEnd.Owner != null && role.OppositeEnd.Owner.ObjectType != null && role.OppositeEnd.Owner.ObjectType.Name == "PlacedState")
						return true;
					return role != null && !role.Multiplicity.IsSingle && role.Aggregation != Eco.UmlRt.AggregationKind.Composite;
				}
				return false;
			}
			
			public void ResetModifiedClasses()
			{
				modifiedClasses.Clear();
			}

			public bool IsModifiedSinceCodeGen(Class c)
			{
				return modifiedClasses.Contains(c);
			}

			/// <summary>
			/// Marks the owning class; renaming (feature "Name") also marks each class at the
			/// opposite end of its association ends. When the member belongs to an association,
			/// each participant and the association class are marked instead.
			/// </summary>
			private void FlagCodeGenDirty(IProperty member)
			{
				if (skipMemberChecks)
					return;
				Class c = Package.GetOwningElement<Class>(member.Owner as IObjectInstance);
				if (c != null)
				{

					modifiedClasses.Add(c);

					if (member.StructuralFeature.Name == "Name")
					{
						foreach (AssociationEnd ae in c.AssociationEnd) {
							modifiedClasses.Add(ae.OtherEnd.Participant);
						} 
					}
				}
				Association a = Package.GetOwningElement<Association>(member.Owner as IObjectInstance);
				if (a != null)
				{
					foreach (AssociationEnd ae in a.AssociationEnd)
						if (ae.Participant != null)
							modifiedClasses.Add(ae.Participant);
					if(a.Class != null)
						modifiedClasses.Add(a.Class);
				}
			}

			/// <summary>
			/// When set and returning true for the written object, a write to a modeling-package
			/// class is not counted as a type system change.
			/// </summary>
			public Func<IObject, bool> DelegateReturnTrueIfSkipFlaggingTypeSystemInvalidate { get; set; }

			public override void SetCurrentValue(Locator l, IStructuralFeature structuralFeature, object value) 
			{
				// Features tagged DoNotPersist bypass everything below: no touch records, no
				// read-only checks, no dirty flags.
				if(structuralFeature.TaggedValues.ValueForTagBoolean("DoNotPersist",false)){
					//special hack to preserve part to spans over save/open and not trigger codegen - needs to be more explicit
					base.SetCurrentValue(l, structuralFeature, value);
					return;
				}

				_touchedTime = DateTime.Now;
				ecoSpace._touchedHash.Add(l);
				ecoSpace._ModifiedSinceSaveStart=true;
				IClassifier fOwner = structuralFeature.Owner;
				bool skipTypeSystemInvalidate = false;
				// Writes to a tagged value are attributed to the class of the element it tags, so
				// the package test below uses that class's package.
				if (fOwner == _taggedvalue) {
					var ioi = objectRepresentationProvider.IObjectForLocator(l);
					var owner = ((TaggedValue) ioi.AsObject).ModelElement;
					if (owner == null) {
						//seems like this should not happen, but did while populating User class, should probably be investigated better
						skipTypeSystemInvalidate = true;
					}
					if(owner!=null && owner.AsIObject()!=null)
						fOwner = owner.AsIObject().UmlClass;
				}
				IPackage fpackage = fOwner.Package;
				// True when the written class belongs to one of the four modeling packages; such
				// writes count as type system changes unless exempted below.
				bool skipVersion =  fpackage == corePackage || fpackage == modelManagementPackage || fpackage == extensionMechPackage || fpackage == stateMachinePackage;
				if (skipVersion && !skipTypeSystemInvalidate) {
					//fudge that hopefully is banal enough to not be a bother - hacking away since codegen takes a long time
					if (DelegateReturnTrueIfSkipFlaggingTypeSystemInvalidate != null && DelegateReturnTrueIfSkipFlaggingTypeSystemInvalidate(objectRepresentationProvider.IObjectForLocator(l))) {
						//light activity
						skipTypeSystemInvalidate = true;
					}
				}
				//fudge for wcf that sets preserve span, added to common so save process not conplicated by info to corefro
				if ((objectRepresentationProvider.IObjectForLocator(l).UmlClass.Name == "Span")) {
					// A rename of a Span is always counted as a type system change, even if the
					// delegate exempted it.
					ecoSpace.LastSpanTouchedTime = DateTime.Now;
					if(skipTypeSystemInvalidate &&structuralFeature.Name == "Name")
						skipTypeSystemInvalidate = false;
				}
				if (skipVersion && !skipTypeSystemInvalidate)
					_touchedTimeSomethingBelongingToRuntimeTypes = DateTime.Now;
				// Set only once until ResetCodeGenDirtyFlag; becoming dirty also re-enables
				// code-gen warnings.
				if (!ecoSpace.modifiedSinceCodeGen) {
					if (skipVersion && !skipTypeSystemInvalidate)
					{
						ecoSpace.modifiedSinceCodeGen = true;
						ecoSpace.IgnoreCodeGenWarnings = false;
					}
				}
				IProperty iProperty = objectRepresentationProvider.IObjectForLocator(l).Properties[structuralFeature];
				BeforeSetMember(iProperty, value);
				// Ignores double writes whose change is under one millionth of the new value. For
				// example, 100.0 to 100.00005 gives a difference of 0.00005, below 0.0001, so the
				// value is not written, though the touch records above are already updated.
				if (structuralFeature.Type_.ObjectType == typeof(double) && this.GetCurrentValue( l, structuralFeature) is double && value is double)
				{
					double x = (double)this.GetCurrentValue( l, structuralFeature);
					double y = (double)value;
					double diff = Math.Abs(x - y);
					double rel = Math.Abs(y / 1000000);
					if (diff < rel)
						return;
				}

				// An association end change also alters the opposite end on the new target and the
				// old target, so both are checked against read-only packages.
				if (iProperty.StructuralFeature.FeatureType == FeatureType.AssociationEnd)
				{
					IAssociationEnd oppositerole  = ((IAssociationEnd) structuralFeature).OppositeEnd;
					if (value is Eco.Cache.Locator)
					{
						IProperty opositproperty = objectRepresentationProvider.IObjectForLocator((Eco.Cache.Locator) value).Properties[oppositerole];
						BeforeSetMember(opositproperty, l);
					}
					object oldValue = NextCache.GetCurrentValue( l, structuralFeature) as Eco.Cache.Locator;
					if(oldValue != null)
					{
						IProperty opositproperty = objectRepresentationProvider.IObjectForLocator( (Eco.Cache.Locator) oldValue).Properties[oppositerole];
						BeforeSetMember(opositproperty,null);
					}
				}
				// Flagging both before and after the write marks the classes linked by the old
				// value and by the new value.
				if (iProperty.StructuralFeature.FeatureType == FeatureType.AssociationEnd)
					FlagCodeGenDirty(iProperty);
				base.SetCurrentValue( l, structuralFeature, value);
				FlagCodeGenDirty(iProperty);
			}

			readonly IEcoTypeSystem typeSystem;
			readonly IStructuralFeature isNavigableFeature;
			readonly IStructuralFeature associationEndFeature;
			readonly IStructuralFeature subclassesFeature;
			readonly IStructuralFeature triggerFeature;
			readonly IStructuralFeature participantFeature;
			readonly IStructuralFeature associationFeature;
			/// <summary>
			/// These four package references decide which writes count as type system changes.
			/// </summary>
			readonly IPackage corePackage;
			readonly IPackage stateMachinePackage;
			readonly IPackage extensionMechPackage;
			readonly IPackage modelManagementPackage;
			private readonly IClass _taggedvalue;


			readonly EcoModelLayerSpace ecoSpace;

			internal DateTime _touchedTime;
			internal DateTime _touchedTimeSomethingBelongingToRuntimeTypes;

			/// <summary>
			/// Classes whose generated code is out of date; cleared by ResetModifiedClasses.
			/// </summary>
			HashSet<Class> modifiedClasses = new HashSet<Class>();

			/// <summary>
			/// Reads ecoSpace.TypeSystem, so the type system must already be available when the
			/// space constructs this cache.
			/// </summary>
			public ReadOnlyFilterCache(EcoModelLayerSpace ecoSpace) 
			{
				this.ecoSpace = ecoSpace;
				typeSystem = ecoSpace.TypeSystem;
				IClass associationEndClass  = typeSystem.GetClassByType(typeof(AssociationEnd));
				isNavigableFeature = associationEndClass.AllStructuralFeatures.GetItemByName("IsNavigable");
				participantFeature = associationEndClass.AllStructuralFeatures.GetItemByName("Participant");
				IClass classClass = typeSystem.GetClassByType(typeof(Class));
				associationEndFeature = classClass.AllStructuralFeatures.GetItemByName("AssociationEnd");
				subclassesFeature = classClass.AllStructuralFeatures.GetItemByName("Subclasses");
				associationFeature = associationEndClass.AllStructuralFeatures.GetItemByName("Association");
				IClass methodClass = typeSystem.GetClassByType(typeof(Method));
				triggerFeature = methodClass.AllStructuralFeatures.GetItemByName("Trigger");
				corePackage = classClass.Package;
				IClass stateMachineClass = typeSystem.GetClassByType(typeof(StateMachine));
				stateMachinePackage = stateMachineClass.Package;
				IClass tagdedValueClass = typeSystem.GetClassByType(typeof(TaggedValue));
				_taggedvalue = tagdedValueClass;
				extensionMechPackage = tagdedValueClass.Package;
				IClass packageClass = typeSystem.GetClassByType(typeof(Package));
				modelManagementPackage = packageClass.Package;
			}

		}
	}
}
