/*
 * Contract for the value behind one UI component. It exposes the value untyped and through typed
 * views, along with display settings, a nesting list, an owner, error text and change
 * subscription. SubscribeTo registers a parameterless callback, and SignalInvalidateFromUI is the
 * inbound signal from the UI side. NullComponentDataHolder below implements it with fixed empty,
 * false or null results.
 */
using System;
using System.Collections.Generic;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IComponentDataHolder
    {
        Object Value { get; set; }

        ICollection<IVMClassObject> NestingList { get; }
        System.Linq.IQueryable<IVMClassObject> NestingListAsQueryable { get; }

        string Label { get; }
        bool Visibility { get; }
        bool ReadOnly { get; }

        string Style { get; }

        string HelperText { get; }
        string Placeholder { get; }

        IVMClassObject Owner { get; }
        string ErrorText { get; }

        void SubscribeTo(Action callbackOnNotify);

        bool IsNumeric { get; }
        string NumericValueAsInvariantString { get; }

        string ValueAsString { get; set; }
        string AsIdWhenCombo { get; set; }
        int? ValueAsInt { get; set; }
        double? ValueAsDouble { get; set; }
        DateTime? ValueAsDateTime { get; set; }
        bool ValueAsBool { get; set; }
        bool? ValueAsBoolNullable { get; set; }

        T GetValue<T>();
        string ValueAsExpectedImageUrl { get; }
        string ValueAsBlobDownloadLink{ get; }
        string Checksum { get; }
        void SignalInvalidateFromUI();
    }

}
