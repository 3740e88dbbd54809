/*
 * Copies a web control's input into an OCL variable's element when Apply is called. If the string
 * classifier conforms to the element's type, a TextBox's text is converted through the type
 * system. Primitive types are converted with Convert.ChangeType from a TextBox's text or a
 * CheckBox's checked state, and any other type throws.
 */
namespace Eco.Web
{
using System;
using System.Globalization;
using System.Web.UI;
using System.Web.UI.WebControls;
using Eco.Handles;
using Eco.UmlRt;

public class ParameterBinding
{
    private Control ctrl;
    private OclVariable var;

    public ParameterBinding(Control ctrl, OclVariable var)
    {
        this.ctrl = ctrl;
        this.var = var;
    }

    public void Apply()
    {
        IClassifier sc = var.ElementHandle.Element.UmlType.TypeSystem.GetClassifierByType(typeof (string));
        if (sc.ConformsTo(var.ElementHandle.Element.UmlType))
            var.ElementHandle.Element.AsObject = sc.ConvertAsObject(((TextBox) ctrl).Text, var.ElementHandle.Element.UmlType);
	    else
	    {
		    Type type = var.ElementHandle.Element.UmlType.ObjectType;
		    if (type.IsPrimitive)
		    {
			    TextBox tbx = ctrl as TextBox;
			    if (tbx != null)
				    var.ElementHandle.Element.AsObject = 
					    Convert.ChangeType(tbx.Text, type, CultureInfo.InvariantCulture);
			    else
			    {
				    CheckBox chb = ctrl as CheckBox;
				    // A primitive bound to a control that is neither a TextBox nor a CheckBox
				    // leaves the value unchanged.
				    if (chb != null)
					    var.ElementHandle.Element.AsObject = 
						    Convert.ChangeType(chb.Checked, type, CultureInfo.InvariantCulture);
			    }
		    }
			else
				throw new InvalidOperationException(WebStringRes.sUnableToConvert(sc.ToString(), var.ElementHandle.Element.UmlType.ObjectType));
	    }
    }
}
}
