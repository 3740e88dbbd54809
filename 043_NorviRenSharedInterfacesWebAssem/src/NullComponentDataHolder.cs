/*
 * Do-nothing IComponentDataHolder. Each getter returns a fixed value: an empty string, null,
 * false, or default. Setters, subscriptions and invalidation calls are ignored. Callers can use it
 * where a holder is required, with no null checks.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    public class NullComponentDataHolder: IComponentDataHolder
    {
        /// <summary>
        /// The class holds no per-instance state, so one shared instance serves all callers.
        /// </summary>
        public static NullComponentDataHolder Instance = new NullComponentDataHolder();

        /// <summary>
        /// Being static, this one list is shared by all instances, and it backs both NestingList
        /// and NestingListAsQueryable on every call.
        /// </summary>
        static List<IVMClassObject> _nullnestinglist = new List<IVMClassObject>();

        public object Value
        {
            get => null;
            set { }
        }

        public bool IsNumeric => false;

        public string NumericValueAsInvariantString => "";

        public ICollection<IVMClassObject> NestingList => _nullnestinglist;

        /// <summary>
        /// AsQueryable wraps the list in a new in-memory queryable on each read.
        /// </summary>
        public IQueryable<IVMClassObject> NestingListAsQueryable => _nullnestinglist.AsQueryable();

        /// <summary>
        /// These setters accept and discard values, although the interface only requires getters
        /// for these properties.
        /// </summary>
        public string Label { get => ""; set { } }
        public bool Visibility { get => false; set { } }
        /// <summary>
        /// ReadOnly is true, unlike the other flags, so the holder reports itself as not editable.
        /// </summary>
        public bool ReadOnly { get => true; set { } }

        public string Style { get => ""; set { } }
        public string HelperText { get => ""; set { } }
        public string Placeholder { get => ""; set { } }

        public IVMClassObject Owner => null;

        public string ValueAsString { get => ""; set { } }

        public int? ValueAsInt { get => null; set { } }
        public double? ValueAsDouble { get => null; set { } }
        public DateTime? ValueAsDateTime { get => null; set { } }
        public bool ValueAsBool { get => false; set { } }
        public bool? ValueAsBoolNullable { get => null; set { } }

        /// <summary>
        /// default(T) is null for reference and nullable types, and zero or false for other value
        /// types.
        /// </summary>
        public T GetValue<T>()
        {
            return default(T);
        }

        public string ValueAsExpectedImageUrl => null;
        public string ValueAsBlobDownloadLink => null;

        public string Checksum => "";

        public string AsIdWhenCombo
        {
            get => "";
            set { }
        }

        public string ErrorText => "";

        /// <summary>
        /// The callback is dropped, so it is never invoked.
        /// </summary>
        public void SubscribeTo(Action callbackOnNotify)
        {
        }

        public void SignalInvalidateFromUI()
        {
        }
    }
}
