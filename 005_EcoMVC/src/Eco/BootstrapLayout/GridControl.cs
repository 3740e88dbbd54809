/*
 * Declares the callback type used to render a GridControl into an HtmlTag.
 */
using HtmlTags;


namespace Eco.BootstrapLayout {

	public delegate void DelegateRendering(GridControl GC, HtmlTag parentTag);

}
