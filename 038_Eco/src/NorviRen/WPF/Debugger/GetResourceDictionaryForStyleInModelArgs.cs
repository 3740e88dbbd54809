using System;
using System.Windows;

namespace NorviRen.WPF.Debugger
{
    /// <summary>
    /// Asks the host for the styles of the model as a resource dictionary; the handler sets
    /// CreatedResourceDictionary, null when the model has none.
    /// </summary>
    public class GetResourceDictionaryForStyleInModelArgs : EventArgs
    {
        public ResourceDictionary CreatedResourceDictionary { get; set; }
    }
}
