/*
 * Wraps a static context and passes each member through, except StaticUmlType, which is reduced to
 * the item type. A context typed as a collection of Order thus reports Order, while a
 * non-collection type is reported as is. HandleAdapter builds its tuple descriptor on this
 * context.
 */
using Eco.ObjectRepresentation;
using Eco.Persistence;
using Eco.Services;
using Eco.UmlRt;
using Eco.Support;

namespace Eco.Handles
{
	public sealed class ItemStaticContext : IStaticContext
	{
		private readonly IStaticContext m_AdaptedContext;

		public ItemStaticContext(IStaticContext adaptedContext)
		{	
			m_AdaptedContext = adaptedContext;
		}
		IEcoTypeSystem IStaticContext.TypeSystem
		{
			get{return m_AdaptedContext.TypeSystem;}
		}
		IOclTypeService IStaticContext.OclTypeService
		{
			get{return m_AdaptedContext.OclTypeService;}
		}
		IOclPsTypeService IStaticContext.OclPsTypeService
		{
			get{return m_AdaptedContext.OclPsTypeService;}
		}
		IActionLanguageTypeService IStaticContext.ActionLanguageTypeService
		{
			get{return m_AdaptedContext.ActionLanguageTypeService;}
		}
		IExternalVariableList IStaticContext.VariableList
		{
			get{return m_AdaptedContext.VariableList;}
		}
		IClassifier IStaticContext.StaticUmlType
		{
			get{return HandleUtils.ItemType(m_AdaptedContext.StaticUmlType);}
		}
	}
}
