/*
 * Wraps one IElement as a view-model node whose members (attributes, single and many associations)
 * are built from a VMClassDescriptor and kept in a name-keyed dictionary. Nested instances point
 * to an owning VMClass, and the service provider, external variables and offline flag are always
 * read from the root of that chain. An instance can start offline with no descriptor, collect
 * members created on demand by type, and later receive a descriptor that turns those same member
 * objects online in place. Content can only be set on the root; doing so resets the view model's
 * current-object variables and marks every member out of date. Members report themselves dirty
 * upward through owners into hash sets, and EnsureMembersAreUpToDate drains those sets recursively
 * and refreshes them.
 */
using Eco.Services;
using Eco.UmlRt;
using System;
using System.Collections.Generic;
using Eco.Handles;
using System.Threading;
using System.ComponentModel;
using System.Linq;
using NorviRen.SharedInterfaces.WebAssembly;
using Eco.ObjectRepresentation;
using Eco.UmlCodeAttributes;

namespace Eco.ViewModel.Runtime
{
	/// <summary>
	/// Besides change notification, the class supplies IDataErrorInfo text from the view-model
	/// column validations, and Dispose delegates to a full CleanForFree.
	/// </summary>
	public class VMClass : INotifyPropertyChanged, IDataErrorInfo,IElementProvider, IDisposable, NorviRen.SharedInterfaces.WebAssembly.IVMClassIntf
	{
		/// <summary>
		/// Only meaningful on the root: the Sp property returns the owner's provider whenever
		/// _ownedBy is set.
		/// </summary>
		private IEcoServiceProvider _sp;
		private IElement _content;
		private IExternalVariableList _variables;
		/// <summary>
		/// Null marks this instance as the root of its chain; CleanForFree also sets it to null.
		/// </summary>
		private VMClass _ownedBy;
		private VMClassDescriptor _vMClassDescriptor;
		private Dictionary<string, string> _Baggage;
		/// <summary>
		/// Holds the external id while offline; online the id is computed from Element instead.
		/// </summary>
		private string _offlineExternalId;
		private string _tupleId;



		#region IVMClass - implementaion for /compilable/NextGenClientAsm/CommonCSFiles/IVMClass.cs

		/// <summary>
		/// Uses the dictionary indexer directly, so an unknown name throws KeyNotFoundException,
		/// unlike this[string], which returns null.
		/// </summary>
		IVMAbstractMemberÍntf IVMClassIntf.GetMemberByName(string name)
		{
			return AsDictionary[name];
		}

		IViewModelClassIntf IVMClassIntf.ViewModelClass
		{
			get
			{
				return ViewModelClass;
			}
		}


		/// <summary>
		/// The property name as a constant, for code that has to refer to ThisAsExternalId by
		/// string.
		/// </summary>
		public const string ThisAsExternalId_nameOf = "ThisAsExternalId";

		/// <summary>
		/// Maps a view-model class name to its focused instance; created lazily and valid only on
		/// the root, because EnsureFocusDictionary throws otherwise.
		/// </summary>
		private Dictionary<string, VMClass> _focusDictionary;
		/// <summary>
		/// Keyed by member runtime name; filled from the descriptor, or lazily while offline;
		/// emptied by CleanForFree.
		/// </summary>
		private Dictionary<string, VMAbstractMember> _memberDictionary = new Dictionary<string, VMAbstractMember>();
		/// <summary>
		/// Members of this instance that reported themselves out of date; created lazily and locked
		/// on itself while it is read or changed.
		/// </summary>
		private HashSet<VMAbstractMember> _invalidMembers;
		/// <summary>
		/// Owned instances that have dirty members of their own, so the root can find dirty
		/// descendants without walking the whole tree.
		/// </summary>
		private HashSet<VMClass> _invalidChildVMClasses;
		/// <summary>
		/// Ensures the view-model event handlers are attached at most once per instance.
		/// </summary>
		private bool _ViewModelCallbackEventsHookedupDone;

		/// <summary>
		/// Set by CleanForFree; afterwards PropertyChanged is not raised, refreshes return at once
		/// and IfvCurrentInContext reports false.
		/// </summary>
		private bool _isCleaned = false;
		private bool _offline = false;

		/// <summary>
		/// Produces an offline instance with no descriptor, provider or content; members then exist
		/// only when GetMemberOfflineAware is called with a member type.
		/// </summary>
		public VMClass()
		{
			_offline = true;
		}

		[PreserveAttribute(true, true)] // To avoid deletion by the linker because otherwise, it will be removed while nothing referes to it.
		public VMClass(VMClassDescriptor vMClassDescriptor, IEcoServiceProvider sp, VMClass ownedby, IElement content, IExternalVariableList variables)
			: this(vMClassDescriptor, sp, ownedby, content, variables, true)
		{ }

		[PreserveAttribute(true, true)] // To avoid deletion by the linker because otherwise, it will be removed while nothing referes to it.
		public VMClass(VMClassDescriptor vMClassDescriptor, IEcoServiceProvider sp, VMClass ownedby, IElement content, IExternalVariableList variables, Boolean useDisplayQueueDrivenAutoPopulate)
		{
			this._vMClassDescriptor = vMClassDescriptor;
			this._sp = sp;
			this._content = content;
			this._variables = variables;
			UseDisplayQueueDrivenAutoPopulate = useDisplayQueueDrivenAutoPopulate;
			// For an owned instance the sp and variables arguments are replaced by the owner's
			// values, matching the Sp and Variables properties, which defer to the owner anyway.
			if (ownedby != null)
			{
				_ownedBy = ownedby;
				_sp = _ownedBy.Sp;
				_variables = _ownedBy.Variables;
			}
			InitVMClassFromDescriptor();

			if (OwnedBy == null) //we cant set content, if we set Content - and you are not the root object, it will raise exception
				Content = content; //performs auto populate
		}

		/// <summary>
		/// Acts only on the root. It finds the VM_Status single association and turns its modal
		/// OK-enable column member online with the given expression; nothing happens when VM_Status
		/// is missing or has no value.
		/// </summary>
		public void UpdateNameOfModalOkEnableExpression(string exp)
		{
			if (this.OwnedBy != null)
				return;
			var rs2 = this["VM_Status"] as VMSingleAssociation;
			if (rs2 != null && rs2.Value != null)
			{
				//Update value of OkEnableExpression in VM_Status
				(rs2.Value[ViewModelClass.ViewModel.NameOfModalOkEnableColumn] as VMNativeTypeAttribute).TurnIntoOnline(rs2.Value, this.ViewModelClass.ViewModel.NameOfModalOkEnableColumn, exp);
			}
		}

		public object Tag { get; set; }

		/// <summary>
		/// Created on first read, so callers never see null; CleanForFree clears the field, and the
		/// next read yields a new empty dictionary.
		/// </summary>
		public Dictionary<string, string> Baggage
		{
			get
			{
				// Hides part of Element
				if (_Baggage == null)
					_Baggage = new Dictionary<string, string>();
				return _Baggage;
			}
		}

		/// <summary>
		/// Returns the live member dictionary rather than a copy, so changes made through it alter
		/// this instance's member set.
		/// </summary>
		public Dictionary<string, VMAbstractMember> AsDictionary
		{
			get
			{ // Hides part of Element
				return _memberDictionary;
			}
		}

		/// <summary>
		/// This and the next two typed lookups return null both for an unknown name and for a
		/// member of another kind.
		/// </summary>
		public VMNativeTypeAttribute GetAttribute(string name)
		{ // Hides part of Element
			return this[name] as VMNativeTypeAttribute;
		}

		public VMSingleAssociation GetSingleAssociation(string name)
		{ // Hides part of Element
			return this[name] as VMSingleAssociation;
		}

		public VMManyAssociation GetManyAssociation(string name)
		{ // Hides part of Element
			return this[name] as VMManyAssociation;
		}

		/// <summary>
		/// Null when the class has no first-attribute column, when the member is missing, or when
		/// its value is null; otherwise the value's ToString text.
		/// </summary>
		public string FirstAttribute_ToUseAsPresentationInComboBoxes
		{ // Hides part of Element - generates use of dictionary
			get
			{
				VMNativeTypeAttribute a = FirstAttribute_Member;
				if (a != null)
				{
					if (a.Value != null)
						return a.Value.ToString();
				}
				return null;
			}
		}

		/// <summary>
		/// The column is chosen by the view-model class, and the member is looked up under that
		/// column's runtime name.
		/// </summary>
		public VMNativeTypeAttribute FirstAttribute_Member
		{
			get
			{
				var vc = ViewModelClass.FirstAttribute_Column;
				if (vc != null)
				{
					VMAbstractMember member = this[vc.RuntimeName];
					return member as VMNativeTypeAttribute;
				}
				return null;
			}
		}

		/// <summary>
		/// An unknown name yields null rather than throwing. The offline retry passes no member
		/// type, and GetMemberOfflineAware returns at once for a null type, so nothing is created
		/// on this path.
		/// </summary>
		public VMAbstractMember this[string member]
		{ // Hides part of Element
			get
			{
				VMAbstractMember result;
				if (AsDictionary.TryGetValue(member, out result))
					return result;
				else
				{
					if (IsOffline)
					{
						GetMemberOfflineAware(member, null);
						if (AsDictionary.TryGetValue(member, out result))
							return result;
					}
					return null;
				}
			}
		}

		/// <summary>
		/// A null vCurrent or vSelected attribute reads as boxed false so that it acts as a
		/// boolean. Unknown names and non-attribute members give null; any other attribute gives
		/// its raw value.
		/// </summary>
		public object Value(string member)
		{ // Protects code
			if (this[member] is VMNativeTypeAttribute)
			{
				VMNativeTypeAttribute b = this[member] as VMNativeTypeAttribute;
				if (b.Value == null && (b.MemberDescriptor.VMMemberKind == VMMemberKind.vCurrent || b.MemberDescriptor.VMMemberKind == VMMemberKind.vSelected))
					return false;
				return b.Value;
			}
			return null;
		}

		public VMClassDescriptor VMClassDescriptor
		{
			get
			{
				return _vMClassDescriptor;
			}
		}

		/// <summary>
		/// A plain dictionary lookup with no offline creation; member is null whenever false is
		/// returned.
		/// </summary>
		public bool TryGetValue(string name, out VMAbstractMember member)
		{
			if (AsDictionary.TryGetValue(name, out member))
			{
				return true;
			}
			else
			{
				member = null;
				return false;
			}
		}

		protected object GetMemberOfflineAware(string memberName, Type vMMemberType)
		{
			return GetMemberOfflineAware(memberName, vMMemberType, null);
		}

		/// <summary>
		/// With a null type nothing is created. When the name is missing or maps to null, an online
		/// instance throws, while an offline one creates the member through the type's
		/// parameterless constructor, sets its owner, stores it and seeds it with initialValue. An
		/// existing offline member is seeded again only while it reports no offline value, so a
		/// later call cannot overwrite a value already held.
		/// </summary>
		protected object GetMemberOfflineAware(string memberName, Type vMMemberType, object initialValue)
		{
			//init without descriptor is for forms not in viewmodel
			if (vMMemberType == null)
				return null;
			if (!_memberDictionary.ContainsKey(memberName) || _memberDictionary[memberName] == null)
			{
				if (!IsOffline) throw new Exception("Unknown member in VMClass " + memberName);
				var m = Activator.CreateInstance(vMMemberType) as VMAbstractMember;
				m.Owner = this;
				if (!_memberDictionary.ContainsKey(memberName))
					_memberDictionary.Add(memberName, m);
				else
					_memberDictionary[memberName] = m;

				_memberDictionary[memberName].SetInitialOfflineValue(initialValue);
			}
			//for new in EcoSpace - handle setting initial values when we are offline and memeber was created then
			if (IsOffline && !_memberDictionary[memberName].HasOfflineValue)
				_memberDictionary[memberName].SetInitialOfflineValue(initialValue);
			return _memberDictionary[memberName];
		}
		#endregion

		/// <summary>
		/// Creates or converts one member per descriptor entry of three families: many association,
		/// single association, and the five native kinds (attribute, external-id attribute,
		/// vCurrent, vSelected, combobox presentation). Entries of any other kind get no member. An
		/// entry whose key is already present must be offline to be converted; otherwise Add throws
		/// on the duplicate key.
		/// </summary>
		private void InitVMClassFromDescriptor()
		{
			// An offline form without a descriptor keeps whatever members were created on demand.
			if (_vMClassDescriptor == null)
				return;

			foreach (var item in _vMClassDescriptor)
			{
				if (item.Value.VMMemberKind == VMMemberKind.ManyAssociation)
				{
					// Converting the existing offline object keeps the same instance in the
					// dictionary, so anything already holding it sees the online version.
					if (_memberDictionary.ContainsKey(item.Key) && _memberDictionary[item.Key].IsOffline)
					{
						(_memberDictionary[item.Key] as VMManyAssociation).TurnIntoOnline(this, item.Key, item.Value.Expression, item.Value.NullRowModeIfManyAssociation, item.Value.TargetDescriptorForAssociation);
					}
					else
					{
						VMManyAssociation vma = item.Value.TargetDescriptorForAssociation.CreateInstanceOfVMManyAssociation(this, item.Key, item.Value.Expression, item.Value.NullRowModeIfManyAssociation);
						_memberDictionary.Add(vma.Name, vma);
					}
				}
				else if (item.Value.VMMemberKind == VMMemberKind.SingleAssociation)
				{
					if (_memberDictionary.ContainsKey(item.Key) && _memberDictionary[item.Key].IsOffline)
					{
						(_memberDictionary[item.Key] as VMSingleAssociation).TurnIntoOnline(this, item.Key, item.Value.Expression, item.Value.ReadOnly, item.Value.TargetDescriptorForAssociation);
					}
					else
					{
						var vm = new VMSingleAssociation(this, item.Key, item.Value.Expression, item.Value.ReadOnly, item.Value.TargetDescriptorForAssociation);
						_memberDictionary.Add(vm.Name, vm);
					}
				}
				else if (item.Value.VMMemberKind == VMMemberKind.Attribute || item.Value.VMMemberKind == VMMemberKind.Attribute_AsExternalId || item.Value.VMMemberKind == VMMemberKind.vCurrent || item.Value.VMMemberKind == VMMemberKind.vSelected || item.Value.VMMemberKind == VMMemberKind.ComboboxPresentation)
				{
					if (_memberDictionary.ContainsKey(item.Key) && _memberDictionary[item.Key].IsOffline)
					{
						(_memberDictionary[item.Key] as VMNativeTypeBase).TurnIntoOnline(this, item.Key, item.Value.Expression, item.Value.ReadOnly, item.Value.MemberType);
					}
					else
					{
						VMNativeTypeBase vt;
						// Collection-typed members become VMNativeTypeCollection<T> built by
						// reflection, where T is the element's CLR type, or object when there is
						// none; for example, a collection of strings gives
						// VMNativeTypeCollection<string>. This path passes neither ReadOnly nor
						// the metric/imperial flag.
						if (item.Value.MemberType != null && item.Value.MemberType.ClassifierType == ClassifierType.Collection)
						{
							//create dynamic type = VMNativeTypeCollection<element type>
							var collectionType = ((item.Value.MemberType as ICollectionType));
							Type elementType = collectionType.ElementType.ObjectType;
							if (elementType == null)
								elementType = typeof(object);
							var gentype = typeof(VMNativeTypeCollection<>).GetGenericTypeDefinition().MakeGenericType(new Type[] { elementType });
							vt = (VMNativeTypeBase)Activator.CreateInstance(gentype, this, item.Key, item.Value.Expression, item.Value.MemberType);
						}
						else
						{
							vt = new VMNativeTypeAttribute(this, item.Key, item.Value.Expression, item.Value.ReadOnly, item.Value.MemberType);
							// Only plain, non-collection attributes receive the metric/imperial
							// conversion flag from the descriptor.
							vt.MetricImperialConversion = item.Value.HasMetricImperialConversion;
						}
						_memberDictionary.Add(vt.Name, vt);
					}
				}
			}
		}

		/// <summary>
		/// Recurses to the root, so every instance in a chain shares the root's provider.
		/// </summary>
		public IEcoServiceProvider Sp
		{
			get
			{
				if (_ownedBy != null) return _ownedBy.Sp;
				return _sp;
			}
		}
		/// <summary>
		/// A child is offline exactly when its root is; MarkAsOffline on a child therefore has no
		/// visible effect.
		/// </summary>
		public bool IsOffline
		{
			get
			{
				if (_ownedBy != null) return _ownedBy.IsOffline;
				return _offline;
			}
		}
		/// <summary>
		/// Offline, the stored string is returned; online, the external id service maps Element to
		/// an id, with null when Element is not an IObject. The setter accepts values only offline
		/// and throws online.
		/// </summary>
		public String ThisAsExternalId
		{
			get
			{
				if (IsOffline)
					return _offlineExternalId;
				IObject o = Element as IObject;
				return o == null ? null : Sp.GetExternalIdService().IdForObject(o);
			}
			set
			{
				if (IsOffline)
					_offlineExternalId = value;
				else
					throw new Exception("Can only set External id on Offline objects, for online you simply change the content.");
			}
		}



		public VMClass OwnedBy
		{
			get
			{
				return _ownedBy;
			}
		}

		/// <summary>
		/// Follows _ownedBy recursively until it reaches the instance that has no owner.
		/// </summary>
		public VMClass RootVMClass
		{
			get
			{
				if (_ownedBy == null)
					return this;
				return _ownedBy.RootVMClass;
			}
		}

		public IEcoObject Maintainer
		{
			get
			{
				if (Element == null)
					return null;
				return Element.AsIObject();
			}
		}

		/// <summary>
		/// Goes through the root check in UpdateContent, so assigning Content on an owned instance
		/// throws.
		/// </summary>
		public IElement Content
		{
			get
			{
				return _content;
			}

			set
			{
				UpdateContent(value, false);
			}
		}

		/// <summary>
		/// Finds the member of the owner named after this class's root column, i.e. the association
		/// this instance hangs under; null for the root or when the owner lacks it.
		/// </summary>
		public VMAbstractMember RootVMMember
		{
			get
			{
				if (ViewModelClass != null)
				{
					if (ViewModelClass.RootColumn != null)
					{
						VMAbstractMember vMAbstractMember;
						if (OwnedBy != null)
							if (OwnedBy.TryGetValue(ViewModelClass.RootColumn.RuntimeName, out vMAbstractMember))
								return vMAbstractMember;
					}
				}
				return null;
			}
		}

		/// <summary>
		/// Same as the Content setter but skips the root check, so it also works on owned
		/// instances.
		/// </summary>
		public void SetContentEvenIfThisIsNotRoot(IElement content)
		{// Break rule!
			UpdateContent(content, true);
		}

		/// <summary>
		/// Root only. When the space changes, a fresh VMClass is built from the named view model,
		/// and its variables and descriptor are adopted; rerunning InitVMClassFromDescriptor then
		/// turns members created offline into online ones. The offline flag is cleared before
		/// Content = null, because UpdateContent needs the new Sp to create the typed null
		/// reference. Passing the current space does nothing.
		/// </summary>
		protected void SetEcoSpace(string viewmodelName, EcoSpace es, GetVMClassTypeDelegate creator)
		{
			if (OwnedBy != null)
				throw new Exception("You cannot set the ecospace of a owned VMClass - only for the viewmodels root VMClass");
			if (_sp != es)
			{
				_sp = es;
				var vc = ViewModelHelper.CreateFromViewModel(viewmodelName, es, null, creator);
				_variables = vc._variables;
				_vMClassDescriptor = vc._vMClassDescriptor;
				InitVMClassFromDescriptor();
				if (IsOffline)
				{
					_offline = false;
					UseDisplayQueueDrivenAutoPopulate = true;
				}
				Content = null;
			}
		}

		/// <summary>
		/// Null content is replaced by a typed null reference for the view-model class, so Content
		/// is never null after this call. The root also publishes its object as the view model's
		/// RootObject; variables are re-read, the current-object variable is pointed here with
		/// downstream propagation, and every member is marked out of date.
		/// </summary>
		private void UpdateContent(IElement value, bool skipCheckOfBeingRoot)
		{
			if (value is IEcoObject)
				_sp = (value as IEcoObject).ServiceProvider();
			if (OwnedBy != null && !skipCheckOfBeingRoot)
				throw new Exception("You cannot set the content of a owned VMClass - only of the topmost parent");
			if (value == null)
				value = Sp.GetEcoService<IVariableFactoryService>().CreateTypedNullReference(VMClassDescriptor.ViewModelClass.IClass as IClass);
			_content = value;
			if (OwnedBy == null) VMClassDescriptor.ViewModelClass.ViewModel.RootObject = value as IEcoObject;
			_variables = VMClassDescriptor.ViewModelClass.ViewModel.GetIExternalVariableList();
			Update_vCurrent_VariableToThis();

			foreach (var member in _memberDictionary.Values)
			{
				member.MarkOutOfDate();
			}
		}

		/// <summary>
		/// Like Sp, always resolves to the root's list.
		/// </summary>
		public IExternalVariableList Variables
		{
			get
			{
				if (_ownedBy != null) return _ownedBy.Variables;
				return _variables;
			}
		}

		/// <summary>
		/// Null when there is no current instance for that class or it has no such member.
		/// </summary>
		public VMAbstractMember GetvCurrentMember(string vmcName, string memberName)
		{
			VMClass vcl = GetvCurrent(vmcName);
			if (vcl != null)
			{
				return vcl[memberName];
			}
			return null;
		}

		/// <summary>
		/// True only when the member's value is a boxed true; a missing instance, a missing member,
		/// a non-attribute member, null or false all give false.
		/// </summary>
		public bool GetvCurrentBoolValue(string vmcName, string memberName)
		{
			VMClass vcl = GetvCurrent(vmcName);
			if (vcl != null)
			{
				if (vcl[memberName] is VMNativeTypeAttribute)
				{
					object o = (vcl[memberName] as VMNativeTypeAttribute).Value;
					if (o is bool && (bool)o)
						return (bool)o;
				}
			}

			return false;
		}

		/// <summary>
		/// Substitutes a VMManyAssociationFAKE for a missing or non-list member instead of
		/// returning it as is.
		/// </summary>
		public VMManyAssociation GetvCurrentListMember(string vmcName, string listMemberName)
		{
			VMAbstractMember vab = GetvCurrentMember(vmcName, listMemberName);
			if (vab == null || !(vab is VMManyAssociation))
			{
				vab = new VMManyAssociationFAKE();
			}
			return vab as VMManyAssociation;
		}

		/// <summary>
		/// Null when no view model is attached. Any failure, including an unknown class name, is
		/// rethrown wrapped with the class and view-model names.
		/// </summary>
		public VMClass GetvCurrent(string vmcname)
		{
			if (ViewModelClass == null || ViewModelClass.ViewModel == null)
				return null;
			try
			{
				ViewModelClass vmc = ViewModelClass.ViewModel.AllViewModelClasses[vmcname];
				return GetvCurrent(vmc);
			}
			catch (Exception x)
			{
				throw new Exception("Trying to find viewmodel class " + vmcname + " in viewmodel " + ViewModelClass.ViewModel.Name,x);
			}
		}

		public VMClass GetvCurrent(ViewModelClass vmc)
		{
			return GetvCurrentVMClassFromViewModelClass(vmc);
		}

		
		/// <summary>
		/// Always resolved from the root. The current object comes from the class's OCL current
		/// variable, unwrapped from IVariable to IObject. A class without a root column is the root
		/// class itself. Otherwise the owning class's current instance is found recursively, and
		/// the root column is read there: a single association gives its value, and a many
		/// association is scanned for the item whose Content is the current object. Example: for B
		/// under column "Bs" of root A, A resolves to this, and root["Bs"] is scanned.
		/// </summary>
		public VMClass GetvCurrentVMClassFromViewModelClass(ViewModelClass vmc)
		{
			if (_ownedBy != null) return _ownedBy.GetvCurrentVMClassFromViewModelClass(vmc);

			IElement cobject = ViewModelClass.ViewModel.GetOclVariableValueFromName(vmc.NameOfCurrentVariable_Ocl());
			if (cobject is IVariable) //always var of IElement in Ecospace, pick up Object
			{
				object asObject = (cobject as IVariable).AsObject;
				if (asObject is IEcoObject)
					cobject = (asObject as IEcoObject).AsIObject();
			}

			if (vmc.RootColumn != null)
			{
				VMClass vcl = GetvCurrentVMClassFromViewModelClass(vmc.RootColumn.OwningDisplayClass);
				if (vcl != null)
				{
					VMAbstractMember member;
					// A missing column here means the descriptor and the view model disagree, and
					// it is reported as an exception rather than null.
					if (!vcl.AsDictionary.TryGetValue(vmc.RootColumn.RuntimeName, out member))
						throw new Exception("GetvCurrentVMClassFromViewModelClass issue: Column " + vmc.RootColumn.RuntimeName + " was not found in " + vmc.RuntimeName);


					if (member is VMManyAssociation)
					{
						VMManyAssociation vma = vcl.AsDictionary[vmc.RootColumn.RuntimeName] as VMManyAssociation;
						foreach (VMClass item in vma)
						{
							// == on the interface compares references, which is why the variable
							// was unwrapped to the IObject above.
							if (item.Content == cobject)
								return item;
						}
						return null;
					}
					else
					{
						return (member as VMSingleAssociation).Value;
					}
				}
				else
					return null;
			}
			else
			{
				return this;
			}
		}

		#region INotifyPropertyChanged Members

		internal void OnPropertyChanged(string propertyName)
		{
			OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
		}

		/// <summary>
		/// Suppressed once the instance is cleaned, so handlers never see a disposed node.
		/// </summary>
		protected virtual void OnPropertyChanged(PropertyChangedEventArgs e)
		{
			if (!IsCleanedForDelete && PropertyChanged != null)
			{
				PropertyChanged(this, e);
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		#endregion

		/// <summary>
		/// Root only. It stores or replaces the focused instance for the class name, points the
		/// current-object variable at it (a null value leaves the variable untouched) and raises
		/// "Focused_" plus the name.
		/// </summary>
		protected void SetFocus(string vmClassName, VMClass value)
		{// Hides part of Element - behaviour generated!
			EnsureFocusDictionary();

			if (!_focusDictionary.ContainsKey(vmClassName))
				_focusDictionary.Add(vmClassName, value);
			else
				_focusDictionary[vmClassName] = value;
			if (value != null) value.Update_vCurrent_VariableToThis();

			OnPropertyChanged("Focused_" + vmClassName);
		}

		private void EnsureFocusDictionary()
		{
			if (OwnedBy != null) throw new Exception("Only valid on root");
			if (_focusDictionary == null)
				_focusDictionary = new Dictionary<string, VMClass>();
		}

		/// <summary>
		/// Null when nothing has been focused for that class name yet.
		/// </summary>
		protected VMClass GetFocus(string vmClassName)
		{// Hides part of Element - behaviour generated!
			EnsureFocusDictionary();
			if (!_focusDictionary.ContainsKey(vmClassName))
				return null;
			else
				return _focusDictionary[vmClassName];
		}


		public void Update_vCurrent_VariableToThis()
		{
			Update_vCurrent_VariableToThis(true);
		}

		/// <summary>
		/// Compares the object in this class's current variable with Element's object. Setting
		/// false does nothing; setting true makes this instance current with downstream
		/// propagation.
		/// </summary>
		public bool IsCurrent
		{
			get
			{
				return ViewModelClass.ViewModel.GetOclVariableValueFromName(ViewModelClass.NameOfCurrentVariable_Ocl()).AsObject == Element.AsObject;
			}
			set
			{
				if (value)
					Update_vCurrent_VariableToThis(true);
			}
		}

		/// <summary>
		/// Writes Content into the class's current variable; with propagation, dependent classes
		/// then refresh their own current variables. Nothing happens while the descriptor, class or
		/// view model is missing.
		/// </summary>
		public void Update_vCurrent_VariableToThis(bool doDownStreamPropagation)
		{
			if (VMClassDescriptor != null && VMClassDescriptor.ViewModelClass != null && VMClassDescriptor.ViewModelClass.ViewModel != null)
			{
				VMClassDescriptor.ViewModelClass.ViewModel.SetOclVariableValueFromName(VMClassDescriptor.ViewModelClass.NameOfCurrentVariable_Ocl(), Content);
				if (doDownStreamPropagation)
					VMClassDescriptor.ViewModelClass.UpdateDownStreamvCurrents();
			}
		}

		/// <summary>
		/// The action runs against Content, identified by the class runtime name and the action
		/// name.
		/// </summary>
		public void ExecuteNamedAction(string name)
		{
			VMClassDescriptor.ViewModelClass.ViewModel.ExecuteAction(Content, VMClassDescriptor.ViewModelClass.RuntimeName, name);
		}

		public ViewModelClass ViewModelClass
		{
			get
			{
				if (VMClassDescriptor != null)
					return VMClassDescriptor.ViewModelClass;
				return null;
			}
		}

		/// <summary>
		/// False without a descriptor, for an unknown column, or for a column that is not an
		/// action. An action object answers through Enable, and its visibility output is discarded.
		/// Otherwise the enable value comes from the status instance's enable column: a bool, or a
		/// nullable bool with a value, is returned, and anything else gives false.
		/// </summary>
		public bool CanExecuteNamedAction(string name, bool updatevCurrentBeforeCheck)
		{
			if (VMClassDescriptor == null || VMClassDescriptor.ViewModelClass == null)
				return false;
			else
			{
				ViewModelColumn vcol = VMClassDescriptor.ViewModelClass.ColumnFromName(name);
				if (vcol != null && vcol.IsAction)
				{
					// Refreshing first makes enable expressions evaluate against this instance
					// rather than a previously current one.
					if (updatevCurrentBeforeCheck) Update_vCurrent_VariableToThis();

					if (vcol.GetAbstractAction() != null)
					{
						bool visible;
						bool ret = vcol.GetAbstractAction().Enable(ViewModelClass.ViewModel.EcoSpace, Element as IObject, ViewModelClass.ViewModel, out visible);
						return ret;

					}
					else
					{
						VMClass r = GetStatusVM();
						if (r != null)
						{
							var o = r.AsDictionary[vcol.NameOfEnabledColumnInRootHandle()] as VMNativeTypeAttribute;
							object res = o.Value;
							if (res is bool) return ((bool)res);
							else
								if (res is bool? && ((bool?)res).HasValue) return ((bool?)res).Value;
							return false;
						}
					}
				}
				return false;
			}
		}

		public bool GetReadOnly(string name, bool updatevCurrentBeforeCheck)
		{
			return GetReadOnly(VMClassDescriptor.ViewModelClass.ColumnFromName(name), updatevCurrentBeforeCheck);
		}

		/// <summary>
		/// False for a null column or an empty enable expression; otherwise the read-only column of
		/// the status instance is cast to bool. When no status instance exists, the result is
		/// false.
		/// </summary>
		public bool GetReadOnly(ViewModelColumn vcol, bool updatevCurrentBeforeCheck)
		{
			if (vcol != null)
			{
				if (updatevCurrentBeforeCheck)
					Update_vCurrent_VariableToThis();
				if (vcol.ExpressionForEnable != "")
				{
					VMClass r = GetStatusVM();
					if (r != null)
					{
						var o = (r.AsDictionary[vcol.NameOfReadOnlyColumnInRootHandle()]);
						return (bool)((o as VMNativeTypeAttribute).Value);
					}
					return false;
				}
			}
			return false;
		}

		public bool GetVisible(string name, bool updatevCurrentBeforeCheck)
		{
			return GetVisible(VMClassDescriptor.ViewModelClass.ColumnFromName(name), updatevCurrentBeforeCheck);
		}

		/// <summary>
		/// Mirrors GetReadOnly but defaults to true, both when there is no column or expression and
		/// when no status instance exists.
		/// </summary>
		public bool GetVisible(ViewModelColumn vcol, bool updatevCurrentBeforeCheck)
		{
			if (vcol != null)
			{
				if (updatevCurrentBeforeCheck)
					Update_vCurrent_VariableToThis();
				if (vcol.ExpressionForEnable != "")
				{
					VMClass r = GetStatusVM();
					if (r != null)
					{
						var o = (r.AsDictionary[vcol.NameOfVisibleColumnInRootHandle()] as VMNativeTypeAttribute);
						return (bool)o.Value;
					}
					return true;
				}
			}
			return true;
		}

		/// <summary>
		/// Walks to the root and returns the value of its single association named after the view
		/// model's status class; that value may be null.
		/// </summary>
		internal VMClass GetStatusVM()
		{
			VMClass owner = this;
			while (owner.OwnedBy != null) owner = owner.OwnedBy;
			var rr = (owner.AsDictionary[owner.ViewModelClass.ViewModel.StatusViewModelClass.RuntimeName] as VMSingleAssociation);
			return rr.Value;
		}

		/// <summary>
		/// Joins the messages of every failing validation across all columns; offline instances
		/// always report an empty string.
		/// </summary>
		string IDataErrorInfo.Error
		{
			get
			{
				string res = "";
				if (!IsOffline)
				{
					foreach (ViewModelColumn vcol in VMClassDescriptor.ViewModelClass.Columns)
					{
						AppendValidationErrorsToString(vcol, ref res);
					}
				}
				return res;
			}
		}

		/// <summary>
		/// Same as Error but for one column; an unknown column name gives an empty string.
		/// </summary>
		string IDataErrorInfo.this[string columnName]
		{
			get
			{
				string res = "";
				if (!IsOffline)
					AppendValidationErrorsToString(VMClassDescriptor.ViewModelClass.ColumnFromName(columnName), ref res);
				return res;
			}
		}

		/// <summary>
		/// A validation whose Check returns true contributes its Message, with messages separated
		/// by CRLF; two failures "A" and "B" give "A\r\nB".
		/// </summary>
		private void AppendValidationErrorsToString(ViewModelColumn vcol, ref string result)
		{
			if (vcol != null)
			{
				foreach (ViewModelValidation validation in vcol.ViewModelValidations.Values)
				{
					if (validation.Check())
					{
						if (result != "")
							result += "\r\n";
						result += validation.Message;
					}
				}
			}
		}

		/// <summary>
		/// Returns the same field as Content.
		/// </summary>
		public IElement Element
		{
			get
			{
				return _content;
			}
		}

		internal Boolean UseDisplayQueueDrivenAutoPopulate { get; set; }

		/// <summary>
		/// Adds the member once, then registers this instance in its owner's child set, which
		/// recurses up to the root, so the root's HasInvalidatedMembers sees dirt anywhere below.
		/// </summary>
		internal void MaintainListOfOutOfDateMembers(VMAbstractMember member)
		{
			if (_invalidMembers == null)
				_invalidMembers = new HashSet<VMAbstractMember>();
			lock (_invalidMembers)
			{
				if (!_invalidMembers.Contains(member))
					_invalidMembers.Add(member);
			}
			if (_ownedBy != null)
			{
				_ownedBy.MaintainListOfChildVMClassesThatHasDirtyMembers(this);
			}
		}

		/// <summary>
		/// Removes only the member; the owner's child set keeps this instance until the owner
		/// drains it.
		/// </summary>
		internal void MaintainListOfOutOfDateMembersRemove(VMAbstractMember member)
		{
			if (_invalidMembers != null)
			{
				lock (_invalidMembers)
				{
					_invalidMembers.Remove(member);
				}
			}
		}

		private void MaintainListOfChildVMClassesThatHasDirtyMembers(VMClass vMClass)
		{
			if (_invalidChildVMClasses == null)
				_invalidChildVMClasses = new HashSet<VMClass>();
			lock (_invalidChildVMClasses)
			{
				if (!_invalidChildVMClasses.Contains(vMClass))
					_invalidChildVMClasses.Add(vMClass);
			}
			if (_ownedBy != null)
			{
				_ownedBy.MaintainListOfChildVMClassesThatHasDirtyMembers(this);
			}
		}

		internal void MaintainListOfChildVMClassesThatHasDirtyMembersRemove(VMClass vMClass)
		{
			if (_invalidChildVMClasses != null)
			{
				lock (_invalidChildVMClasses)
				{
					_invalidChildVMClasses.Remove(vMClass);
				}
			}
		}

		public bool HasInvalidatedMembers()
		{
			if (_invalidMembers != null && _invalidMembers.Count > 0)
				return true;
			if (_invalidChildVMClasses != null && _invalidChildVMClasses.Count > 0)
				return true;
			return false;
		}

		/// <summary>
		/// leftdirty counts entries before the refresh, not after: three dirty members and one
		/// dirty child give 4. It returns 0 at once when the instance is cleaned or has no
		/// provider. The work is passed to the async support service, and inside it the thread
		/// culture is first set to the user culture when one is configured.
		/// </summary>
		public void EnsureMembersAreUpToDate(out int leftdirty)
		{
			leftdirty = 0;
			if (_isCleaned)
				return;
			if (Sp == null) return;
			if (_invalidMembers != null)
				leftdirty += _invalidMembers.Count;
			if (_invalidChildVMClasses != null)
				leftdirty += _invalidChildVMClasses.Count;
			if (leftdirty > 0)
			{
				EcoServiceHelper.GetAsyncSupportService(Sp).PerformTaskNowIfInAsyncThread(() =>
				{
					var culture = EcoServiceHelper.GetEcoService<INorviRenUITranslation>(Sp).UserCultureIfSet;
					if (!string.IsNullOrEmpty(culture))
					{
						// The CultureInfo constructor throws CultureNotFoundException for an
						// unrecognised culture name.
						var ci = new System.Globalization.CultureInfo(culture);
						if (ci != null)
						{
							System.Threading.Thread.CurrentThread.CurrentCulture = ci;
							System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
						}
					}

					// The set is copied and cleared under the lock, so members marked dirty while
					// refreshing are queued for the next pass instead of being lost.
					if (_invalidMembers != null)
					{
						VMAbstractMember[] arr;
						lock (_invalidMembers)
						{
							arr = _invalidMembers.ToArray();
							_invalidMembers.Clear();
						}
						foreach (var member in arr)
						{
							if (member.ViewModelColumn != null && member.ViewModelColumn.TaggedValues != null)
							{
								// Columns tagged for delayed fetch are skipped in this pass and
								// are not refreshed now.
								if (member.ViewModelColumn.TaggedValues.ValueForTagBoolean(EcoTaggedValues.DelayedFetch.Tag, false))
								{
									//we're not interested in the value of that column now but later - so we leave it dirty
									continue;
								}
							}

							member.EnsureUptoDate();
						}
					}

					if (_invalidChildVMClasses != null)
					{
						VMClass[] arr;
						lock (_invalidChildVMClasses)
						{
							arr = _invalidChildVMClasses.ToArray();
							_invalidChildVMClasses.Clear();
						}
						var postponed = new List<VMClass>();
						// Children that are current, or whose parent is current, are refreshed
						// first; the rest wait until after them.
						foreach (var item in arr)
						{
							if (item.IfvCurrentInContext() || IfvCurrentInContext())
							{
								item.EnsureMembersAreUpToDate(out _); //Recurse
							}
							else
								postponed.Add(item);
						}
						foreach (var item in postponed)
						{
							item.EnsureMembersAreUpToDate(out _);//Recurse
						}
					}

					// Fills an empty pick-list attribute with the pick list's first entry when its
					// column allows no null row and its expression does not affect persistent
					// data.
					foreach (var item in _memberDictionary.Values)
					{
						if (item is VMNativeTypeAttribute &&
								(item as VMNativeTypeAttribute).ViewModelColumn != null &&
								(item as VMNativeTypeAttribute).ViewModelColumn.ColumnForPickList != null &&
								(item as VMNativeTypeAttribute).Value == null)
						{
							if ((item as VMNativeTypeAttribute).ViewModelColumn.NullRowMode == NullRowMode.noNullrow && !(item as VMNativeTypeAttribute).ViewModelColumn.ExpressionWillEffectPersistentData)
							{
								if ((item as VMNativeTypeAttribute).PickList != null && (item as VMNativeTypeAttribute).PickList.Count > 0)
								{
									(item as VMNativeTypeAttribute).Value = (item as VMNativeTypeAttribute).PickList[0];
								}
							}
						}
					}
				});
			}
		}

		internal void MarkAsOffline()
		{
			_offline = true;
		}

		/// <summary>
		/// Replaces the descriptor and builds its members, turning members created offline into
		/// online ones in place.
		/// </summary>
		internal void InjectDescriptor(VMClassDescriptor vMClassDescriptor)
		{
			_vMClassDescriptor = vMClassDescriptor;
			InitVMClassFromDescriptor();
		}

		/// <summary>
		/// The flag is set before recursing so repeated calls stop at once; owned instances
		/// delegate, so only the root subscribes to the view-model events.
		/// </summary>
		internal void EnsureViewModelCallBackEventsHookedup()
		{
			if (_ViewModelCallbackEventsHookedupDone)
				return;
			_ViewModelCallbackEventsHookedupDone = true;
			if (OwnedBy != null)
				OwnedBy.EnsureViewModelCallBackEventsHookedup();
			else
			{
				ViewModelClass.ViewModel.OnPSExpressionRefresh += ViewModel_OnPSExpressionRefresh;
				ViewModelClass.ViewModel.OnGetGridDataAsTabSepDataForRootColumn += ViewModel_OnGetGridDataAsTabSepDataForRootColumn;
			}
		}

		/// <summary>
		/// Answers only for many-association columns this instance holds, and leaves ResultingData
		/// unchanged otherwise.
		/// </summary>
		private void ViewModel_OnGetGridDataAsTabSepDataForRootColumn(object sender, ViewModel.OnGetGridDataAsTabSepDataForRootColumnEventArgs e)
		{
			if (AsDictionary.ContainsKey(e.ColumnName) && AsDictionary[e.ColumnName] is VMManyAssociation)
				e.ResultingData = (AsDictionary[e.ColumnName] as VMManyAssociation).GetAsTabSeparatedData();
		}

		/// <summary>
		/// Forwards the view model's refresh to every member of this instance.
		/// </summary>
		private void ViewModel_OnPSExpressionRefresh(object sender, EventArgs e)
		{
			foreach (var item in AsDictionary.Values)
				item.PSExpressionRefresh();
		}

		public void Dispose()
		{
			CleanForFree(false);
		}

		/// <summary>
		/// Soft mode, used when a leaf is removed from a list, clears the current variable if it
		/// points here and cleans members softly but keeps the descriptor. Hard mode also, on the
		/// root, disposes the view model, and in both roots and children disposes the descriptor.
		/// Either way, references are released and the instance is marked cleaned.
		/// </summary>
		public void CleanForFree(bool softAsWhenLeafIsRemovedFromList)
		{
			// Unsubscribing reads ViewModelClass through the descriptor, so it has to happen
			// before the descriptor is released below.
			if (_ViewModelCallbackEventsHookedupDone)
			{
				ViewModelClass.ViewModel.OnPSExpressionRefresh -= ViewModel_OnPSExpressionRefresh;
				ViewModelClass.ViewModel.OnGetGridDataAsTabSepDataForRootColumn -= ViewModel_OnGetGridDataAsTabSepDataForRootColumn;
			}
			if (softAsWhenLeafIsRemovedFromList)
			{
				IfvCurrentInContextNullOutvCurrent();
			}

			// Members are cleaned before the dictionary is emptied, since afterwards they can no
			// longer be reached.
			foreach (var item in AsDictionary.Values)
			{
				item.CleanForFree(softAsWhenLeafIsRemovedFromList);
			}
			AsDictionary.Clear();

			if (!softAsWhenLeafIsRemovedFromList && _vMClassDescriptor != null)
			{
				if (_ownedBy == null && _vMClassDescriptor.ViewModelClass != null && _vMClassDescriptor.ViewModelClass.ViewModel != null)
				{
					_vMClassDescriptor.ViewModelClass.ViewModel.OnPSExpressionRefresh -= ViewModel_OnPSExpressionRefresh;
					_vMClassDescriptor.ViewModelClass.ViewModel.OnGetGridDataAsTabSepDataForRootColumn -= ViewModel_OnGetGridDataAsTabSepDataForRootColumn;
					_vMClassDescriptor.ViewModelClass.ViewModel.Dispose();
				}
				_vMClassDescriptor.Dispose();
			}
			_vMClassDescriptor = null;
			_Baggage = null;
			_content = null;
			_variables = null;
			if (_invalidMembers != null)
				_invalidMembers.Clear();
			if (_invalidChildVMClasses != null)
				_invalidChildVMClasses.Clear();

			_ownedBy = null;
			_isCleaned = true;
			_sp = null;
		}

		public Boolean IsCleanedForDelete
		{
			get
			{
				return _isCleaned;
			}
		}

		public void IfvCurrentInContextNullOutvCurrent()
		{
			if (IfvCurrentInContext())
				ViewModelClass.ViewModel.SetOclVariableValueFromName(ViewModelClass.NameOfCurrentVariable_Ocl(), null);
		}

		/// <summary>
		/// False after cleanup or when either side is null; otherwise it compares the objects
		/// behind the current variable and Element.
		/// </summary>
		public bool IfvCurrentInContext()
		{
			if (_isCleaned)
				return false;
			IElement v = ViewModelClass.ViewModel.GetOclVariableValueFromName(ViewModelClass.NameOfCurrentVariable_Ocl());
			if (v != null)
				if (Element != null)
					if (v.AsObject == Element.AsObject)
						return true;

			return false;
		}



		#region AUTOGEN - note, nothing written here by hand will survive!
		/// <summary>
		/// These strings hold the method names so callers can refer to the methods by name.
		/// </summary>
		public static string GetvCurrentMember_nameOf = "GetvCurrentMember";
		public static string GetvCurrentBoolValue_nameOf = "GetvCurrentBoolValue";
		public static string GetvCurrentListMember_nameOf = "GetvCurrentListMember";
		public static string GetvCurrent_nameOf = "GetvCurrent";
		#endregion
	}
}
