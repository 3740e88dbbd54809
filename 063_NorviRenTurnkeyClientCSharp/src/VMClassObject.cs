/*
 * Represents one server view-model object on the client as a dictionary from attribute name to
 * VMAttribute, tied to a ViewData and a VMClassId. The server drives it through
 * ServerSetAttribute, which converts the wire string with ConvertString before storing it. The
 * collection and association methods link child objects and record their parent. Outgoing changes
 * flow from VMAttribute into QueueUpdateToServer, which turns the value back into a wire string
 * with ValueAsString. Most lookups first create the attribute on demand, and list attributes are
 * locked while they are read or changed.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using NorviRen.SharedInterfaces.WebAssembly;

namespace NorviRen.Turnkey.ClientCSharp;

public class VMClassObject : Dictionary<string, VMAttribute>, IVMClassMember,IVMClassObject {
    /// <summary>
    /// When an action is pending, switching this flag from true to false runs it; see
    /// vCurrentChanging.
    /// </summary>
    private bool _vCurrentChanging;
    private System.Action _actionToExecuteAfterChange;

    public ViewData ViewData { get; private set; }

    public VMClassId VMClassId { get; private set; }
    public VMClassObject VMClassParent { get; set; }

    public string Name {
        get { return VMClassId.asPrettyString(); }
    }


    public string AsString => Name;

    public string IdForVMClassObject {
        get { return VMClassId.asString; }
    }

    public string IdForObject {
        get { return VMClassId.VMObjectId; }
    }

    public string NameForVMClass {
        get { return VMClassId.VMClassName; }
    }


    internal void SignalChangeCursored(string prop) {
        ViewData.SignalChangeCursored(this, prop);
    }


    internal void SignalChangeCursoredRepoint(string nesting) {
        ViewData.SignalChangeCursoredRepoint(nesting);
    }

    public VMClassObject(ViewData viewdata) {
        ViewData = viewdata;
    }

    public void Execute(string actionName, bool wasctrlheld) {
        ViewData.Execute(VMClassId, actionName, wasctrlheld);
    }

    #region property hooking

    /// <summary>
    /// Locks the object so two callers cannot both add the same name; afterwards the indexer finds
    /// the attribute.
    /// </summary>
    private void EnsureHookedAttributeProperty(string attributeName) {
        lock (this) {
            if (!ContainsKey(attributeName))
                Add(attributeName, new VMAttribute(this, attributeName));
        }
    }

    /// <summary>
    /// Converts a value to the wire string. Null or empty becomes $null$, and a linked object sends
    /// its VMClassAsExternalId value. A DateTime is written as
    /// year-month-dayThour:minute:second.millis followed by Z, from its own fields and with no time
    /// zone conversion.
    /// </summary>
    public static string ValueAsString(object value) {
        if (value == null || value == "")
            return "$null$";
        else if (value is VMClassObject) {
            return (value as VMClassObject)["VMClassAsExternalId"].Value as string;
        }
        else if (value is DateTime) {
            DateTime dt = (DateTime)value;
            var r = ZeroPad(dt.Year, 4) + "-" + ZeroPad(dt.Month, 2) + "-" + ZeroPad(dt.Day, 2) + "T" +
                   ZeroPad(dt.Hour, 2) + ":" + ZeroPad(dt.Minute, 2) + ":" + ZeroPad(dt.Second, 2)+"."+ZeroPad(dt.Millisecond,3)+"Z";
            return r;
        }
        else
            return value.ToString();
    }

    /// <summary>
    /// Left-pads with zeros, so ZeroPad(7, 2) is 07 and ZeroPad(5, 3) is 005; longer numbers are
    /// not cut.
    /// </summary>
    public static string ZeroPad(int value, int len) {
        return value.ToString().PadLeft(len, '0');
    }

    /// <summary>
    /// True only for a DateTime whose ToString text DateTime.TryParse cannot read back; any other
    /// value returns false.
    /// </summary>
    private bool IsADateButNotValid(Object value) {
        if (value != null && value.GetType() == typeof(DateTime)) {
            if (DateTime.TryParse(value.ToString(), out var output)) {
                return false;
            }
            else {
                //not a valid date just rubbish
                return true;
            }
        }
        else {
            //not a date leave to others to decide
            return false;
        }
    }

    /// <summary>
    /// Creates the attribute if needed, then skips storing when ViewData reports the value as
    /// bounced back for this id and attribute. Otherwise the string is converted by data type and
    /// stored as a server value, and two VM_Variables attributes trigger ViewData side effects. The
    /// vCurrent check sits outside that branch, so a vCurrent update clears vCurrentChanging even
    /// when the value was skipped.
    /// </summary>
    public virtual void ServerSetAttribute(string attributeName, string value, string dataType) {
        EnsureHookedAttributeProperty(attributeName);
        if(this.ViewData
            .HasThisAttributeBouncedBack(this.VMClassId.asString, attributeName, value)
          ==false)
            {
        object realvalue = ConvertString(value, dataType);
        var valattrib= this[attributeName];
        valattrib.ServerValueSet(realvalue);
            if (VMClassId.VMClassName == "VM_Variables") {
                if (attributeName == "vClientLongitude") {
                    ViewData.ThisHasGeoLocationVariables = true;
                }
                if (attributeName == "vClipbookData") {
                    if (!string.IsNullOrEmpty(value))
                        ViewData.AddToClipbook();
                }
            }
        }
        if (vCurrentChanging && attributeName == "vCurrent") {
            vCurrentChanging = false;
        }
    }

    /// <summary>
    /// Values that cannot be sent are dropped silently: arrays, linked objects without a
    /// VMClassAsExternalId attribute, and DateTime values that fail the round-trip check. The rest
    /// go out as ValueAsString text with the given lag.
    /// </summary>
    internal void QueueUpdateToServer(string attributeName, int lag) {
        var value = this[attributeName].Value;
        if (value != null && value.GetType().IsArray)
            return;
        //workaround for it being null
        if (value != null && value is VMClassObject && (!(value as VMClassObject).ContainsKey("VMClassAsExternalId")))
            return;
        // do not send dates that could not be converted from Utc to Local
        if (IsADateButNotValid(value))
            return;
        var val = ValueAsString(this[attributeName].Value);
        ViewData.QueueUpdateToServer(VMClassId.asString, attributeName, val, lag);
    }

    /// <summary>
    /// Byte values are parsed as int and Int64 values as long. DateTime and TimeSpan strip the
    /// last character (expected "Z") and both
    /// return a DateTime. Unknown types pass through as the raw string.
    /// </summary>
    public static object ConvertString(string value, string dataType) {
        // Every known type maps the marker $null$ to null, and Int16 is parsed to int. Parse
        // errors from the numeric and date branches are not caught here and reach the caller.
        if (dataType == "Nullable<System.String>" || dataType == "System.String" || dataType == "String") {
            if (value == "$null$") {
                value = null;
                return value;
            }
            return value;
        }
        else if (dataType == "Nullable<System.Byte>" || dataType == "System.Byte" || dataType == "Byte") {
            if (value == "$null$") {
                value = null;
                return value;
            }
            return int.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (dataType == "Nullable<System.Int16>" || dataType == "System.Int16" || dataType == "Int16") {
            if (value == "$null$") {
                value = null;
                return value;
            }
            return int.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (dataType == "Nullable<System.Int32>" || dataType == "System.Int32" || dataType == "Int32") {
            if (value == "$null$") {
                value = null;
                return value;
            }
            return int.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (dataType == "Nullable<System.Int64>" || dataType == "System.Int64" || dataType == "Int64") {
            if (value == "$null$") {
                value = null;
                return value;
            }
            return long.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (dataType == "Nullable<System.Decimal>" || dataType == "System.Decimal" || dataType == "Decimal") {
            if (value == "$null$") {
                value = null;
                return value;
            }
            return decimal.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (dataType == "Nullable<System.Double>" || dataType == "System.Double" || dataType == "Double") {
            if (value == "$null$") {
                value = null;
                return value;
            }
            return double.Parse(value, CultureInfo.InvariantCulture);
        }
        else if (dataType == "Nullable<System.DateTime>" || dataType == "System.DateTime" || dataType == "DateTime") {
            if (value == "$null$") {
                value = null;
                return value;
            }
            else {
                //time formatting in .NET is not 100%, hence value.Substring(0, value.Length - 1)
                //the last character (Z) is cut off before converting to DateTime
                //      DateTimeKind.Utc kind must be specified to GetValue must convert to Local
                DateTime? r = DateTime.Parse(value.Substring(0, value.Length - 1), CultureInfo.InvariantCulture);
                // A year of 1 or below, such as DateTime.MinValue, is treated as no date.
                if (r.Value.Year <= 1) {
                    // null these least and most signineficant errors
                    r = null;
                }
                return r;
            }
        }
        else if (dataType == "Nullable<System.TimeSpan>" || dataType == "System.TimeSpan" || dataType == "TimeSpan") {
            if (value == "$null$") {
                value = null;
                return value;
            }
            else {
                //time formatting in .NET is not 100%, hence value.Substring(0, value.Length - 1)
                //the last character (Z) is cut off before converting to DateTime
                //      DateTimeKind.Utc kind must be specified to GetValue must convert to Local
                DateTime r = DateTime.Parse(value.Substring(0, value.Length - 1), CultureInfo.InvariantCulture);

                return r;
            }
        }
        else if (dataType == "Nullable<System.Boolean>" || dataType == "System.Boolean" || dataType == "Boolean") {
            if (value == "$null$") {
                value = null;
                return value;
            }
            // Only the exact lower-case text true gives true; True or 1 give false.
            return value == "true";
        }
        else {
            return value;
        }
    }

    //cleanup object graph, to remedy looping-references
    public void ClearChildObjects() {
        // Works on a copy of the attributes. List children are cleared recursively under the
        // list's lock, then the list is emptied and its queryable invalidated. A single linked
        // object is cleared and unparented. Finally all attributes are removed from this object.
        foreach (var kvp in Values.ToArray()) {
            if (kvp != null && kvp.Value is List<VMClassObject>) {
                lock (kvp.Value) {
                    foreach (var item in (kvp.Value as List<VMClassObject>).ToArray()) {
                        if (item != null) {
                            item.ClearChildObjects();
                        }
                    }
                    (kvp.Value as List<VMClassObject>).Clear();
                    // ReSharper disable once PossibleNullReferenceException
                    kvp.NestingListQueryableInvalidate();
                }
            }
            else if (kvp != null && kvp.Value is VMClassObject) {
                (kvp.Value as VMClassObject).ClearChildObjects();
                (kvp.Value as VMClassObject).VMClassParent = null;
            }
        }
        this.Clear();
    }

    public void ServerInsertIntoCollection(string listAttributeName, VMClassObject listItemObject, int position) {
        EnsureHookedAttributeProperty(listAttributeName);
        VMAttribute a = this[listAttributeName];
        // The first insert creates the list through the Value setter.
        if (a.Value == null)
            a.Value = new List<VMClassObject>();
        lock (a.Value) {
            var indexOf = (a.Value as List<VMClassObject>).IndexOf(listItemObject);
            // The position is clamped to the list length, so inserting at 10 into a list of 3
            // appends. An item already in the list is not added twice, but its parent link is
            // still set and a delayed signal is still queued.
            if (indexOf == -1)
                (a.Value as List<VMClassObject>).Insert(Math.Min(position, (a.Value as List<VMClassObject>).Count),
                    listItemObject);

            a.NestingListQueryableInvalidate();
        }
        listItemObject.VMClassParent = this;
        listItemObject.VMClassParentListAttribute = listAttributeName;
        ViewData.DelayedSignalsHashSet.Add(a);
    }

    // used to symbolicaly remove a link, do not remove actual object
    public void ServerRemoveFromCollection(string listAttributeName, VMClassObject listItemObject) {
        // Unlike insertion, this does not create the attribute, so it must already exist. Nothing
        // happens when the list was never created; otherwise the item loses its parent link even
        // when it was not in the list.
        VMAttribute a = this[listAttributeName];
        if (a.Value != null) {
            lock (a.Value) {
                var indexof = (a.Value as List<VMClassObject>).IndexOf(listItemObject);
                if (indexof > -1) {
                    // this might have different circumstances where the child is also reused
                    // try lite removal of this list link maybe not the child is deleted
                    (a.Value as List<VMClassObject>).RemoveAt(indexof);
                }
                //removing from list
                a.NestingListQueryableInvalidate();
            }
            listItemObject.VMClassParent = null;
            listItemObject.VMClassParentListAttribute = null;
            ViewData.DelayedSignalsHashSet.Add(a);
        }
    }

    public void ServerSetSingleAssociation(string listAttributeName, VMClassObject associatedObject) {
        EnsureHookedAttributeProperty(listAttributeName);
        associatedObject.VMClassParent = this;
        // Stores the object itself as the attribute value, which GetNestingList then exposes as a
        // one-item list.
        this[listAttributeName].ServerValueSet(associatedObject);
    }

    internal void AssignVMClassId(VMClassId rootVMClassID) {
        VMClassId = rootVMClassID;
    }

    internal void AssignVMClassIdFromString(string value) {
        // Parses through VMClassId.asString, so the text must hold the object id and class name
        // separated by a semicolon.
        AssignVMClassId(new VMClassId() { asString = value });
    }

    internal IComponentDataHolder GetComponentDataHolderForColumn(string column) {
        EnsureHookedAttributeProperty(column);
        VMAttribute a = this[column];
        return a;
    }

    public IComponentDataHolder Column(string name) {
        // Creates an empty attribute when the name is new, so asking for a column never fails but
        // adds it to ColumnNames.
        EnsureHookedAttributeProperty(name);
        return this[name];
             }

    public ICollection<string> ColumnNames() {
        return Keys;
    }


    public bool HasActions {
        get {
            return ViewData.ActionsByGroupAnyRenderPosition(VMClassId.VMClassName).Count > 0;
        }
    }

    private ICollection<IVMClassObject> Adapt(List<VMClassObject> input) {
        var retur = new List<IVMClassObject>();
        // Copies under the list's lock, so callers get a snapshot that later server inserts or
        // removals do not change.
        lock (input) {
            retur.AddRange(input);
        }
        return retur;
    }

    /// <summary>
    /// A list value yields a copy, a single linked object a one-item list, and anything else,
    /// including an unset attribute, an empty list. The column is created if it is missing.
    /// </summary>
    public ICollection<IVMClassObject> GetNestingList(string column) {
        IComponentDataHolder a = GetComponentDataHolderForColumn(column);
        if (a != null) {
            if (a.Value is List<VMClassObject>)
                return Adapt(a.Value as List<VMClassObject>);
            else if (a.Value is VMClassObject) {
                var r = new List<IVMClassObject>();
                r.Add(a.Value as VMClassObject);
                return r;
            }
        }
        return new List<IVMClassObject>();
    }

    #endregion

    public string VMClassParentListAttribute { get; set; }

    public bool vCurrentChanging {
        set {
            // Going from true to false with a pending action clears the field before running the
            // action, so the action already sees the flag as false; the action is dropped after
            // one run.
            if (_vCurrentChanging && value == false && _actionToExecuteAfterChange != null) {
                _vCurrentChanging = value;
                _actionToExecuteAfterChange();
                _actionToExecuteAfterChange = null;
            }
            _vCurrentChanging = value;
        }
        get { return _vCurrentChanging; }
    }
}
