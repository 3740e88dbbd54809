/*
 * Builds descriptor sets for VAC definitions, VAC diagrams, placed VAC shapes and steps, and
 * constraints. Each constructor registers descriptors on the EcoObjectWrapper base and passes its
 * NotifyChanged method as the change callback. The placed wrappers hand the underlying definition
 * or step to their base wrapper, so its properties are registered first, and then add color and
 * size descriptors for the placement itself. ConstraintWrapper2 nests descriptors whose SetValue
 * turns edited strings into model objects, and it supplies a static context taken from the class
 * that owns the constraint.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using Eco.Handles;
using Eco.ModelLayer;

namespace Modlr.ModelEditor.Wrappers
{
	public class VACDefinitionWrapper : EcoObjectWrapper
	{
		public VACDefinitionWrapper(TelmeVan.VACDefinition vd, NotifyChangedObject notifyChanged)
			: base(vd, notifyChanged)
        {
			AddDefaultPropertyDescriptor("Name", "Misc");
			AddPropertyDescriptor(new ColorDescriptor("DefaultColorOnSteps", vd, new NotifyChanged(NotifyChanged)));
			AddPropertyDescriptor(new TaggedValuesDescriptor(vd, "Misc", new NotifyChanged(NotifyChanged), TelmeVan.TaggableEnum.VACDefinition));
			AddTagExtensionWrappers(vd, new NotifyChanged(NotifyChanged));
		}
	}

	public class VACDiagramWrapper : EcoObjectWrapper
	{
		public VACDiagramWrapper(TelmeVan.VACDiagram vd, NotifyChangedObject notifyChanged)
			: base(vd, notifyChanged)
		{
		    AddDefaultPropertyDescriptor("Name", "Misc");
			AddPropertyDescriptor(new ColorOnNewDescriptor(vd, new NotifyChanged(NotifyChanged)));
			AddDefaultPropertyDescriptor("SnapGridSize", "Diagram", "self.SnapGridSize");
			AddDefaultPropertyDescriptor("Category", "Misc", "self.Category", vd, new WrappedCategoryPickerConverter());
		}
	}

	public class PlacedVACWrapper : VACDefinitionWrapper
	{
		public PlacedVACWrapper(TelmeVan.PlacedVAC vd, NotifyChangedObject notifyChanged)
			: base(vd.VACDefinition, notifyChanged)
        {
			// These descriptors take the placed shape vd, not vd.VACDefinition, so color and size
			// apply to this placement while the inherited descriptors edit the definition.
			AddPropertyDescriptor(new ColorDescriptor(vd, new NotifyChanged(NotifyChanged)));
			AddPropertyDescriptor(new PlacedShapeSizeDescriptor(vd, new NotifyChanged(NotifyChanged)));
		}
	}

	public class PlacedVACStepWrapper : VACStepWrapper
	{
		public PlacedVACStepWrapper(TelmeVan.PlacedVACStep vd, NotifyChangedObject notifyChanged)
			: base(vd.VACStep, notifyChanged)
        {
			AddPropertyDescriptor(new ColorDescriptor(vd, new NotifyChanged(NotifyChanged)));
			AddPropertyDescriptor(new PlacedShapeSizeDescriptor(vd, new NotifyChanged(NotifyChanged)));
		}
	}

	public class ConstraintWrapper2 : EcoObjectWrapper, IHasStaticContext
	{
		public ConstraintWrapper2(Constraint con, NotifyChangedObject notifyChanged)
			: base(con, notifyChanged)
		{
			AddDefaultPropertyDescriptor("Name", "Misc", con);
			AddDefaultPropertyDescriptor("Description", "Misc", con);
			AddPropertyDescriptor(new ExpressionForConstraintDescriptor(con, new NotifyChanged(NotifyChanged)) { Editor = new OclEditorWakeup_Modlr_bool() });
			AddDefaultPropertyDescriptor("IsDeleteConstraint ", "Misc", con);
			AddDefaultPropertyDescriptor("ErrorLevel", "Misc", con);
			AddPropertyDescriptor(new ConstraintElementDescriptor(con, new NotifyChanged(NotifyChanged)) { TypeConverter = new AttributePickerConverter() });
		    // Kept so that GetStaticContext can reach the constraint's owner.
		    _Constraint = con;
		}

	    private Constraint _Constraint;

	    public Constraint Constraint
	    {
	        get { return _Constraint; }
	    }

	    public class ConstraintElementDescriptor : EcoDefaultPropertyDescriptor
		{
			private readonly Constraint _con;

			public ConstraintElementDescriptor(Constraint con, NotifyChanged notifyChanged)
				: base("ConstrainedTarget", "Misc", "self.ConstrainedTarget.Name", con, notifyChanged)
			{
				_con = con;
            }

			// if the target is an Attribute and the constraint.ConstrainedElement is set then we need to set the correct ConstrainedTarget attribute from here.
			private Eco.ModelLayer.Attribute LookUpAttributeFromName(string value)
			{
				// Scans every inherited feature of the constrained element and returns the first
				// Attribute whose RuntimeName equals value; a missing constraint or element, or no
				// match, gives null.
				if (_con != null && _con.ConstrainedElement != null)
				{
					foreach (var me in _con.ConstrainedElement.AllInheritedFeatures)
					{
						if (me is Eco.ModelLayer.Attribute)
						{
							if (me.RuntimeName == value)
								return me as Eco.ModelLayer.Attribute;
						}
					}
				}
				return null;
			}

			public override void SetValue(object component, object value)
			{
				// Only string input is resolved. A name that matches no attribute sets
				// ConstrainedTarget to null, and a non-string value leaves it untouched, but
				// NotifyChanged runs in every case.
				if (value is string)
				{
					_con.ConstrainedTarget = LookUpAttributeFromName(value as string);
				}
				NotifyChanged();
			}
		}

		public class ExpressionForConstraintDescriptor : EcoDefaultPropertyDescriptor
		{
			private readonly Constraint _con;
			public ExpressionForConstraintDescriptor(Constraint con, NotifyChanged notifyChanged)
				: base("Body", "Misc", "self.Body.Body", con, notifyChanged)
			{
				_con = con;
			}

			public override void SetValue(object component, object value)
			{
				// A null or empty string keeps the current Body; any other text replaces it with a
				// new Expression marked as OCL.
				if (!string.IsNullOrEmpty((string)value))
				{
					_con.Body = new Eco.ModelLayer.Expression((string)value, "OCL");
				}
				NotifyChanged();
			}

		}

        Eco.Services.IStaticContext IHasStaticContext.GetStaticContext()
        {
			var contextClassName = "";
			// The context class name comes from the constraint's owner only when that owner is a
			// Class; otherwise an empty name is passed to StaticContextProviderForClass.
			if ( _Constraint != null && _Constraint.GetOwner() is Class)
            {
				contextClassName = (_Constraint.GetOwner() as Class).Name;
            }

			return new StaticContextProviderForClass(contextClassName);
        }
    }
}
