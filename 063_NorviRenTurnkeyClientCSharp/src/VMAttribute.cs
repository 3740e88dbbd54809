/*
 * Holds one named value of a view-model object on the client and keeps it in step with the server.
 * Server pushes arrive through ServerValueSet, which stores the value and queues the attribute in
 * the owner's ViewData for a delayed signal. UI writes go through the Value setter, which hands
 * the change to the owner for sending once the server has set this attribute at least once.
 * Presentation state such as visibility, read-only, style and label is read from sibling
 * attributes whose names add a suffix like _Visible. Each sibling found records this attribute as
 * a dependant, so its SignalChange also re-signals this one. Typed accessors convert the raw value
 * through GetValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Text;
using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Turnkey.ClientCSharp;
public class VMAttribute : IVMClassMember,IComponentDataHolder {
    private VMClassObject _owner;
    private object _value;
    /// <summary>
    /// Bumped by UI writes, by server writes that change the value and by SignalInvalidateFromUI;
    /// it is part of Checksum, so any such change gives a new checksum.
    /// </summary>
    private int _valueversion; //keep track of value changes, value changes + 1
    /// <summary>
    /// Only one subscriber is held; SubscribeTo replaces any earlier callback.
    /// </summary>
    private System.Action _callbackOnNotify;
    private IQueryable<IVMClassObject> _nestingListQueryable;
    /// <summary>
    /// Cache flags for IsCurrencyVar, filled on the first read and never recomputed.
    /// </summary>
    private bool _isCurrencyVarChecked;
    private bool _isCurrencyVar;
    private string _isCurrencyVarForNesting;

    /// <summary>
    /// Attributes whose presentation depends on this one, keyed by their hash code and held weakly
    /// so this map does not keep them alive; dead entries are pruned in SignalChange.
    /// </summary>
    private Dictionary<int, WeakReference<VMAttribute>> _dependantAttributes =
        new Dictionary<int, WeakReference<VMAttribute>>();

    /// <summary>
    /// Starts true so the first read of NestingListAsQueryable builds the cache.
    /// </summary>
    private bool _NestingListQueryableInvalid = true;

    public VMAttribute(VMClassObject owner, string name) {
        _owner = owner;
        Name = name;
    }

    public string Name { get; private set; }

    public string Label {
        get {
            // Reads only the sibling Name_Label, without the VM status fallback, and gives an
            // empty string when it is absent.
            var col = GetSubCol("_Label", false);
            if (col != null)
                return col.ValueAsString;
            return "";
        }
    }

    public object Value {
        get { return _value; }
        set {
            NewValueFromUI(value);
        }
    }

    /// <summary>
    /// Equal values are ignored, so setting the same value again neither bumps the version nor
    /// queues a send. ValueBacker and _value both take the new value at once. The attribute is
    /// queued for the server only after the server has set it once, and the lag number is passed to
    /// the owner unchanged.
    /// </summary>
    void NewValueFromUI(object value){
        if (Equals(_value, value))
            return;
        ValueBacker = value;
        _valueversion++;
        _value = value; // as is until we get something from server
        int lag = 100;
        //workaround for laggy ui, delete when com attribute support reached
        if (Name == "vSelected")
            lag = 30;
        //note: locally we do not want to signal back out
        //      we are signalling out already in the UI
        if (InitiatedFromServer)
            _owner.QueueUpdateToServer(Name, lag);
    }

    /// <summary>
    /// Set by ServerValueSet and never cleared in this class; it gates sending in NewValueFromUI
    /// and is part of Checksum.
    /// </summary>
    bool InitiatedFromServer { get; set; }

    private VMClassObject OwnerAsVMClassObject {
        get { return Owner as VMClassObject; }
    }

    /// <summary>
    /// Finds the sibling attribute that carries extra state for this one. For attribute Price on
    /// class Order with suffix _Visible, it first looks for Price_Visible on the owner, then, if
    /// fallback is allowed, for Order_Price_Visible in the ViewData's VM status map. A sibling that
    /// is found registers this attribute as its dependant, so reading any presentation property
    /// hooks up change propagation.
    /// </summary>
    VMAttribute GetSubCol(string extensionname, bool fallbacktoVMStatus) {
        VMAttribute r = null;
        if (OwnerAsVMClassObject.ContainsKey(Name + extensionname))
            r = OwnerAsVMClassObject[Name + extensionname];
        else {
            if (fallbacktoVMStatus) {
                var VMStatus = OwnerAsVMClassObject.ViewData
                    .GetVMStatus();
                var key = Owner.NameForVMClass + "_" + Name + extensionname;
                if (VMStatus != null && VMStatus.ContainsKey(key))
                    r = VMStatus[key];
            }
        }
        if (r != null) {
            // we are going to hook onto it
            r.AddDependantAttribute(this);
        }
        return r;
    }


    /// <summary>
    /// Joins view id, object id, value version, server flag and the presentation properties with *
    /// separators, so a change in any of them yields a different string. Reading it also calls
    /// GetSubCol for each presentation property and so registers dependants.
    /// </summary>
    public string Checksum {
        get {
            StringBuilder checksum = new StringBuilder();
            checksum.Append(OwnerAsVMClassObject.ViewData.VMClassIdMultiView.asString);
            checksum.Append("*");
            checksum.Append(Owner.IdForVMClassObject);
            checksum.Append("*");
            checksum.Append(_valueversion.ToString());
            checksum.Append("*");
            checksum.Append(InitiatedFromServer.ToString());
            checksum.Append("*");
            checksum.Append(ReadOnly.ToString());
            checksum.Append("*");
            checksum.Append(Visibility.ToString());
            checksum.Append("*");
            checksum.Append(Label.ToString());
            checksum.Append("*");
            checksum.Append(HelperText.ToString());
            checksum.Append("*");
            checksum.Append(Style.ToString());
            checksum.Append("*");
            return checksum.ToString();
        }
    }

    // used to send updated signall for image direct edit
    public void SignalInvalidateFromUI() {
        // Bumping the version changes Checksum even though the value itself is unchanged.
        _valueversion++;
        SignalChange();
    }

    /// <summary>
    /// Registers each attribute at most once by hash code; an existing entry is kept as it is.
    /// </summary>
    private void AddDependantAttribute(VMAttribute vMAttribute) {
        if (!_dependantAttributes.TryGetValue(vMAttribute.GetHashCode(), out var found))
            _dependantAttributes.Add(vMAttribute.GetHashCode(), new WeakReference<VMAttribute>(vMAttribute));
    }

    public bool Visibility {
        get {
            // Visible unless a _Visible sibling, on the owner or in VM status, reads false.
            var col = GetSubCol("_Visible", true);
            if (col != null)
                return col.ValueAsBool;
            return true;
        }
    }

    public bool ReadOnly {
        get {
            //workaround for laggy ui, delete when com attribute support reached
            if (Name == "vSelected")
                return false;
            // Read-only by default: with no _Enabled sibling this returns true, otherwise the
            // inverse of that sibling's flag.
            var col = GetSubCol("_Enabled", true);
            if (col != null)
                return !col.ValueAsBool;
            return true;
        }
    }

    public string Style {
        get {
            // Falls back to VM status like Visibility and gives an empty string when no sibling
            // exists.
            var col = GetSubCol("_Style", true);
            if (col != null)
                return col.ValueAsString;
            return "";
        }
    }

    public string HelperText {
        get {
            // No VM status fallback here, unlike Visibility and Style.
            var col = GetSubCol("_HelperText", false);
            if (col != null)
                return col.ValueAsString;
            return "";
        }
    }

    public string Placeholder {
        get {
            // Own-object sibling only; empty when it is absent.
            var col = GetSubCol("_Placeholder", false);
            if (col != null)
                return col.ValueAsString;
            return "";
        }
    }

    /// <summary>
    /// Looks up errors under the key Class.Attribute, for example Order.Price, and joins them with
    /// comma and space, so the errors Required and Too long become "Required, Too long". The result
    /// is empty when no errors are listed for that key.
    /// </summary>
    public string ErrorText {
        get {
            var o = Owner as VMClassObject;
            if (o != null && o.ViewData.DataErrors.DataErrors.TryGetValue(Owner.NameForVMClass + "." + Name,
                    out var errors)) {
                if (errors != null && errors.Count > 0) {
                    string l = "";
                    string s = "";
                    foreach (var error in errors) {
                        l = l + s + error;
                        s = ", ";
                    }
                    return l;
                }
            }
            return "";
        }
    }

    // backing value used by server updates      
    public object ValueBacker { get; internal set; }

    public IVMClassObject Owner {
        get { return _owner; }
    }

    public void SubscribeTo(System.Action callbackOnNotify) {
        if (_callbackOnNotify != callbackOnNotify) {
            _callbackOnNotify = callbackOnNotify;
        }
    }

    /// <summary>
    /// Notifies in order: the subscribed callback, the owner's cursored signal for this name, a
    /// repoint signal with the nesting name when this is a currency variable, and then every live
    /// dependant, recursively. The dependant map is copied before the loop because dead entries are
    /// removed while iterating.
    /// </summary>
    internal void SignalChange() {
        if (_callbackOnNotify != null)
            _callbackOnNotify();
        _owner.SignalChangeCursored(Name);
        //  Tell about nesting change if port became currency holder
        if (IsCurrencyVar) {
            _owner.SignalChangeCursoredRepoint( IsCurrencyVarForNesting()); //remind anyone listening about port being used
        }
        //recalculate other boolean controlling attributes
        foreach (var kvp in _dependantAttributes.ToList()) {
            if(kvp.Value.TryGetTarget(out var target))
               target.SignalChange();
            else
                _dependantAttributes.Remove(kvp.Key);
        }
    }

    /// <summary>
    /// Stores the server value in both _value and ValueBacker without going through NewValueFromUI,
    /// so nothing is sent back. Only a value that differs from ValueBacker, on an owner with
    /// ViewData, is added to the delayed signal set and bumps the version.
    /// </summary>
    internal void ServerValueSet(object realvalue) {
        var different = !Equals(ValueBacker, realvalue);
        ValueBacker = realvalue;
        _value = realvalue;
        InitiatedFromServer = true;
        if (_owner?.ViewData != null) {
            if (different) {
                _owner.ViewData.DelayedSignalsHashSet.Add(this);
                _valueversion++;
            }
        }
    }

    /// <summary>
    /// Called whenever the list behind NestingList changes, so the next NestingListAsQueryable read
    /// rebuilds the cache.
    /// </summary>
    public void NestingListQueryableInvalidate() {
        _NestingListQueryableInvalid = true;
    }

    /// <summary>
    /// Caches a queryable over the nesting list using a double-checked flag. The list it wraps is
    /// the copy GetNestingList returned at build time, so later list changes appear only after
    /// NestingListQueryableInvalidate.
    /// </summary>
    public IQueryable<IVMClassObject> NestingListAsQueryable {
        get {
            if (_NestingListQueryableInvalid) {
                lock (NestingList) {
                    if (_NestingListQueryableInvalid) {
                        _nestingListQueryable = NestingList.AsQueryable();
                        _NestingListQueryableInvalid = false;
                    }
                }
            }
            return _nestingListQueryable;
        }
    }

    public ICollection<IVMClassObject> NestingList {
        // Each read asks the owner again and, per GetNestingList, gets a fresh copy.
        get { return _owner.GetNestingList(Name); }
    }

    public string ValueAsString {
        get {
            // A null value becomes an empty string, so callers never see null.
            var str = GetValue<string>();
            if (str == null)
                return "";
            return str;
        }
        set { Value = value; }
    }

    public string AsIdWhenCombo {
        get {
            // When a Name_AsExternalId sibling exists, reads and writes go to it, and an empty id
            // reads as $null$, the marker ConvertString maps back to null. Otherwise the
            // attribute's own string value is used.
            var col = GetSubCol("_AsExternalId", false);
            if (col != null) {
                if (string.IsNullOrEmpty(col.ValueAsString))
                    return "$null$";
                return col.ValueAsString;
            }
            return ValueAsString;
        }
        set {
            var col = GetSubCol("_AsExternalId", false);
            if (col != null)
                col.Value = value;
            else
                Value = value;
        }
    }

    public int? ValueAsInt {
        get {
            // Goes through GetValue, so a null or empty value reads as null instead of failing.
            return GetValue<int?>();
        }
        set {
            Value = value;
        }
    }

    public double? ValueAsDouble {
        get {
            var double1 = GetValue<double?>();
            return double1;
        }
        set {
            Value = value;
        }
    }

    /// <summary>
    /// True when the value arrived from the server (or was set) as a number: ConvertString gives
    /// int, decimal or double for the numeric data types.
    /// </summary>
    public bool IsNumeric {
        get {
            return Value is int || Value is long || Value is short || Value is byte
                   || Value is decimal || Value is double || Value is float;
        }
    }

    public string NumericValueAsInvariantString {
        get {
            if (!IsNumeric)
                return "";
            // Formats with the invariant culture, so 1.5 is written as 1.5 whatever decimal
            // separator the local culture uses; the result is empty for non-numeric values.
            return Convert.ToString(Value, System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public DateTime? ValueAsDateTime {
        get {
            var out2 = GetValue<DateTime?>();
            return out2;
        }
        set {
            Value = value;
        }
    }

    public bool ValueAsBool {
        get {
            // Non-nullable, so a null or empty value reads as false.
            bool r = GetValue<bool>();
            return r;
        }
        set {
            Value = value;
        }
    }

    public bool? ValueAsBoolNullable {
        get {
            bool? r = GetValue<bool?>();
            return r;
        }
        set {
            Value = value;
        }
    }


    private string IsCurrencyVarForNesting() {
        return _isCurrencyVarForNesting;
    }

    public bool IsCurrencyVar {
        get {
            // True only for attributes of a VM_Variables object whose names start with vCurrent_,
            // excluding the _AsExternalId siblings. For example, vCurrent_Customer gives the
            // nesting name Customer, which SignalChange passes to the repoint signal.
            if (!_isCurrencyVarChecked) {
                if (_owner.VMClassId.VMClassName == "VM_Variables") {
                    if (Name.StartsWith("vCurrent_") && !Name.EndsWith("_AsExternalId")) {
                        _isCurrencyVar = true;
                        _isCurrencyVarForNesting = Name.Replace("vCurrent_", "");
                    }
                }
                _isCurrencyVarChecked = true;
            }
            return _isCurrencyVar;
        }
    }

    public string ValueAsExpectedImageUrl {
        get {
            var value = GetValue<string>();
            // Trailing slashes are cut from the server URL, and an empty value yields the fallback
            // icon under the server. A value starting with a dot is rebased, so ./img/a.png
            // becomes the server URL followed by /img/a.png.
            var uri = TheClientSingleton.GetClientSingleton().GetServerUrl();
            if (uri.EndsWith("/")) {
                uri = uri.TrimEnd('/');
            }

            if (string.IsNullOrEmpty(value))
                return uri + "/Content/icons/fallback-image.svg";
            if (value.StartsWith(".")) {
                value = uri + value.Substring(1);
            }
            return value;
        }
    }

    public string ValueAsBlobDownloadLink {
        get {
            var val = GetValue<string>();
            // ReSharper disable once PossibleNullReferenceException
            return _owner.ViewData.GetBlobDownloadLink(Owner.IdForVMClassObject, Name);
        }
    }

    /// <summary>
    /// Maps Nullable&lt;X&gt; to X so that Convert.ChangeType gets a type it can produce.
    /// </summary>
    private Type UnderLyingType(Type type) {
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>)) {
            return Nullable.GetUnderlyingType(type);
        }
        else
            return type;
    }

    /// <summary>
    /// Returns the value unchanged when it already is T, and a target of IVMClassObject always
    /// yields default. A null or empty string gives the default for value types: null for nullable
    /// types, 0 or false otherwise. Anything else goes through Convert.ChangeType to the underlying
    /// type, so an int 5 read as double? becomes 5.0.
    /// </summary>
    public T GetValue<T>() {
        object value = Value;
        if (value is T)
            return (T)value;
        if (typeof(T) == typeof(IVMClassObject))
            return default(T);
        if ((value is string && string.IsNullOrEmpty(value as string))
            || (value == null)) {
            if (typeof(T).IsValueType)
                return Activator.CreateInstance<T>();
        }
        Type type = UnderLyingType(typeof(T));
        try {
            if (type == typeof(Double) || type == typeof(Single) || type == typeof(Decimal))
                value.ToString();
            T r = (T)Convert.ChangeType(value, type);
            return r;
        }
        catch (Exception e) {
            string valinfo = "null";
            if (value != null)
                valinfo = value.ToString();
            Console.WriteLine("TK TypeConvIssue:" + e.Message + " infoOnVal:" + valinfo);
            if (typeof(T).IsValueType)
                return Activator.CreateInstance<T>();
            throw;
        }
    }
}
