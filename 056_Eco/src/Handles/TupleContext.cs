/*
 * Per-tuple rendering context that forwards the services, enabled state, descriptor and
 * default-property setting to its owner. It ignores PartOutOfDate, so individual tuples never
 * trigger the owner's refresh.
 */
using Eco.ObjectRepresentation;

namespace Eco.Handles
{
	public sealed class TupleContext : ITupleRenderingContext
	{
		private ITupleRenderingContext m_Owner;

		public TupleContext(ITupleRenderingContext owner)
		{
			m_Owner = owner;
		}

		IEcoServiceProvider IRenderingContext.ServiceProvider
		{
			get {return m_Owner.ServiceProvider;}
		}

		bool ITupleRenderingContext.OwnerEnabled
		{
			get {return m_Owner.OwnerEnabled;}
		}

		public RenderedTupleDescriptor TupleDescriptor
		{
			get {return m_Owner.TupleDescriptor;}
		}

		void ITupleRenderingContext.PartOutOfDate()
		{
		}

		bool ITupleRenderingContext.AddDefaultProperties
		{
			get {return m_Owner.AddDefaultProperties;}
		}
	}
}
