/*
 * Adapts an EcoDataSourceView to the rendering-context interfaces so that its element can be
 * rendered as tuples and lists. The constructor builds one RenderedTupleDescriptor from the view's
 * element static context. SetupProperties fills that descriptor with columns, and the same
 * descriptor is returned as the top-level property collection through ITypedList. The view's
 * EcoSpace serves as the service provider, and the element is read straight from the view on each
 * access. PartOutOfDate and SubscribeToElement have empty bodies, and OwnerEnabled returns true.
 */
using System.Collections;
using System.ComponentModel;
using Eco.ObjectRepresentation;
using Eco.Handles;
using Eco.Subscription;

namespace Eco.Web.UI.WebControls
{
	internal sealed class EcoDataSourceViewAdapter :
			ITupleListRenderingContext,
			ITypedList,
			ISubscribableElementProvider
	{
		private readonly EcoDataSourceView m_DataSourceView;
		private readonly RenderedTupleDescriptor m_TupleDescriptor;

		public EcoDataSourceViewAdapter( EcoDataSourceView handle )
		{
			m_DataSourceView = handle;
			m_TupleDescriptor = new RenderedTupleDescriptor( new ItemStaticContext( handle.ElementStaticContext ) );
		}

		public void SetupProperties( IEnumerable columns,
						bool addDefaultProperties,
						bool addDefaultPropertiesSkipDelayedFetch,
						bool addDefaultNestings,
						bool addExternalId,
						bool addSelfColumn,
						MemberVisibility memberVisibility,
						NestingCollection nestings,
						bool designMode,
						NullRowMode nullRowMode,
						bool supportSorting,
						bool allowNew,
						FilterMode filterMode )
		{
			// The DescriptorFactory receives the same nesting flag, visibility, design mode,
			// sorting and filter settings as the descriptor, plus the view's static context and
			// nestings, so nested descriptors follow the same settings.
			TupleDescriptor.SetupProperties( 
				columns, 
				addDefaultProperties, 
				addDefaultPropertiesSkipDelayedFetch, 
				addDefaultNestings, 
				addExternalId,
				addSelfColumn, 
				memberVisibility,
				new DescriptorFactory( m_DataSourceView.ElementStaticContext, nestings, addDefaultNestings, memberVisibility, designMode, supportSorting, filterMode ),
				designMode, 
				nullRowMode,
				supportSorting,
				allowNew,
				filterMode, false );
		}


		public RenderedList CreateRenderedList()
		{
			RenderedList retVal = new RenderedList( this );
			return retVal;
		}

		/// <summary>
		/// Builds a list over this context and fills it with test data, passing minRows on to
		/// CreateTestData.
		/// </summary>
		public IEnumerable CreateTestData( int minRows )
		{
			RenderedList retVal = new RenderedList( this );
			retVal.CreateTestData( minRows );
			return retVal;
		}

		public object GetRenderedTupleForElement( IElement element )
		{
			// Each call creates a new RenderedTuple with a fresh TupleContext over this adapter,
			// so two calls for the same element return two distinct objects.
			return new RenderedTuple( element, new TupleContext( this ) );
		}

		#region IRenderingContext Members

		IEcoServiceProvider IRenderingContext.ServiceProvider
		{
			get { return m_DataSourceView.EcoSpace; }
		}

		#endregion

		public RenderedTupleDescriptor TupleDescriptor
		{
			get { return m_TupleDescriptor; }
		}

		#region ITupleRenderingContext Members

		void ITupleRenderingContext.PartOutOfDate()
		{
		}

		bool ITupleRenderingContext.OwnerEnabled
		{
			get { return true; }
		}

		#endregion

		public bool AddDefaultProperties
		{
			get
			{
				return m_DataSourceView.AddDefaultProperties;
			}
		}

		#region ISubscribableElementProvider Members

		IElement IElementProvider.Element
		{
			get
			{
				return m_DataSourceView.Element;
			}
		}

		void ISubscribableElementProvider.SubscribeToElement(ISubscriber subscriber)
		{
		}

		#endregion

		PropertyDescriptorCollection ITypedList.GetItemProperties( PropertyDescriptor[] listAccessors )
		{
			// With no accessors, the caller gets the top-level columns. Otherwise, when the first
			// accessor is a rendered-tuple property, that descriptor receives the whole array with
			// start index 1 and resolves the nested properties. Any other accessor type yields an
			// empty collection.
			if ( listAccessors == null || listAccessors.Length == 0 )
				return TupleDescriptor;

			if (listAccessors[0] is RenderedTuplePropertyDescriptor)
				return ( (RenderedTuplePropertyDescriptor)listAccessors[0] ).GetItemProperties( listAccessors, 1 );

			return PropertyDescriptorCollection.Empty;
		}

		string ITypedList.GetListName( PropertyDescriptor[] listAccessors )
		{
			if (listAccessors == null || listAccessors.Length == 0)
				return string.Empty;

			// The last accessor names the innermost list; null, empty or non-rendered-tuple
			// accessors give an empty name.
			RenderedTuplePropertyDescriptor property = listAccessors[listAccessors.Length - 1] as RenderedTuplePropertyDescriptor;
			if (property != null)
				return property.Name;

			return string.Empty;
		}
	}
}
