/*
 * Column whose value is described by an OCL expression, with configurable text for a null element.
 * Both settings notify the owner only on a real change. The expression editor gets its static
 * context from the owning collection, so reading that context requires the column to be in a
 * collection.
 */
using System;
using System.ComponentModel;
using Eco.Globalization;
using Eco.UmlRt;
using Eco.Services;
using Eco.ObjectRepresentation;
using System.Drawing.Design;
using SD = System.Drawing.Design;

namespace Eco.Handles
{
	[Serializable()]
	[TypeConverter(typeof(OclColumnConverter))]
	public class OclColumn : AbstractColumn, IHasEditableExpression
	{
		private string m_Expression = String.Empty;
		private string m_NullElementRepresentation = "<Null>";
		
		IStaticContext IHasEditableExpression.StaticContext
		{
			get
			{
				// Without an owner there is no context to check the expression against, so this
				// throws instead of returning null.
				if (Owner != null) return Owner.StaticContext;
				else throw new InvalidOperationException(HandlesStringRes.sOwnerNotSet);
			}
		}

		ExpressionKind IHasEditableExpression.ExpressionKind
		{
			get { return ExpressionKind.Ocl; }
		}

		/// <summary>
		/// Null means no result type is required of the expression.
		/// </summary>
		IClassifier IHasEditableExpression.ExpectedType
		{
			get {return null;}
		}

		[Editor("Eco.Handles.Design.OclEditorWakeup, Eco.Handles.Design, Version=7.1.0.0, Culture=neutral, PublicKeyToken=46a833be9e90de8c", "UITypeEditor")]
		[DefaultValue("")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryDerivation")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyDerivationExpression")]
		public override string Expression
		{
			get
			{
				return m_Expression;
			}
			set
			{
				if (Expression != value)
				{
					m_Expression = value;
					Changed();
				}
			}
		}

		[DefaultValue("<Null>")]
		[Browsable(true)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[LocalizableCategory(typeof(HandlesStringRes), "sCategoryDerivation")]
		[LocalizableDescription(typeof(HandlesStringRes), "sPropertyNullElementRepresentation")]
		public override string NullElementRepresentation
		{
			get
			{
				return m_NullElementRepresentation;
			}
			set
			{
				if (NullElementRepresentation != value)
				{
					m_NullElementRepresentation = value;
					Changed();
				}
			}
		}

		public override bool EventDerivedValue
		{
			get {return false;}
			// Writes are ignored; Column, which derives from this class, keeps a settable flag
			// instead.
			set{}
		}
	}
}
