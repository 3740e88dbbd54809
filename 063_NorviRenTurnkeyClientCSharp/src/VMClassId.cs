/*
 * Holds a view-model object's identity as an object id and a class name joined by a semicolon,
 * with $null$ standing for an empty object id.
 */
using System;

namespace NorviRen.Turnkey.ClientCSharp;

// ReSharper disable once InconsistentNaming
public class VMClassId {
    public const string VMClassIdAttributeName = "VMClassId";
    private string _VMClassId = "";

    private string _VMObjectId = "$null$";

    private string _VMClassName = "";

    /// <summary>
    /// An empty object id becomes $null$ first, so asString is set whenever a class name is given;
    /// with both defaults the id string stays empty.
    /// </summary>
    public VMClassId(string VMObjectId = "", string VMClassName = "")
    {
        if (string.IsNullOrEmpty(VMObjectId))
            VMObjectId = "$null$";
        if (VMObjectId != "" && VMClassName != "")
            asString = VMObjectId + ";" + VMClassName;
    }

    public string VMClassName {
        get { return _VMClassName; }
    }

    public string VMObjectId {
        get { return _VMObjectId; }
    }

    private void setVMObjectId(string value) {
        if (value == ""||value==null)
            value = "$null$";
                _VMObjectId=value;
        }

    private void setVMClassId(string VMObjectId, string VMClassName) {
        _VMClassId = VMObjectId + ";" + VMClassName;
    }

    public string asString {
        get { return _VMClassId; }
        // Setting parses and rebuilds the id: 42;Order gives object id 42 and class Order, while
        // ;Order gives object id $null$ and string $null$;Order. An empty string leaves everything
        // unchanged.
        set {
            if (value != "") {
                setVMObjectId(value.Split(';')[0]);
                _VMClassName = value.Split(';')[1];
                setVMClassId(_VMObjectId, _VMClassName);
            }
        }
    }

    public string asPrettyString() {
        return "Viewmodel " + VMClassName + ", object id " + VMObjectId;
    }
}
