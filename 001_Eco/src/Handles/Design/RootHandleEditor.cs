/*
 * Fills an object selector with the standard values from the edited property's type converter.
 * Each value is labelled with the text before the first space of its ToString, and a null value
 * gets the none label.
 */
using System;
using System.ComponentModel.Design;
using System.ComponentModel;
using Eco.Handles;

namespace Eco.Handles.Design
{
    /// <summary>
    /// fills lists with defined roots (from EcoComponentHandle types)
    /// </summary>
    public class RootHandleEditor : ObjectSelectorEditor
    {
        // Get the handcrafted lists of roots
        protected override void FillTreeWithData(Selector selector, ITypeDescriptorContext context, IServiceProvider provider)
        {
            if (selector == null)
                throw new ArgumentNullException("selector");
            if (context == null)
                throw new ArgumentNullException("context");
            selector.Clear();
            foreach (object value in context.PropertyDescriptor.Converter.GetStandardValues(context))
            {
                string text;
                if (value == null)
                    text = DesignStringRes.sNone; // Special case for null
                else
                {
                    // For example, a value whose ToString is "root1 (x)" becomes a node with the
                    // text "root1".
                    text = value.ToString();
                    // just the instance name
                    text = text.Substring(0, text.IndexOf(" "));
                }
                selector.AddNode(text, value, null);
            }
            // Once the list holds more than five nodes, a none entry is added at the end. This is
            // in addition to any entry already added for a null value.
            if (selector.Nodes.Count > 5)
                selector.AddNode(DesignStringRes.sNone, null, null);
        }
    }
}
