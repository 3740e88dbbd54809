/*
 * Binds a TextBox to one attribute of an object and writes back only text that differs from the
 * value captured at construction. The literal <NULL> stands for a null value both when shown and
 * when applied. Other text is parsed by the attribute's simple type if it has one, else by
 * Convert.ChangeType. AppendToFilter turns non-empty text into an OCL regExpMatch clause on the
 * attribute.
 */
namespace Eco.Web{
using System;
using System.Text.RegularExpressions;
using System.Web.UI.WebControls;
using Eco.ObjectRepresentation;
using Eco.UmlRt;
/** Binds a TextBox to an Attribute, think twice before using.*/
/*  This class is used for Attributes on Classes */
public class TextBoxAsAttributeBinding : EcoPropertyBinding {
    private readonly string orgTextValue;

    private TextBox textBox;
    private IStructuralFeature sf;
    private IObject obj;

    /**Constructor for a TextBoxBinding*/
    public TextBoxAsAttributeBinding(TextBox tbx, IStructuralFeature sf, IObject obj) {
        textBox = tbx;
        this.sf = sf;
        this.obj = obj;
        orgTextValue = GetTextValue();
    }

    /**Applys the Text to the Attribute*/
    public override void Apply() {
        IProperty p = obj.Properties[sf];
        if (p.ReadOnly) return;
        if (textBox.Text == orgTextValue) return;
        Type t = p.UmlType.ObjectType;
        if (textBox.Text == "<NULL>") {
            p.AsObject = null;
        } else {
            var st = p.StructuralFeature.Type_ as ISimpleType;
            if (st != null)
                p.AsObject = st.AsObjectFromString(textBox.Text);
            else {
                p.AsObject = Convert.ChangeType(textBox.Text, t);
            }
        }
    }

    private string GetTextValue() {
        object ao = null;
        if (obj != null)
            ao = obj.Properties[sf].AsObject;
        return (ao ?? "<NULL>").ToString();
    }

    /**Updates the Text*/
    public override void Refresh() {
        textBox.Text = GetTextValue();
    }

    /**Returns a filter expression*/
    public override string AppendToFilter() {
        string result = string.Empty;
        string val = textBox.Text;
        if (val.Length > 0) {
            result = "c." + sf.Name;
            if (sf.Type_.ObjectType != typeof(string))
                result += ".asString";
            // Escapes the text as a regex, then doubles backslashes and replaces quotes with \x27
            // to keep the single-quoted string intact. For example, a.b on Name yields
            // c.Name.regExpMatch('.*a\\.b.*').
            result += ".regExpMatch('.*" + Regex.Escape(val).Replace(@"\", @"\\").Replace("'", @"\x27") + ".*')";
        }
        return result;
    }
}
}
