using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Controls;
using System.Windows.Data;
using Eco.Handles;

namespace Eco.ViewModel.WPF
{
    /// <summary>
    /// The selected value of a pick list combo (the self of a pick list row). A value that comes
    /// before the pick list holds it would select nothing: it is kept, and selected once the pick
    /// list's rows change and contain it.
    /// </summary>
    public class WhatIfComboValueIsSetBeforeAvailableInListHandlerConverter : IValueConverter
    {
        private readonly ComboBox _combo;
        private readonly ElementHandle _pickListHandle;
        private object _pending;
        private bool _hooked;

        /// <summary>The owning handle, column and row layout are those the binding reads; the value comes through the binding.</summary>
        public WhatIfComboValueIsSetBeforeAvailableInListHandlerConverter(ComboBox combo, ElementHandle pickListHandle, ElementHandle owningHandle, string columnName, bool rowsUsePlacingContainer)
        {
            _combo = combo;
            _pickListHandle = pickListHandle;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            _pending = value;
            IBindingList rows = _pickListHandle.List as IBindingList;
            if (value != null && rows != null && !_hooked)
            {
                _hooked = true;
                rows.ListChanged += PickListChanged;
            }
            return value;
        }

        private void PickListChanged(object sender, ListChangedEventArgs e)
        {
            if (_pending != null && _combo.SelectedValue != _pending)
                _combo.SelectedValue = _pending;
            if (_combo.SelectedValue == _pending)
                _pending = null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            _pending = null;
            return value;
        }
    }
}
