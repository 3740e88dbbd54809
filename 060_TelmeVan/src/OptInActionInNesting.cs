/*
 * Represents a model object with two optional links, one to a Nesting and one to an
 * AbstractAction, while keeping none of its state itself: a content object holds it, and members
 * are read and written by index. Built from a service provider, the object asks a content factory
 * to create that content. Built from an existing content, it stores the content directly. Property
 * reads, writes, change events and AsIObject calls are all passed on to the content.
 */
namespace TelmeVan
{
	using System;

	using Eco.ModelLayer;

	using ExtendedModelLayerPackage;

	[global::Eco.UmlCodeAttributes.UmlElementAttribute(Id = "8e525c54-1bb3-4e38-843f-69e9f75cce0d")]
	public class OptInActionInNesting: Eco.ObjectImplementation.ILoopBack2, Eco.ObjectRepresentation.IObjectProvider, System.ComponentModel.INotifyPropertyChanged
	{
		/// <summary>
		/// Assigned once, either by the content constructor or through SetContent; every accessor
		/// below dereferences it.
		/// </summary>
		protected Eco.ObjectImplementation.IContent eco_Content;

		public OptInActionInNesting(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
		{
			// Initialize relies on the factory assigning eco_Content during CreateContent, because
			// it then calls LoopbackValid on that field.
			this.Initialize(serviceProvider);
			try
			{
			}
			catch (System.Exception)
			{
				this.Deinitialize(serviceProvider);
				throw;
			}
		}

		public OptInActionInNesting(Eco.ObjectImplementation.IContent content)
		{
			this.eco_Content = content;
			content.AssertLoopbackUnassigned();
		}

		/// <summary>
		/// Slot numbers used by the properties below: Nesting is slot 0 and AbstractAction is slot
		/// 1, giving a member count of 2.
		/// </summary>
		public class Eco_LoopbackIndices
		{
			public const int Eco_FirstMember = 0;

			public const int Nesting = 0;

			public const int AbstractAction = 1;

			public const int Eco_MemberCount = 2;
		}

		/// <summary>
		/// Every index throws here because this class keeps no member values of its own; its
		/// properties go straight to eco_Content.
		/// </summary>
		public virtual void set_MemberByIndex(int index, object value)
		{
			throw new System.IndexOutOfRangeException();
		}

		public virtual object get_MemberByIndex(int index)
		{
			throw new System.IndexOutOfRangeException();
		}

		Eco.ObjectRepresentation.IObject Eco.ObjectRepresentation.IObjectProvider.AsIObject()
		{
			return this.eco_Content.AsIObject();
		}

		void Eco.ObjectImplementation.ILoopBack2.SetContent(Eco.ObjectImplementation.IContent content)
		{
			// A second assignment throws InvalidOperationException, so content can be bound only
			// once.
			if (this.eco_Content != null)
			{
				throw new System.InvalidOperationException();
			}

			this.eco_Content = content;
		}

		public virtual Eco.ObjectRepresentation.IObjectInstance AsIObject()
		{
			return this.eco_Content.AsIObject();
		}

		event System.ComponentModel.PropertyChangedEventHandler System.ComponentModel.INotifyPropertyChanged.PropertyChanged
		{
			// Handlers are attached to the content rather than stored here; the content must
			// implement INotifyPropertyChanged, or the cast throws.
			add
			{
				((System.ComponentModel.INotifyPropertyChanged)this.eco_Content).PropertyChanged += value;
			}
			remove
			{
				((System.ComponentModel.INotifyPropertyChanged)this.eco_Content).PropertyChanged -= value;
			}
		}

		protected virtual void Initialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
		{
			if (this.eco_Content == null)
			{
				// The factory is looked up on each call rather than cached.
				Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
				contentFactory.CreateContent(this);
				this.eco_Content.LoopbackValid();
			}
		}

		protected virtual void Deinitialize(Eco.ObjectRepresentation.IEcoServiceProvider serviceProvider)
		{
			if (this.eco_Content == null)
			{
				Eco.ObjectImplementation.IInternalObjectContentFactory contentFactory = serviceProvider.GetEcoService<Eco.ObjectImplementation.IInternalObjectContentFactory>();
				contentFactory.CreateContentFailed(this.eco_Content, this);
				this.eco_Content = null;
			}
		}

		/// <summary>
		/// Gets or sets the ModelLayer::Nesting instance.
		/// 
		/// Mutiplicity: 0..1.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.OptInActionInNestingOptInActionInNestingNestingNesting), Index = 0)]
		[global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "71501a86-af2f-4b6b-87cc-b9c0f4c453b9", Index = 0)]
		public Nesting Nesting
		{
			get
			{
				// Slot 0 matches Eco_LoopbackIndices.Nesting, and the cast assumes the content
				// holds a Nesting or null.
				return (Nesting)this.eco_Content.get_MemberByIndex(0);
			}

			set
			{
				this.eco_Content.set_MemberByIndex(0, value);
			}
		}

		/// <summary>
		/// Gets or sets the ModelLayer::AbstractAction instance.
		/// 
		/// Mutiplicity: 0..1.
		/// </summary>
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("multiplicity", "0..1")]
		[global::Eco.UmlCodeAttributes.UmlMetaAttribute("association", typeof(global::ExtendedModelLayerPackage.OptInActionInNestingOptInActionInNestingAbstractActionAbstractAction), Index = 0)]
		[global::Eco.UmlCodeAttributes.UmlElementAttribute("AssociationEnd", Id = "3b548a22-9455-4d96-b763-b3eb6a4b2bc0", Index = 1)]
		public AbstractAction AbstractAction
		{
			get
			{
				// Slot 1 matches Eco_LoopbackIndices.AbstractAction.
				return (AbstractAction)this.eco_Content.get_MemberByIndex(1);
			}

			set
			{
				this.eco_Content.set_MemberByIndex(1, value);
			}
		}
	}
}
