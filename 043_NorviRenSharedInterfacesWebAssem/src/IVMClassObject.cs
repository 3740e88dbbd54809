/*
 * Row-like view of an object: its ids, class name and text form, a data holder per column name,
 * nested lists per column, the column names, and execution of named actions.
 */
using System.Collections.Generic;

namespace NorviRen.SharedInterfaces.WebAssembly
{
    public interface IVMClassObject
    {
        string IdForVMClassObject { get; }
        string IdForObject { get; }
        string NameForVMClass { get; }
        string AsString { get; }

        IComponentDataHolder Column(string name);
        ICollection<IVMClassObject> GetNestingList(string column);

        ICollection<string> ColumnNames();

        bool HasActions { get; }
        void Execute(string actionName, bool wasctrlheld);
    }
}
