/*
 * Base for the column definitions held by a ColumnCollection. It keeps the shared settings (name,
 * read-only, external id and nesting) and leaves the expression, the null text and the
 * event-derived flag to subclasses. Each setter of a tracked setting acts only on a real change
 * and then calls Changed, which reaches the owning collection's OnChange event. A column with no
 * owner notifies nobody. Name changes are checked for validity and, once the column is owned, for
 * case-independent uniqueness within the owner.
 */
using System;
using System.ComponentModel;
using Eco.Globalization;
using Eco.UmlRt;
using Eco.Services;
using Eco.ObjectRepresentation;

namespace Eco.Handles
{
	[Serializable()]
	public abstract class AbstractColumn : IColumn
	{
		/// <summary>
		/// Set by ColumnCollection when the column is inserted and null until then; while it is
		/// null, no uniqueness checks or change events happen.
		/// </summary>
		private ColumnCollection m_Owner;
		private string m_Name = String.Empty;
		private bool m_Nested = false;
		private string m_NestingName = String.Empty;
		private bool m_IsReadOnly = false;
		private bool m_AsExternalId = false;

		protected AbstractColumn()
		{
		}

		internal ColumnCollection Owner
		{
			get {return m_Owner;}
			set
			{
				// A column belongs to at most one collection: assigning the same owner again is
				// allowed, but moving the column to another collection or back to null throws.
				if (m_Owner != null && m_Owner != value)
					throw new NotSupportedException();
				m_Owner = value;
			}
		}

		protected void Changed()
		{
			if (m_Owner != null)
				m_Owner.Changed();
		}

		bool IColumn.IsEventDerived
		{
			get {return EventDerivedValue;}
		}

		/// <summary>
		/// The base ignores writes and reports "n/a"; EventDerivedColumn overrides this with a
		/// stored name.
		/// </summary>
		[Browsable(false)]
		public virtual string TypeName
		{
			set {}
			get {return "n/a";}
		}
		
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract string Expression
		{
			get;
			set;
		}

		bool IColumn.IsNested
		{
			get{return Nested;}
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract string NullElementRepresentation
		{
			get;
			set;
		}

		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public abstract bool EventDerivedValue
		{
			get;
			set;
		}

		private void CheckUniqueName(string name)
		{
			if (Owner == null) return;
			if (!Owner.NameIsUnique(name))
				throw new InvalidOperationException(HandlesStringRes.sNameNotUnique(name));
		}

		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyColumnName")]
		[DefaultValue("")]
		public string Name
		{
			get
			{
				return m_Name;
			}
			set
			{
				if (m_Name != value)
				{
					// Validation and the uniqueness check run before the assignment, so a rejected
					// name leaves m_Name unchanged and the owner unnotified.
					NameValidator.AssertNameIsValid(value);
					CheckUniqueName(value);
					m_Name = value;
					Changed();
				}
			}
		}

		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyIsReadOnly")]
		[DefaultValue(false)]
		public bool IsReadOnly
		{
			get
			{
				return m_IsReadOnly;
			}
			set
			{
				if (m_IsReadOnly != value)
				{
					m_IsReadOnly = value;
					Changed();
				}
			}
		}
		
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryBinding")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyAsExternalId")]
		[DefaultValue(false)]
		public bool AsExternalId
		{
			get
			{
				return m_AsExternalId;
			}
			set
			{
				if (m_AsExternalId != value)
				{
					m_AsExternalId = value;
					Changed();
				}
			}
		}
		
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryNesting")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyNesting")]
		[DefaultValue("")]
		public string NestingName
		{
			get
			{
				return m_NestingName;
			}
			set
			{
				if (m_NestingName != value)
				{
					m_NestingName = value;
					Changed();
				}
			}
		}

		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryNesting")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyNested")]
		[DefaultValue(false)]
		public bool Nested
		{
			get
			{
				return m_Nested;
			}
			set
			{
				if (m_Nested != value)
				{
					m_Nested = value;
					Changed();
				}
			}
		}

		/// <summary>
		/// Plain auto-property: unlike the other settings, it does not call Changed when set.
		/// </summary>
		public bool ForceColumnToSignalNotReadOnlyInOrderToWorkAroundWPFBindingLimitation {get; set;}
	}
}
