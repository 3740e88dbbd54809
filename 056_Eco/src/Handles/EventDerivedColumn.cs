/*
 * Defines the argument objects for deriving and reverse-deriving a column value, and the column
 * kind whose value comes from those events instead of an OCL expression. ReverseDeriveEventArgs
 * carries the column name, the root element, the services, the static context and the value to
 * write back. DeriveEventArgs carries the same context plus two subscribers and a writable
 * ResultElement for the handler's answer. EventDerivedColumn reports fixed placeholders for the
 * expression members and reaches its type system through the owning collection's static context.
 */
using System;
using System.ComponentModel;
using Eco.Globalization;
using Eco.UmlRt;
using Eco.Services;
using Eco.ObjectRepresentation;
using Eco.Subscription;
using System.Drawing.Design;
using SD = System.Drawing.Design;

namespace Eco.Handles
{
	public sealed class ReverseDeriveEventArgs : EventArgs
	{
		private readonly string m_Name;
		private readonly IElement m_RootElement;
		private readonly object m_Value;
		private readonly IEcoServiceProvider m_ServiceProvider;
		private readonly IStaticContext m_StaticContext;
		
		public ReverseDeriveEventArgs(string name, IEcoServiceProvider serviceProvider, IElement rootElement,  IStaticContext staticContext, object value)
		{
			m_RootElement = rootElement;
			m_ServiceProvider = serviceProvider;
			m_StaticContext = staticContext;
			m_Name = name;
			m_Value = value;
		}

		public IEcoServiceProvider ServiceProvider{
			get {return m_ServiceProvider;}}
		
		/// <summary>
		/// Resolved from the service provider on every read; nothing is cached.
		/// </summary>
		public Eco.Services.IOclService OclService{
			get {return Eco.ExtensionMethods.ObjectRepresentation.ExtensionMethods.GetEcoService<IOclService>(m_ServiceProvider);}}

		public string Name
		{
			get {return m_Name;}
		}

		public object Value
		{
			get {return m_Value;}
		}

		public IStaticContext StaticContext
		{
			get {return m_StaticContext;}
		}

		public IElement RootElement
		{
			get {return m_RootElement;}
		}
	}

	public sealed class DeriveEventArgs : EventArgs
	{
		private readonly string m_Name;
		private readonly IElement m_RootElement;
		/// <summary>
		/// The only writable member; it stays null until a handler assigns the derived element.
		/// </summary>
		private IElement m_ResultElement = null;
		private readonly ISubscriber m_ValueChangeSubscriber;
		private readonly ISubscriber m_ResubscribeSubscriber;
		private readonly IEcoServiceProvider m_ServiceProvider;
		private readonly IStaticContext m_StaticContext;

		public DeriveEventArgs(string name, IEcoServiceProvider serviceProvider, IElement rootElement, ISubscriber valueChangeSubscriber, ISubscriber resubscribeSubscriber, 
			IStaticContext staticContext)
		{
			m_RootElement = rootElement;
			m_ValueChangeSubscriber = valueChangeSubscriber;
			m_ResubscribeSubscriber = resubscribeSubscriber;
			m_ServiceProvider = serviceProvider;
			m_StaticContext = staticContext;
			m_Name = name;
		}

		public IEcoServiceProvider ServiceProvider
		{
			get {return m_ServiceProvider;}
		}

		public Eco.Services.IOclService OclService{
			get {return Eco.ExtensionMethods.ObjectRepresentation.ExtensionMethods.GetEcoService<IOclService>(m_ServiceProvider);}}

		public string Name
		{
			get {return m_Name;}
		}

		public IStaticContext StaticContext
		{
			get{return m_StaticContext;}
		}

		public IElement RootElement
		{
			get{return m_RootElement;}
		}

		public IElement ResultElement
		{
			get {return m_ResultElement;}
			set {m_ResultElement = value;}
		}

		public ISubscriber ValueChangeSubscriber
		{
			get{return m_ValueChangeSubscriber;}
		}

		public ISubscriber ResubscribeSubscriber
		{
			get{return m_ResubscribeSubscriber;}
		}
	}

	[Serializable()]
	[TypeConverter(typeof(EventDerivedColumnConverter))]
	public class EventDerivedColumn : AbstractColumn, IHasTypeSystem
	{
		/// <summary>
		/// The setters below ignore their input, so designers and serializers always read the same
		/// placeholders, and the event-derived flag stays true.
		/// </summary>
		public override string Expression
		{
			get {return "'n/a'";}
			set{}
		}

		public override string NullElementRepresentation
		{
			get {return "'n/a'";}
			set{}
		}

		public override bool EventDerivedValue
		{
			get {return true;}
			set{}
		}

		IEcoTypeSystem IHasTypeSystem.TypeSystem
		{
			get
			{
				// Throws instead of returning null when the column is not in a collection or the
				// collection was built without a static context; IsHookedUp below tests the same
				// chain without throwing.
				if (Owner == null) throw new InvalidOperationException(HandlesStringRes.sOwnerNotSet);
				if (Owner.StaticContext == null) throw new InvalidOperationException(HandlesStringRes.sRootContextNotSet);
				return Owner.StaticContext.TypeSystem;
			}
		}

		bool IHasTypeSystem.IsHookedUp
		{
			get {return Owner != null && Owner.StaticContext != null && Owner.StaticContext.TypeSystem != null;}
		}

		private string m_TypeName = String.Empty;

		[Editor("Eco.Handles.Design.AnyTypeNameSelectorEditor, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "UITypeEditor")]
		[DefaultValue("")]
		[Browsable(true)]
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryDerivation")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyTypeName")]
		public override string TypeName
		{
			get
			{
				return m_TypeName;
			}
			set
			{
				// Stored as given with no Changed call, so changing the type name raises no
				// OnChange on the owner.
				m_TypeName = value;
			}
		}
	}
}
