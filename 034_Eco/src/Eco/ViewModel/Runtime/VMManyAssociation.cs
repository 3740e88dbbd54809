/*
 * Keeps a view-model list of VMClass rows in step with a multi-valued expression evaluated for one
 * owner row. HandleDeriveAndSubscribe, or PSExpressionRefresh for server-side expressions, stores
 * the result in _element and hands it to UpdateList. UpdateList compares the new elements with the
 * previous ones, reuses existing rows, and turns the difference into Add, Remove, Move or Reset
 * notifications on m_ItemList. It then reconciles the current and selected OCL variables with the
 * new rows. Offline, the IList members edit m_ItemList directly; online they throw. The generic
 * subclass adds a typed IList<T> view, and NullElement is the placeholder element behind the
 * optional null row.
 */
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Diagnostics;
using Eco.Handles;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;
using Eco.Services;
using Eco.Subscription;
using Eco.UmlRt;
using Eco.UmlCodeAttributes;
using System.Linq;
using System;
using NorviRen.SharedInterfaces.WebAssembly;

// ReSharper disable once CheckNamespace
namespace Eco.ViewModel.Runtime {
 public class VMManyAssociation : VMAbstractMember, IList, INotifyCollectionChanged, IVMManyAssociationIntf {
  /// <summary>
  /// Decides where a placeholder row for valueForNullRow goes: nowhere, before the elements or
  /// after them. On a null or empty result, any mode other than None yields just the placeholder.
  /// </summary>
  private NullRowMode _nullRowMode;
  /// <summary>
  /// Creates row objects for elements; when it is null, InternalAddElement adds nothing and the
  /// list stays empty.
  /// </summary>
  private VMClassDescriptor _descriptorofitems;
  /// <summary>
  /// Current row used only while offline; online the current row is held in an OCL variable of the
  /// view model.
  /// </summary>
  private VMClass _offlineCurrent;
  /// <summary>
  /// Incremented on each UpdateList entry. If it has moved by the time the finally block runs,
  /// UpdateList was re-entered during the diff, for example from a CollectionChanged handler, and
  /// the outer call rebuilds the list.
  /// </summary>
  int _reentrycheckcursor;

    IVMClassIntf IVMManyAssociationIntf.this[int index]
    {
        get => this[index];
    }

    /// <summary>
    /// Latest evaluated result; the rebuild after re-entry reads it again rather than the argument
    /// it was given.
    /// </summary>
    IElement _element;

  /// <summary>
  /// Maps each element of the last evaluation to its row. UpdateList replaces the whole dictionary
  /// instead of clearing it, so the previous one can serve as a pool of rows to reuse.
  /// </summary>
  protected Dictionary<IElement,VMClass> m_AllElementDictionary= new Dictionary<IElement, VMClass>();
  /// <summary>
  /// Element order of the last evaluation, placeholder included; Elements returns this list itself.
  /// </summary>
  protected List<IElement> m_AllElementOrder= new List<IElement>();
  /// <summary>
  /// Rows as bound consumers see them; edited one step at a time so that each edit matches exactly
  /// one CollectionChanged event.
  /// </summary>
  protected List<VMClass> m_ItemList= new List<VMClass>();
  /// <summary>
  /// The same instance is passed on every update, so the dictionary finds it again and the
  /// placeholder row is reused.
  /// </summary>
  protected IElement valueForNullRow= new NullElement();
  internal string eNotSupportedMessage="Not supported in online mode, act on domain objects directly instead, VM will follow";

  public VMManyAssociation()
  {
  }

  public VMManyAssociation(VMClass owner, string name,string expression,NullRowMode nullRowMode, VMClassDescriptor descriptorofitems) : base(owner, name,expression)
  {
   _nullRowMode = nullRowMode;
   _descriptorofitems = descriptorofitems;
   InitSubscription();
  }

  /// <summary>
  /// Reconfigures an existing instance for online use with the same steps as the constructor.
  /// </summary>
  internal void TurnIntoOnline(VMClass owner, string name, string expression, NullRowMode nullRowMode, VMClassDescriptor descriptorofitems)
  {
   TurnIntoOnline(owner, name, expression);
   _nullRowMode = nullRowMode;
   _descriptorofitems = descriptorofitems;
   InitSubscription();
  }

    /// <summary>
    /// EnsureUptoDate runs first so that a pending re-derive is applied before the row is read.
    /// </summary>
    public VMClass this[int index] {
   get {
    EnsureUptoDate();
    return m_ItemList[index];
   }
  }

  public int Count {
   get {
    EnsureUptoDate();
    return m_ItemList.Count;
   }
  }

  /// <summary>
  /// Online, reading and writing both go through the OCL variable named by the detail association;
  /// setting null stores a null element.
  /// </summary>
  public VMClass vCurrent {
   get {
    if(IsOffline) return _offlineCurrent;
    return Owner.GetvCurrentVMClassFromViewModelClass(ViewModelColumn.DetailAssociation);
   }
   set {
    if(IsOffline) {
     _offlineCurrent= value;
     return;
    }

    IElement element = null;
    if(value!=null)
     element = value.Element;
    Owner.ViewModelClass.ViewModel.SetOclVariableValueFromName(ViewModelColumn.DetailAssociation.NameOfCurrentVariable_Ocl(), element);
   }
  }

  /// <summary>
  /// Frees every row known from the last evaluation before the base cleanup; m_ItemList itself is
  /// left as it is.
  /// </summary>
  public override void CleanForFree(bool softAsWhenLeafIsRemovedFromList)
  {
   foreach (VMClass vmClass in m_AllElementDictionary.Values)
    vmClass.CleanForFree(softAsWhenLeafIsRemovedFromList);
   m_AllElementDictionary.Clear();
   m_AllElementOrder.Clear();
   base.CleanForFree(softAsWhenLeafIsRemovedFromList);
  }

  public VMClassDescriptor Descriptorofitems { get { return _descriptorofitems; } }

  /// <summary>
  /// Example: old rows [A,B,C] and new order [C,A]. The insert loop adds nothing and empties the
  /// pool except B. B is removed at index 1, leaving [A,C]. The move loop then fixes index 1 by
  /// moving A from 0 to 1, giving [C,A].
  /// </summary>
  private void UpdateList(IElement element)
  {
   _reentrycheckcursor++;
   int cur = _reentrycheckcursor;
   try {
    // The old maps become the reuse pool; surviving entries are taken out of it, so whatever
    // remains at the end is the rows to free.
    Dictionary<IElement, VMClass> oldAllElementDictionary = m_AllElementDictionary;
    List<IElement> oldAllElementOrder = m_AllElementOrder;

    m_AllElementDictionary = new Dictionary<IElement, VMClass>(ElementEqualHash.GenericEqualityComparer);
    m_AllElementOrder = new List<IElement>();

    IElementCollection ec = element as IElementCollection;
    // A null result or an empty collection both count as nothing to show.
    if (element == null || (ec != null && ec.Count == 0)) {
     if (_nullRowMode != NullRowMode.None)
      InternalAddElement(oldAllElementDictionary, valueForNullRow);
    }
    else {
     if (_nullRowMode == NullRowMode.Beginning)
      InternalAddElement(oldAllElementDictionary, valueForNullRow);
     foreach (IElement o in ec) {
      InternalAddElement(oldAllElementDictionary, o);
     }
     if (_nullRowMode == NullRowMode.End)
      InternalAddElement(oldAllElementDictionary, valueForNullRow);
    }
    // When no rows remain, one Reset replaces individual removals, and every old row is then freed
    // and dropped from the owner's dirty tracking.
    if (m_AllElementDictionary.Count == 0 && m_ItemList.Count != 0) {
     lock (m_ItemList)
      m_ItemList.Clear();
     SignalCollectionChanged(null, NotifyCollectionChangedAction.Reset, -1, -1);
     foreach (VMClass elemToRemove in oldAllElementDictionary.Values) {
      if (Owner != null)
       Owner.MaintainListOfChildVMClassesThatHasDirtyMembersRemove(elemToRemove);
      elemToRemove.CleanForFree(true);
     }
     return;
    }
    // Fast path for a single append. If every current row equals, by reference, the row at the
    // same position in the new order, only the last one is new. Example: [A,B] becoming [A,B,C]
    // gives one Add of C at index 2.
    if (m_AllElementDictionary.Count == oldAllElementDictionary.Count + 1) {//one element added
     lock (m_ItemList) {
      bool same = true;
      for (int i = 0; i < m_ItemList.Count; i++) {
       if (!ReferenceEquals(m_ItemList[i], m_AllElementDictionary[m_AllElementOrder[i]])) {
        same = false;
        break;
       }
      }
      if (same) {
       int x = m_AllElementOrder.Count() - 1;
       m_ItemList.Add(m_AllElementDictionary[m_AllElementOrder[x]]);
       SignalCollectionChanged(m_AllElementDictionary[m_AllElementOrder[x]], NotifyCollectionChangedAction.Add, x, -1);
       return;
      }
     }
    }
    // Elements missing from the old map are inserted at their new index, each with its own Add
    // event; elements already present are removed from the pool.
    for (int i = 0; i < m_AllElementOrder.Count; i++) {
     lock (m_ItemList) {
      IElement curs = m_AllElementOrder[i];
      if (!oldAllElementDictionary.ContainsKey(curs)) {
       m_ItemList.Insert(i, m_AllElementDictionary[curs]);
       SignalCollectionChanged(m_AllElementDictionary[curs], NotifyCollectionChangedAction.Add, i, -1);
      }
      else {
       oldAllElementDictionary.Remove(curs);
      }
     }
    }
    // Rows still in the pool are gone from the new result; each is removed with its current index,
    // then untracked and freed.
    foreach (VMClass elemToRemove in oldAllElementDictionary.Values) {
     lock (m_ItemList) {
      int idx = m_ItemList.IndexOf(elemToRemove);
      m_ItemList.RemoveAt(idx);
      SignalCollectionChanged(elemToRemove, NotifyCollectionChangedAction.Remove, idx, -1);
     }
     if (Owner != null)
      Owner.MaintainListOfChildVMClassesThatHasDirtyMembersRemove(elemToRemove);
     elemToRemove.CleanForFree(true);
    }

    //Move loop
    for (int i = m_AllElementOrder.Count() - 1; i >= 0; i--) {
     // Walks from the end, so every position to the right of i is already final. Each row out of
     // place is taken out and reinserted at i, and a Move event carries both its new and its old
     // index.
     var curnewel = m_AllElementDictionary[m_AllElementOrder[i]];
     if (m_ItemList.Count > i && ReferenceEquals(m_ItemList[i], curnewel))
      continue;

     lock (m_ItemList) {
      int i2 = m_ItemList.IndexOf(curnewel);
      if(i2!=-1)
       m_ItemList.RemoveAt(i2);

      // Reinserts only where i is a valid insert position for the shortened list.
      if (i <= m_ItemList.Count)
       m_ItemList.Insert(i, curnewel);
      SignalCollectionChanged(curnewel, NotifyCollectionChangedAction.Move, i, i2);
     }
    }

   }
   finally {
    // Re-entry detected: the incremental state may be inconsistent, so everything is cleared, a
    // Reset is raised and the list is rebuilt from the latest _element.
    if (cur != _reentrycheckcursor) {
     lock (m_ItemList)
      m_ItemList.Clear();
     m_AllElementDictionary.Clear();
     m_AllElementOrder.Clear();

     SignalCollectionChanged(null, NotifyCollectionChangedAction.Reset, -1, -1);
     UpdateList(_element);
    }
    else {
     EnsurevCurrentIsWithinAndIfNotOrNullDoFirst();
    }
   }
  }

  /// <summary>
  /// Runs only for columns with a named detail association and no pick list. If the current row is
  /// missing from the list, or there is none, the first row becomes current when rows exist and the
  /// column auto-selects. Otherwise a current value that was set is cleared. Finally, selected
  /// objects no longer in Elements are pruned.
  /// </summary>
  private void EnsurevCurrentIsWithinAndIfNotOrNullDoFirst()
  {
   if (!string.IsNullOrEmpty(ViewModelColumn?.DetailAssociation?.Name) && ViewModelColumn.PickListForColumn==null) {

    var curv = Owner.GetvCurrent(ViewModelColumn.DetailAssociation.RuntimeName);

    int cur = -1;
    bool hadcurrent = false;
    bool fireAgain = false;

    if (curv != null) {
     hadcurrent = true; //although not within list
     lock (m_ItemList)
      cur = m_ItemList.IndexOf(curv);
    }
    else {
     var ho = Owner?.ViewModelClass?.ViewModel?.GetOclVariableValueFromName(ViewModelColumn.DetailAssociation.NameOfCurrentVariable_Ocl());
     if (ho != null && ho.AsObject != null)
      hadcurrent = true;
    }

    // Both branches set fireAgain, so any current row not found in the list, including no current
    // row at all, triggers reselection.
    if (cur == -1 & hadcurrent)
     fireAgain = true;
    else if (cur == -1) {
     fireAgain = true;
    }

    bool currentChanged = false;

    if (fireAgain) {
     if (Count > 0 && (ViewModelColumn?.AutoSelectFirstRow() ?? false)) {
      this[0].Update_vCurrent_VariableToThis();
      currentChanged = true;
     }
     else {
      if(hadcurrent)
       Owner?.ViewModelClass?.ViewModel?.SetOclVariableValueFromName(this.ViewModelColumn.DetailAssociation.NameOfCurrentVariable_Ocl(), null);
     }
    }

    var selected =Owner?.ViewModelClass?.ViewModel?.GetOclVariableValueFromName(ViewModelColumn.DetailAssociation.NameOfSelectedVariable_Ocl()) as IObjectList ;
    if (selected!=null) {
     if (selected.Count >0) {
      // Iterates over a ToArray snapshot so that entries can be removed from the selection during
      // the loop.
      foreach (IObjectInstance sel in selected.ToArray()) { 
       var idx= Elements.IndexOf(sel);
       if(idx==-1)
        selected.Remove(sel);
      }
     }
     
     // The newly auto-selected first row joins the selection when its element is a domain object.
     if ((currentChanged && this[0].Element is IObject)) {
      selected.Add(this[0].Element as IObject);
     }
    }
   }
  }

  /// <summary>
  /// Raises Count and Item[] property changes, then builds the args for the action: Move with new
  /// and old index, Add and Remove with one index, Reset with none. Any other action throws.
  /// </summary>
  private void SignalCollectionChanged(VMClass vmc,NotifyCollectionChangedAction action, int newpos, int oldpos)
  {
   OnPropertyChanged("Count");
   OnPropertyChanged("Item[]");
   if (CollectionChanged != null) {
    NotifyCollectionChangedEventArgs args;
    if (action == NotifyCollectionChangedAction.Move)
     args = new NotifyCollectionChangedEventArgs(action,vmc,newpos,oldpos);
    else if (action == NotifyCollectionChangedAction.Reset)
     args = new NotifyCollectionChangedEventArgs(action);
    else if (action == NotifyCollectionChangedAction.Add ||
     action == NotifyCollectionChangedAction.Remove) {
     args = new NotifyCollectionChangedEventArgs(action,vmc,newpos);
    }
    else throw new Exception("NotifyCollectionChangedAction not supported");

    // ReSharper disable once PossibleNullReferenceException
    var handler = CollectionChanged;
    if (handler != null) {
     // Handlers are invoked one by one, so a throwing handler does not stop the rest. With
     // display-queue auto-populate, a Reset is queued for later instead.
     foreach (NotifyCollectionChangedEventHandler nccevh in handler.GetInvocationList()) {
      try{
       nccevh(this, args);
      } catch {
       if (Owner.UseDisplayQueueDrivenAutoPopulate)
        new DisplayQueueThis(() => this.SignalCollectionChanged(vmc, NotifyCollectionChangedAction.Reset, -1, -1), this);
      }
     }

    }
   }
  }

  /// <summary>
  /// Reuses the old row for an equal element and creates one otherwise. A duplicate element gets a
  /// second entry in the order but shares a single row, and a null element throws.
  /// </summary>
  private void InternalAddElement(Dictionary<IElement, VMClass> oldDictionary, IElement el)
  {
   if(el==null)
    throw new Exception("VMClass InternalAddElement , el==null, why?");
   if (_descriptorofitems != null) {
    VMClass vic;
    if(!oldDictionary.TryGetValue(el,out vic))
     vic = _descriptorofitems.CreateInstance(Owner, el);
    m_AllElementDictionary[el] = vic;
    m_AllElementOrder.Add(el);
   }
  }

  /// <summary>
  /// Result of the last evaluation, after any pending re-derive has been applied.
  /// </summary>
  public IElement Element {
   get {
    EnsureUptoDate();
    return _element;
   }
  }

  /// <summary>
  /// Evaluates the expression on the owner's content with the owner's variables and subscribes, so
  /// changes lead to a re-derive. For PS expressions the previous element is kept, because
  /// PSExpressionRefresh fetches those. A missing owner content, a missing service or a NullElement
  /// content gives a null result.
  /// </summary>
  protected override void HandleDeriveAndSubscribe()
  {
   var vmc = Owner;
   if (vmc == null)
    return;

   IElement previousElement = _element;
   _element = null;
   IOclService os = EcoServiceHelper.GetOclService(vmc.Sp);
   if (vmc.Content!=null && os!=null && !(vmc.Content is NullElement))
   {
    if (ViewModelColumn.IsPSExpression) {
     vmc.EnsureViewModelCallBackEventsHookedup();
     _element = previousElement;
    }
    else {
     _element = os.EvaluateAndSubscribe(vmc.Content, vmc.Variables, Expression, Subs.AsISubscriber, Subs.AsISubscriber);
    }
   }
   else
    _element = null;
   UpdateList(_element);
   vmc.OnPropertyChanged(Name);
  }

  /// <summary>
  /// For a PS expression, the type service decides the call: a collection of classes is fetched
  /// with Execute, and anything else with GetValue. The recursion into each row's members then runs
  /// whether or not this column is a PS expression, so nested PS columns refresh too.
  /// </summary>
  internal override void PSExpressionRefresh()
  {
   if (ViewModelColumn.IsPSExpression) {
    _element = null;
    var os = EcoServiceHelper.GetOclPsService(Owner.Sp);
    if (Owner.Content != null && os != null && !(Owner.Content is NullElement)) {
     UmlRt.IClassifier olrt = null;
     if (Owner.Content != null)
      olrt = Owner.Content.UmlType;
     var os2 = EcoServiceHelper.GetOclPsTypeService(Owner.Sp);
// ReSharper disable PossibleNullReferenceException
     var ct = os2.ExpressionType(Expression, olrt, false, Owner.Variables);
// ReSharper restore PossibleNullReferenceException
     if (ct is ICollectionType col0 && col0.ElementType is IClass)
       _element = os.Execute(Owner.Content, Owner.Variables, Expression, -1, 0);
     else
       _element = os.GetValue(Owner.Content, Owner.Variables, Expression, -1, 0);
    } else
     _element = null;
    UpdateList(_element);
    Owner.OnPropertyChanged(Name);
   }
   foreach (VMClass vmClass in this) {
    foreach (VMAbstractMember vmAttr in vmClass.AsDictionary.Values)
     vmAttr.PSExpressionRefresh();
   }
  }

  /// <summary>
  /// Returns the live internal list, placeholder included; changing it changes this association's
  /// state.
  /// </summary>
  public List<IElement> Elements {
   get {
    EnsureUptoDate();
    return m_AllElementOrder;
   }
  }

  #region explicit impl
  public event NotifyCollectionChangedEventHandler CollectionChanged;
  #region Implementation of IEnumerable
  IEnumerator IEnumerable.GetEnumerator()
  {
   EnsureUptoDate();
   return m_ItemList.GetEnumerator();
  }
  #endregion

  /// <summary>
  /// Offline only: appends, marks the value as set locally and returns the new index. Online it
  /// throws because the list follows the domain objects.
  /// </summary>
  int IList.Add(object value)
  {
   if (IsOffline) {
    OfflineValueSet = true;
    m_ItemList.Add(value as VMClass);
    SignalCollectionChanged(value as VMClass, NotifyCollectionChangedAction.Add, m_ItemList.Count - 1, m_ItemList.Count - 1);
    return m_ItemList.Count - 1;
   }
   throw new Exception(eNotSupportedMessage);
  }

  /// <summary>
  /// Offline clear raises one Reset; rows are not freed here.
  /// </summary>
  void IList.Clear()
  {
   if (IsOffline) {
    OfflineValueSet = true;
    lock (m_ItemList)
     m_ItemList.Clear();
    SignalCollectionChanged(null, NotifyCollectionChangedAction.Reset, -1, -1);
    return;
   }

   throw new Exception(eNotSupportedMessage);
  }

  /// <summary>
  /// Uses the non-generic List comparison, so a value that is not a VMClass simply is not found.
  /// </summary>
  bool IList.Contains(object value)
  {
   EnsureUptoDate();
   IList il = m_ItemList;
   return il.Contains(value);
  }

  int IList.IndexOf(object value)
  {
   EnsureUptoDate();
   IList il = m_ItemList;
   return il.IndexOf(value);
  }

  void IList.Insert(int index, object value)
  {
   if (IsOffline) {
    OfflineValueSet = true;
    m_ItemList.Insert(index, value as VMClass);
    SignalCollectionChanged(value as VMClass, NotifyCollectionChangedAction.Add, index, index);
    return;
   }
   throw new Exception(eNotSupportedMessage);
  }

  bool IList.IsFixedSize
  {
   get { return false; }
  }

  /// <summary>
  /// Writable only offline, whereas the generic subclass's IsReadOnly returns true in both modes.
  /// </summary>
  bool IList.IsReadOnly
  {
   get {
    if(IsOffline)
     return false;

    return true;
   }
  }

  void IList.Remove(object value)
  {
   if (IsOffline) {
    OfflineValueSet = true;
    lock (m_ItemList) {
     // The index is read before removal so the event can report where the row was.
     int idx = ((IList)this).IndexOf(value);
     m_ItemList.Remove(value as VMClass);
     SignalCollectionChanged(value as VMClass, NotifyCollectionChangedAction.Remove, idx, idx);
    }
    return;
   }
   throw new Exception(eNotSupportedMessage);
  }

  void IList.RemoveAt(int index)
  {
   if (IsOffline) {
    OfflineValueSet = true;
    // The row is fetched before removal so the event can carry it.
    VMClass vc = ((IList)this)[index] as VMClass;
    m_ItemList.RemoveAt(index);
    SignalCollectionChanged(vc, NotifyCollectionChangedAction.Remove, index, index);
    return;
   }
   throw new Exception(eNotSupportedMessage);
  }

  object IList.this[int index]
  {
   get {
    EnsureUptoDate();
    return m_ItemList[index];
   }
   set {
    // The setter replaces the item by removing the old one and inserting the new one at the same index.
    EnsureUptoDate();
    ((IList)this).RemoveAt(index);
    ((IList)this).Insert(index, value);
   }

  }

  void ICollection.CopyTo(Array array, int index)
  {
   EnsureUptoDate();
   ICollection ic = m_ItemList;
   ic.CopyTo(array, index);
  }

  int ICollection.Count
  {
   get {
    EnsureUptoDate();
    return m_ItemList.Count;
   }
  }

  bool ICollection.IsSynchronized
  {
   get { return false; }
  }

  object ICollection.SyncRoot
  {
   get { return this; }
  }
  #endregion

  public override String ToString()
  {
   return GetAsTabSeparatedData();
  }

  /// <summary>
  /// Joins rows with CRLF and fields with tabs; for example, rows with fields a,b and c give
  /// "a\tb\r\nc".
  /// </summary>
  public string GetAsTabSeparatedData()
  {
   string stab = "";
   bool first = true;
   foreach (VMClass vmc in this) {
    if (!first)
     stab += "\r\n";
    stab += DoTabSep(vmc);
    first = false;
   }
   return stab;
  }

  /// <summary>
  /// Takes native-type attributes only, skipping vCurrent, vSelected, external-id and action
  /// members, then trims the trailing tab. A row whose only field is empty keeps its lone tab,
  /// since only lengths above one are trimmed.
  /// </summary>
  private string DoTabSep(VMClass row)
  {
   string ret = "";

   foreach (VMAbstractMember f in row.AsDictionary.Values) {
    if (f is VMNativeTypeAttribute) {
     if (f.MemberDescriptor.VMMemberKind == VMMemberKind.vCurrent) {
      continue;
     }
     if (f.MemberDescriptor.VMMemberKind == VMMemberKind.vSelected) {
      continue;
     }
     if (f.MemberDescriptor.VMMemberKind == VMMemberKind.Attribute_AsExternalId) {
      continue;
     }
     if (f.MemberDescriptor.VMMemberKind == VMMemberKind.Action) {
      continue;
     }
     ret += ((VMNativeTypeAttribute) f).GetValueForTabSep() + "\t";
    }
   }
   if (ret.Length > 1)
    ret = ret.Substring(0, ret.Length - 1);
   return ret;
  }

  /// <summary>
  /// First tries a dictionary lookup by IObject, then scans the rows comparing Content.AsObject by
  /// reference. With null input, the scan returns the first row whose content object is null, or
  /// null if there is none.
  /// </summary>
  public VMClass LookUpCorrespondingVMClass(IEcoObject ieo)
  {
   IObject io = null;
   object obj = null;
   if(ieo!=null){
    io = ieo.AsIObject();
    obj = io.AsObject;
   }
   EnsureUptoDate();
   if (io!=null && m_AllElementDictionary.TryGetValue(io, out var vc))
   {
    VMClass v = vc;
    return v;
   }

   foreach (VMClass vmClass in this)
   {
    if (vmClass.Content.AsObject == obj)
     return vmClass;
   }

   return null;
  }
 }


 /// <summary>
 /// Typed view over the same rows; changes are forwarded to the non-generic IList members, so the
 /// offline-only rules still apply.
 /// </summary>
 [PreserveAttribute(AllMembers = true, Conditional = true)]
 public class VMManyAssociation<T> : VMManyAssociation, IList<T>
  where T : VMClass
 {
  public VMManyAssociation()
  {
  }

  [PreserveAttribute(AllMembers = true, Conditional = true)]
  public VMManyAssociation(VMClass owner,string name,string expression, NullRowMode nullRowMode, VMClassDescriptor descriptorofitems) : base(owner,name, expression, nullRowMode, descriptorofitems)
  {
  }

  #region Implementation of ICollection<T>

  public void Add(T item)
  {
   ((IList) this).Add(item);
  }

  void ICollection<T>.Clear()
  {
   ((IList) this).Clear();
  }

  public bool Contains(T item)
  {
   EnsureUptoDate();
   IList il = m_ItemList;
   return il.Contains(item);
  }

  /// <summary>
  /// Copies through the VMClass collection, so the target array must be able to hold every row.
  /// </summary>
  public void CopyTo(T[] array, int arrayIndex)
  {
   EnsureUptoDate();
   ICollection<VMClass> cs = m_ItemList;
   cs.CopyTo(array, arrayIndex);
  }

  public bool IsReadOnly
  {
   get { return true; }
  }

  /// <summary>
  /// Reports success as a change in count; online the forwarded Remove throws instead.
  /// </summary>
  public bool Remove(T item)
  {
   int origCount = ((ICollection) this).Count;
   ((IList) this).Remove(item);
   return ((ICollection) this).Count != origCount;
  }

  #endregion

  #region Implementation of IEnumerable<T>


  /// <summary>
  /// Wraps the VMClass enumerator so that each row is returned as T.
  /// </summary>
  public IEnumerator<T> GetEnumerator()
  {
   EnsureUptoDate();
   return new ObjectEnumeratorAdapter<T>(m_ItemList.GetEnumerator());
  }
  #endregion

  #region Implementation of IList<T>
  int IList<T>.IndexOf(T item)
  {
   EnsureUptoDate();
   return m_ItemList.IndexOf(item);
  }

  void IList<T>.Insert(int index, T item)
  {
   ((IList) this).Insert(index, item);
  }

  void IList<T>.RemoveAt(int index)
  {
   ((IList) this).RemoveAt(index);
  }

  T IList<T>.this[int index]
  {
   get {
    EnsureUptoDate();
    return (T)m_ItemList[index];
   }
   set {
    EnsureUptoDate();
    ((IList)this)[index] = value;
   }
  }
  #endregion
 }

 /// <summary>
 /// Placeholder element for the null row. It equals only other NullElements, hashes to 0, and has a
 /// null AsObject and UmlType; most other members throw NotImplementedException.
 /// </summary>
 class NullElement : IElement, IElementProvider
 {
  public IElement CloneValue(bool readOnly)
  {
   throw new NotImplementedException();
  }

  public bool IsEqual(IElement element)
  {
   return element is NullElement;
  }

  public int GetIsEqualHashCode()
  {
   return 0;
  }

  public void Assign(IElement element)
  {
   throw new NotImplementedException();
  }

  public void SubscribeToValue(ISubscriber subscriber)
  {
   throw new NotImplementedException();
  }

  public void UnsubscribeFromValue(ISubscriber subscriber)
  {
   throw new NotImplementedException();
  }

  event EventHandler IElement.ValueChanged
  {
   add => _ValueChangedEvent += value;
   remove => _ValueChangedEvent -= value;
  }

  public ContentType ContentType
  {
   get { return ContentType.None; }
  }

  public IElementCollection GetAsCollection()
  {
   throw new NotImplementedException();
  }

  public bool Mutable
  {
   get { throw new NotImplementedException(); }
  }

  public bool ReadOnly
  {
   get { throw new NotImplementedException(); }
  }

  public bool IsProperty
  {
   get { throw new NotImplementedException(); }
  }

  public IClassifier UmlType
  {
   get { return null; }
  }

  public object AsObject
  {
   get { return null; }
   set { throw new NotImplementedException(); }
  }

  public T GetValue<T>()
  {
   throw new NotImplementedException();
  }

  public void SetValue<T>(T value)
  {
   throw new NotImplementedException();
  }

  public IList<T> GetAsIList<T>()
  {
   throw new NotImplementedException();
  }

  public IEcoServiceProvider ServiceProvider
  {
   get { throw new NotImplementedException(); }
  }

  public IElement Element
  {
   get { throw new NotImplementedException(); }
  }
  EventHandler _ValueChangedEvent;
 }
}
