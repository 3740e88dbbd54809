/*
 * Blazor component type that derives from ComponentBase and adds no members of its own.
 */
using Microsoft.AspNetCore.Components;

namespace NorviRen.MVC.Core;

public class ViewModelControlComponent : ComponentBase
{
}
