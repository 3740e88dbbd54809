/*
 * Callback signature for rendering a grid control into a parent HTML tag.
 */
using HtmlTags;

namespace Eco.BootstrapLayout;

public delegate void DelegateRendering(GridControl GC, HtmlTag parentTag);
