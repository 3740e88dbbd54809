using System;
using System.CodeDom.Compiler;
using Eco.UmlCodeAttributes;
using Eco.ObjectImplementation;
using Eco.ObjectRepresentation;

/*#codegen(Using)*/
namespace Eco.ModelLayer {
  /// <summary>
  /// Formal argument of operation/method
  /// </summary>
  [UmlElement(Id = "9ec4ba25-6f8d-494f-bdf6-533df63b97bb")]
  [UmlMetaAttribute("constraint", "Parameter needs name=self.BehavioralFeature->notempty implies (self.Name <> '')@Error@@False@41697397-d469-4e8e-8183-f6a30d3a6f93@")]
  [Preserve]
  [Checksum(-1482931827)]
  public partial class Parameter: ModelElement {

    public void SetParameterType(string name) {
      if (Type != null && Type.Name == name) return;
      Type = null;
      Type = TypeDictionary.LookupDatatype(name, this.AsIObject().ServiceProvider);
      if (Type == null)
        AsIObject().Delete();
    }

    #region Constructors
    [GeneratedCode("ECO", "7.2.0.0")]
    public Parameter(IEcoServiceProvider serviceProvider) : base(serviceProvider) {
      try {
      }
      catch (Exception) {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public Parameter(IContent content) : base(content) {
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public Parameter() {
      eco_Content = new EcoOfflineValues();
    }
    #endregion

    #region MemberByIndex
    [GeneratedCode("ECO", "7.2.0.0")]
    public override void set_MemberByIndex(int index, object value) {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.2.0.0")]
    public override object get_MemberByIndex(int index) {
      return base.get_MemberByIndex(index);
    }
    #endregion

    #region CodeGen prohibited methods
    #endregion
	}
}
