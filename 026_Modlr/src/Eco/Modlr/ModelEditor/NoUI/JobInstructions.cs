using System;
using System.Collections.Generic;
using Eco.Support;
using Eco.ModelLayer;
using Eco.UmlRt;
using static Eco.UmlRt.UmlTaggedValues;

namespace Eco.Modlr.ModelEditor.NoUI
{
  #region AutoFormsTVSingleAssociation
  /// <summary>
  /// Reads the "AutoFormSingleLink" tagged value that decides how generated forms show a single
  /// association end.
  /// </summary>
  public class AutoFormsTVSingleAssociation: EnumTV
  {

    #region Place your own code here
    //Do not modify or remove any comments inserted by this tool because they may be used for regeneration.

    #endregion


    #region Tag and values

    public const string Skip = "Skip";
    public const string SearchAndPick = "SearchAndPick";
    public const string ComboBox = "ComboBox";

    private static AutoFormsTVSingleAssociation _singleton;

    public override string Tag // PropertyTypeDef: string
    { get // PropertyTypeDefGet: string
      { // GetDelegateDef
        return "AutoFormSingleLink";  // GetDelegateImp
      }
    }

    public override  IEnumerable<string> AllValues // PropertyTypeDef: List<string>
    { get // PropertyTypeDefGet: List<string>
      { // GetDelegateDef
        // Must hold exactly the values GetValue accepts; it feeds the error text.
        return new string[] { Skip,   SearchAndPick, ComboBox   };  // GetDelegateImp
      }
    }

    /// <summary>
    /// Matching ignores case, so "combobox" and "ComboBox" both give ComboBox. A missing or unknown
    /// value throws rather than falling back to a default.
    /// </summary>
    public AutoFormsTVSingleAssociationEnum GetValue(ITaggedValueCollection taggedValues) // GetValue
    {
      if (taggedValues == null) throw new ArgumentNullException("taggedValues");
      var value = taggedValues.ValueForTag(Tag); // get value
      if (EcoSupport.CaseIndependentEqual(value,Skip))
        return AutoFormsTVSingleAssociationEnum.Skip;
      if (EcoSupport.CaseIndependentEqual(value,SearchAndPick))
        return AutoFormsTVSingleAssociationEnum.SearchAndPick;
      if (EcoSupport.CaseIndependentEqual(value,ComboBox))
        return AutoFormsTVSingleAssociationEnum.ComboBox;
      // The message lists every allowed value from AllValues, so AllValues must stay in step with
      // the checks above.
      throw new ArgumentOutOfRangeException("value", String.Format("{0} must be in {1}, actual value was {2}", Tag, FormatAllValues(), value));
    }

    public static AutoFormsTVSingleAssociation Singleton // PropertyTypeDef: AutoFormsTVSingleAssociation
    { get // PropertyTypeDefGet: AutoFormsTVSingleAssociation
      { // GetDelegateDef
        // Lazy creation without locking; two threads racing here may each build an instance, which
        // is harmless since the instance holds no state.
        if (_singleton == null) // NotDefinedDelegateDef
          _singleton = new AutoFormsTVSingleAssociation(); // UserCodeDelegateImp
        return _singleton; // GetDelegateImp
      } // PropertyTypeDefGet: AutoFormsTVSingleAssociation
    }

    #endregion
  }
  #endregion

  #region AutoFormsTVMultiAssociation
  /// <summary>
  /// Reads the "AutoFormMultiLink" tagged value that decides how generated forms show a
  /// multi-valued association end.
  /// </summary>
  public class AutoFormsTVMultiAssociation: EnumTV
  {

    #region Place your own code here
    //Do not modify or remove any comments inserted by this tool because they may be used for regeneration.

    #endregion


    #region Tag and values

    public const string Skip = "Skip";
    public const string OwnForm = "OwnForm";
    public const string EmbedInDocument = "EmbedInDocument";

    private static AutoFormsTVMultiAssociation _singleton;

    public override string Tag // PropertyTypeDef: string
    { get // PropertyTypeDefGet: string
      { // GetDelegateDef
        return "AutoFormMultiLink";  // GetDelegateImp
      }
    }

    public override  IEnumerable<string> AllValues // PropertyTypeDef: List<string>
    { get // PropertyTypeDefGet: List<string>
      { // GetDelegateDef
        // Must hold exactly the values GetValue accepts; it feeds the error text.
        return new string[] { Skip,   OwnForm, EmbedInDocument   };  // GetDelegateImp
      }
    }

    /// <summary>
    /// Same rules as the single-link reader: case-independent match, and any other value, including
    /// none, throws.
    /// </summary>
    public AutoFormsTVMultiAssociationEnum GetValue(ITaggedValueCollection taggedValues) // GetValue
    {
      if (taggedValues == null) throw new ArgumentNullException("taggedValues");
      var value = taggedValues.ValueForTag(Tag); // get value
      if (EcoSupport.CaseIndependentEqual(value,Skip))
        return AutoFormsTVMultiAssociationEnum.Skip;
      if (EcoSupport.CaseIndependentEqual(value,OwnForm))
        return AutoFormsTVMultiAssociationEnum.OwnForm;
      if (EcoSupport.CaseIndependentEqual(value,EmbedInDocument))
        return AutoFormsTVMultiAssociationEnum.EmbedInDocument;
      throw new ArgumentOutOfRangeException("value", String.Format("{0} must be in {1}, actual value was {2}", Tag, FormatAllValues(), value));
    }

    public static AutoFormsTVMultiAssociation Singleton // PropertyTypeDef: AutoFormsTVMultiAssociation
    { get // PropertyTypeDefGet: AutoFormsTVMultiAssociation
      { // GetDelegateDef
        if (_singleton == null) // NotDefinedDelegateDef
          _singleton = new AutoFormsTVMultiAssociation(); // UserCodeDelegateImp
        return _singleton; // GetDelegateImp
      } // PropertyTypeDefGet: AutoFormsTVMultiAssociation
    }

    #endregion
  }
  #endregion
}
