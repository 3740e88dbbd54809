/*
 * Declares a menu entry with a name, enabled and visible flags, and a popup event.
 */
using System;

namespace Eco.Ide
{
    public interface IMenuItem
    {
        string Name { get; set; }
        event EventHandler OnPopup;
        bool Enabled { get; set; }
        bool Visible { get; set; }
    }
}
