/*
 * Declares the insert and delete modes and the delegate signatures for Eco data source events, and
 * for obtaining an EcoSpace from a strategy handler.
 */
using System.ComponentModel;
using System.Web.UI;
using System.Security.Permissions;
using System.Diagnostics.CodeAnalysis;
using System.Web.Compilation;
using System.Web;
using Eco.Handles;
using ViewModelForAspNet;

namespace Eco.Web.UI.WebControls
{
    public enum InsertMode
    {
        /// <summary>
        /// Disallow is the first member, so it is the value of an unset mode.
        /// </summary>
        Disallow,
        AddNew,
        CreateNew
    }

    public enum DeleteMode
    {
        /// <summary>
        /// Disallow is the first member, so it is the value of an unset mode.
        /// </summary>
        Disallow,
        Delete,
        Unlink
    }

    public delegate EcoSpace GetEcoSpaceDelegate(EcoSpaceStrategyHandler strategyHandler);
    public delegate void EcoDataSourceStatusEventHandler(object sender, EcoDataSourceStatusEventArgs e);
    public delegate void EcoDataSourceObjectEventHandler(object sender, EcoDataSourceObjectEventArgs e);
    public delegate void EcoDataSourceSelectingEventHandler(object sender, EcoDataSourceSelectingEventArgs e);
    /// <summary>
    /// Inserting handlers take CancelEventArgs, whose Cancel flag a handler can set.
    /// </summary>
    public delegate void EcoDataSourceInsertingEventHandler(object sender, CancelEventArgs e);
}
