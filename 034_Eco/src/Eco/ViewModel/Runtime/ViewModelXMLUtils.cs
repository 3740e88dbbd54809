/*
 * Turns a named view model, applied to one object, into an XML document and applies such a
 * document back onto the view model. Both directions first build a VMClass through
 * ViewModelHelper.CreateFromViewModel and copy matching external variables into it. Reading then
 * walks the view model recursively through FillDocument, and FillDocumentMeta collects label keys
 * from the class definition. Writing sends each direct child element of the root to
 * TryAndUpdateOneAttribute. That method writes a value only when the VM_Status block holds a false
 * read-only flag for the target member. All members are static and share no state, so calls need
 * no particular order.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Linq;
using System.Xml;
using System.Xml.Linq;
using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ViewModel.Runtime;
using System.Linq.Expressions;

namespace Eco.ViewModel.Runtime
{
  public class ViewModelXMLUtils
  {
    // use this function to generate the XML document that represents the result of applying the viewmodel to the view with thw given data
    public static XDocument GetDataAsXml_DoNotExecuteAnyActions(EcoSpace ecospace, IEcoObject io, IExternalVariableList vars, string vmname, out Dictionary<string, string> metalabels)
    {
      // Passing false only means action columns are not executed. They then fall through to the
      // normal column handling in FillDocument.
      return GetDataAsXmlInternal(ecospace, io, vars, vmname, out metalabels, false);
    }

    // use this function to generate the XML document that represents the result of applying the viewmodel to the view with thw given data
    public static XDocument GetDataAsXml(EcoSpace ecospace, IEcoObject io, IExternalVariableList vars, string vmname, out Dictionary<string, string> metalabels)
    {
      return GetDataAsXmlInternal(ecospace, io, vars, vmname, out metalabels, true);
    }

    /// <summary>
    /// Should have only one overload and option to not execute actions, 
    /// but some calls will die from this since we need to remove all calls to get the new signture out
    /// </summary>
    internal static XDocument GetDataAsXmlInternal(EcoSpace ecospace, IEcoObject io, IExternalVariableList vars, string vmname, out Dictionary<string, string> metalabels, bool doActions)
    {
      VMClass vmclass = ViewModelHelper.CreateFromViewModel(vmname, ecospace, io, false);

      // Variables are matched by name. Names the view model does not declare, and declared
      // variables without an element, are skipped silently.
      if (vars != null)
      {
        foreach (IExternalVariable var in vars)
        {
          IExternalVariable vmclassvar = vmclass.Variables[var.Name];
          if (vmclassvar != null && vmclassvar.Element != null)
            vmclassvar.Element.Assign(var.Element);
        }
      }

      //create document root element
      string root = vmclass.ViewModelClass.TaggedValues.ValueForTag("XmlRootTag", "root");
      if (string.IsNullOrEmpty(root)) root = "root";
      XDocument doc = XDocument.Parse($"<{root}/>");
      FillDocument("", doc.Root, vmclass, doActions);

      metalabels = new Dictionary<string, string>();
      // Labels are built from the class definition, not from the instance data, so they can
      // include members whose values are empty.
      FillDocumentMeta("", vmclass.VMClassDescriptor.ViewModelClass, metalabels);

      return doc;
    }

    public static void UpdateViewModelFromDataAsXml(EcoSpace ecospace, IEcoObject io, IExternalVariableList vars, string vmname, XDocument xData)
    {
      VMClass vmclass = ViewModelHelper.CreateFromViewModel(vmname, ecospace, io, false);

      if (vars != null)
      {
        foreach (IExternalVariable var in vars)
        {
          IExternalVariable vmclassvar = vmclass.Variables[var.Name];
          if (vmclassvar != null && vmclassvar.Element != null)
            vmclassvar.Element.Assign(var.Element);
        }
      }

      // Only direct children of the root are considered. Nested collection or child-node elements
      // produced by FillDocument are not read back.
      if (xData.Root != null)
      {
        foreach (XElement xe in xData.Root.Elements())
        {
          TryAndUpdateOneAttribute(vmclass, xe);
        }
      }
    }

    static void TryAndUpdateOneAttribute(VMClass vmclass, XElement xe)
    {
      if (xe != null)
      {
        // Elements with child elements are skipped, so only leaf elements can update a value.
        if (xe.Elements().Count() > 0)
          return;
      }
      string attname = xe.Name.LocalName;
      string value = xe.Value;
      // An empty element leaves the member unchanged, so a value cannot be cleared through this
      // path.
      if (value != "")
      {
        VMAbstractMember vmo = null;
        // The read-only flag is looked up by a composed name. For class "Order" and element
        // "Amount", the key is "Order_Amount_ReadOnly".
        string readonlyatt = vmclass.VMClassDescriptor.ViewModelClass.RuntimeName + "_" + attname + "_ReadOnly";

        if (vmclass.AsDictionary.ContainsKey(attname))
        {
          vmo = vmclass.AsDictionary[attname]; // find the specific member to update
        }
        else if (attname.Contains("."))
        {
          // Dotted names such as "Customer.Name" are the flattened single-association members
          // written by FillDocument. Names with more than one dot are ignored.
          string[] arr = attname.Split(new char[] { '.' });
          if (arr.Length == 2)
          {
            if (vmclass.AsDictionary.ContainsKey(arr[0]))
            {
              vmo = vmclass.AsDictionary[arr[0]];
              // If the associated object lacks the second part, vmo stays the association member
              // itself. The read-only key is then built from that member.
              if (vmo is VMSingleAssociation)
              {
                VMClass assocclass = (vmo as VMSingleAssociation).Value;
                if (assocclass != null && assocclass.AsDictionary.ContainsKey(arr[1]))
                  vmo = assocclass.AsDictionary[arr[1]];
              }
              readonlyatt = vmo.Owner.VMClassDescriptor.ViewModelClass.RuntimeName + "_" + vmo.Name + "_ReadOnly";
            }
          }
        }

        // The status block is reached as a single association, and its value holds the generated
        // _ReadOnly flags.
        VMClass statusblock = (vmclass.AsDictionary["VM_Status"] as VMSingleAssociation).Value;

        // A member with no read-only flag in the status block is never updated.
        if (vmo != null && statusblock.AsDictionary.ContainsKey(readonlyatt))
        {
          VMAbstractMember vmi = statusblock.AsDictionary[readonlyatt];
          // The update needs the flag to be false, the column to be non-static, and below that the
          // element itself not to be ReadOnly.
          if (vmi is VMNativeTypeAttribute && !(bool)(vmi as VMNativeTypeAttribute).Value
            && !vmo.Owner.VMClassDescriptor.ViewModelClass.ColumnFromName(vmo.Name).IsStatic)
						{
              // Only native-type attributes are written. Association members are left as they are.
              if (vmo is VMNativeTypeAttribute)
              {
                IElement vmo_ie = (vmo as VMNativeTypeAttribute).IElement;
                if (!vmo_ie.ReadOnly)
                {
                  // An object-valued member cannot take text, so the XML text is matched against
                  // the pick-list rows. A row's text is its first member's value, or else the
                  // object's default string. There is no break, so if several rows match, the last
                  // one assigned wins.
                  if (vmo_ie is IObject)
                  {
                    ViewModelColumn vmc = (vmo as VMNativeTypeAttribute).Owner.VMClassDescriptor.ViewModelClass.ColumnFromName(vmo.Name);
                    if (vmc.ColumnForPickList != null)
                    {
                      VMAbstractMember lookuplist = (vmo as VMNativeTypeAttribute).Owner.AsDictionary[vmc.ColumnForPickList.RuntimeName];
                      if (lookuplist is VMManyAssociation)
                      {
                        foreach (VMClass VirtualElement in lookuplist as VMManyAssociation)
                        {
                          string lookupvalue = "";
                          if (VirtualElement.AsDictionary.Values.Count > 0 && VirtualElement.AsDictionary.Values.ToArray()[0] is VMNativeTypeAttribute)
                          {
                            object lvalue = (VirtualElement.AsDictionary.Values.ToArray()[0] as VMNativeTypeAttribute).Value;
                            if (lvalue != null)
                              lookupvalue = lvalue.ToString();
                          }
                          else if (VirtualElement.Element is IObject)
                            lookupvalue = (VirtualElement.Element as IObject).DefaultStringRepresentation;
                          if (lookupvalue == value)
                          {
                            vmo_ie.Assign(VirtualElement.Element);
                          }
                        }
                      }
                    }
                  }
                  else if (vmo_ie != null)
                    vmo_ie.AsObject = value;
                }
              }
					}
        }
      }
    }

    /// <summary>
    /// Records every label name the generated XML can contain, with each key equal to its value.
    /// Pick-list and admin classes contribute nothing.
    /// </summary>
    public static void FillDocumentMeta(string namePrefix, ViewModelClass vmclass, Dictionary<string, string> metalabels)
    {
      if (vmclass.ClassIsPickList || vmclass.IsAdmin)
        return;

      foreach (ViewModelColumn col in vmclass.Columns)
      {
        string parentname = namePrefix + col.RuntimeName;
        // The NodeName tagged value overrides the name, just as it does in FillDocument.
        if (col.TaggedValues != null)
          parentname = namePrefix + col.TaggedValues.ValueForTag("NodeName", col.RuntimeName);
        if (col.DetailAssociation == null)
        {
          if (!vmclass.ClassIsPickList)
          {
            if (!metalabels.ContainsValue(parentname))
              metalabels.Add(parentname, parentname);
          }
        }
        else
        {
          if (col.IsCollection)
          {
            // Collections are marked with a "%+" prefix. Their item members are then collected
            // with no prefix.
            if (!metalabels.ContainsValue("%+" + parentname))
              metalabels.Add("%+" + parentname, "%+" + parentname);

            //no names for collections
            FillDocumentMeta("", col.DetailAssociation, metalabels);
          }
          else
          {
            // Single associations prefix their members with the column's runtime name and a dot,
            // so a member becomes "Customer.Name".
            FillDocumentMeta(col.RuntimeName + ".", col.DetailAssociation, metalabels);
          }
        }
      }
    }

    public static string RemoveInvalidXmlChars(string text)
    {
      if (text == null)
        return text;

      if (text.Length == 0)
        return text;

      StringBuilder stringBuilder = null;
      for (int i = 0; i < text.Length; i++)
      {
        char c = text[i];
        if (XmlConvert.IsXmlChar(c))
        {
          stringBuilder?.Append(c);
        }
        else if (stringBuilder == null)
        {
          stringBuilder = new StringBuilder();
          stringBuilder.Append(text.Substring(0, i));
        }
      }

      if (stringBuilder == null)
        return text;
      return stringBuilder.ToString();
    }

    /// <summary>
    /// Writes one VMClass into xElement and recurses into associations. Child elements restart with
    /// an empty prefix, while flattened single associations pass a dotted prefix.
    /// </summary>
    private static void FillDocument(string namePrefix, XElement xElement, VMClass vmclass, bool doActions)
    {
      if (vmclass == null)
        return;

      foreach (ViewModelColumn col in vmclass.ViewModelClass.Columns)
      {
        // Actions run in column order as they are reached. Columns listed after an action are read
        // after it has executed.
        if (doActions && col.IsAction)
        {
          if (vmclass.CanExecuteNamedAction(col.RuntimeName, true))
            vmclass.ExecuteNamedAction(col.RuntimeName);
        }
        else
        {
          // Columns absent from the instance dictionary, and admin members, produce no output.
          if (!vmclass.AsDictionary.TryGetValue(col.RuntimeName, out var o))
            continue;
          if (o.IsAdmin)
            continue;

          string parentname = namePrefix + col.RuntimeName;
          if (col != null && col.TaggedValues != null)
            parentname = namePrefix + col.TaggedValues.ValueForTag("NodeName", col.RuntimeName);

          if (o is VMNativeTypeAttribute)
          {
            string txt = "";
            // Byte arrays are written as Base64, other values as their ToString with invalid
            // characters removed, and null as an empty string.
            if ((o as VMNativeTypeAttribute).IElement != null && (o as VMNativeTypeAttribute).IElement.AsObject != null)
            {
              if ((o as VMNativeTypeAttribute).IElement.AsObject is Byte[])
              {
                txt = Convert.ToBase64String((o as VMNativeTypeAttribute).IElement.AsObject as Byte[]);
              }
              else
                txt = RemoveInvalidXmlChars((o as VMNativeTypeAttribute).IElement.AsObject.ToString());
            }

            if ((o as VMNativeTypeAttribute).IElement is IObject)
            {
              // For object-valued members this default string replaces the earlier text.
              txt = ((o as VMNativeTypeAttribute).IElement as IObject).DefaultStringRepresentation;

              //if there is a lookup column then reassign the txt value to the lookup column value
              if (col.ColumnForPickList != null)
              {
                if ((o as VMNativeTypeAttribute).Owner.AsDictionary.ContainsKey(col.ColumnForPickList.RuntimeName))
                {

                  VMAbstractMember vmlookuplist = (o as VMNativeTypeAttribute).Owner.AsDictionary[col.ColumnForPickList.RuntimeName];

                  // the column name has a picklist, list all values and pass that list to the vmlookuplist
                  // and find the lookup value that represents the element and replace txt with it
                  if (vmlookuplist is VMManyAssociation && (o as VMNativeTypeAttribute).Value is IElement)
                  {
                    IElement vmo_ie = (o as VMNativeTypeAttribute).Value as IElement;
                    // Object references are unwrapped so the comparison below, which uses ==, sees
                    // the same instance the pick-list rows hold.
                    if (vmo_ie is IObjectReference)
                      vmo_ie = (vmo_ie as IObjectReference).ObjectInstance;
                    foreach (VMClass VirtualElement in vmlookuplist as VMManyAssociation)
                    {
                      if (VirtualElement.Element == vmo_ie)
                      {
                        // The matching row's first member supplies the display text, the same rule
                        // TryAndUpdateOneAttribute uses when reading it back.
                        if (VirtualElement.AsDictionary.Values.Count > 0 && VirtualElement.AsDictionary.Values.ToArray()[0] is VMNativeTypeAttribute)
                          txt = (VirtualElement.AsDictionary.Values.ToArray()[0] as VMNativeTypeAttribute).Value?.ToString() ?? "";
                        else if ((VirtualElement.Element is IObject))
                          txt = (VirtualElement.Element as IObject).DefaultStringRepresentation;
                        break;
                      }

                    }

                  }

                }
              }


            }

            // A member is written in one of three ways: as an XML attribute, as the parent's own
            // text, or by default as a child element.
            if ((o as VMNativeTypeAttribute).ViewModelColumn.TaggedValues.ValueForTagBoolean("XmlAttribute", false))
            {
              XAttribute xa = new XAttribute(parentname, txt);
              xElement.Add(xa);
            }
            else if ((o as VMNativeTypeAttribute).ViewModelColumn.TaggedValues.ValueForTagBoolean("XmlParentValue", false))
            {
              // XElement.SetValue replaces any child nodes the parent already has with this text.
              xElement.SetValue(txt);
            }
            else
            {
              var l = new XElement(parentname);
              xElement.Add(l);
              l.Add(new XText(txt));
            }
          }
          else if (o is VMManyAssociation)
          {
            // A collection that serves as the pick list for another column is not emitted.
            if (col.PickListForColumn == null)
            {
              XElement collectionnode = xElement;
              // XmlChildnode defaults to true for collections. A wrapper element is added, and
              // turning the tag off puts the items directly under the current element.
              if ((o as VMManyAssociation).ViewModelColumn.TaggedValues.ValueForTagBoolean("XmlChildnode", true))
              {
                var l = new XElement(parentname);
                xElement.Add(l);
                collectionnode = l;
              }

              // Each item element is named after the item class, unless the column's NodeName
              // tagged value overrides it.
              string nodetag = (o as VMManyAssociation).Descriptorofitems.ViewModelClass.RuntimeName;
              if (o.ViewModelColumn.TaggedValues != null)
                  nodetag = o.ViewModelColumn.TaggedValues.ValueForTag("NodeName", nodetag);

              foreach (VMClass vmo in o as VMManyAssociation)
              {
                var l = new XElement(nodetag);
                collectionnode.Add(l);
                FillDocument("", l, vmo, doActions);
              }
            }
          }
          else if (o is VMSingleAssociation)
          {
            // XmlChildnode defaults to false for single associations. The target's members are
            // then flattened into the current element as "Name.Member". That prefix replaces
            // namePrefix instead of extending it.
            if (((o as VMSingleAssociation).ViewModelColumn.TaggedValues.ValueForTagBoolean("XmlChildnode", false)))
            {
              // With a child node, a null target produces no element at all.
              if ((o as VMSingleAssociation).IElement.AsObject != null)
              {
                var l = new XElement(parentname);
                xElement.Add(l);
                FillDocument("", l, (o as VMSingleAssociation).Value, doActions);
              }
            }
            else
              FillDocument((o as VMSingleAssociation).Name + ".", xElement, (o as VMSingleAssociation).Value, doActions);
          }
        }
      }

    }

  }
}
