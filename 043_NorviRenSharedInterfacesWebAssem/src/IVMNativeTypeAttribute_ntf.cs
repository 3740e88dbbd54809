/*
 * A scalar member that can be read and written as a string or as nullable typed values. It also
 * has a companion member for its external id and a pick list of objects.
 */
using System;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IVMNativeTypeAttributeÍntf : IVMAbstractMemberÍntf
    {
        string ValueAsString { get; set; }
        bool? ValueAsBool { get; set; }
        DateTime? ValueAsDateTime { get; set; }
        double? ValueAsDouble { get; set; }
        int? ValueAsInt { get; set; }
        IVMNativeTypeAttributeÍntf Column_AsExternalId { get; }
        IVMManyAssociationIntf PickList { get; }
    }
}
