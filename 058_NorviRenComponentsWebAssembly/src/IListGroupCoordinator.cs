/*
 * Declares the mouse callbacks that grid cells forward to a list group coordinator: press,
 * release, move, double-click and context menu. Each callback receives the browser event together
 * with the cell's MDCompHolder.
 */
using Microsoft.AspNetCore.Components.QuickGrid;
using System.Diagnostics.SymbolStore;
using System.Text.Json;
using NorviRen.SharedInterfaces.WebAssembly;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Web;
using Microsoft.JSInterop;

namespace NorviRen.Components.WebAssembly;

public interface IListGroupCoordinator
{
  void HandleCellMouseDown(MouseEventArgs e, MDCompHolder compholder);
  void HandleCellMouseUp(MouseEventArgs e, MDCompHolder compholder);
  void HandleContextMenu(MouseEventArgs e, MDCompHolder compholder);
  void HandleDoubleClick(MouseEventArgs e, MDCompHolder compholder);
  void HandleCellMouseMove(MouseEventArgs e, MDCompHolder compholder);
}
