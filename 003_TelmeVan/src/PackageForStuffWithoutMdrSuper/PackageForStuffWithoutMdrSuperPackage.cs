/*
 * Declares the ECO model package that owns BookMark and NorviRenStartSingleton, together with
 * empty nested classes that exist only to carry association Ids.
 */
using PackageForStuffWithoutMdrSuper;
using Eco.Handles;
using Eco.UmlRt;
using Eco.ModelLayer;
using Eco.UmlCodeAttributes;

namespace PackageForStuffWithoutMdrSuper
{  
  /// <summary>
  /// Package holder for the model classes BookMark and NorviRenStartSingleton; it is abstract and
  /// only carries attributes for the model layer.
  /// </summary>
  [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
  [UmlElement("Package", Id = "9b8193fe-8078-49d6-8669-99fddf2d2a21")]
  [UmlTaggedValue("Eco.DefaultSuperClass","")]
  [UmlTaggedValue("Eco.ModeledName","PackageForStuffWithoutMdrSuper")]
  [UmlMetaAttribute("ownedElement", typeof(BookMark))]
  [UmlMetaAttribute("ownedElement", typeof(NorviRenStartSingleton))]
  [Checksum(134810463)]
  public abstract class PackageForStuffWithoutMdrSuperPackage
  {

    /// <summary>
    /// These nested classes are never instantiated for data. Each one is an empty type whose only
    /// content is an Association UmlElement Id, so the model layer can refer to that association by
    /// type. Keep each Id unchanged when renaming a class.
    /// </summary>
    [UmlElement("Association", Id = "4a2f31d8-5394-4ae5-8d78-cbfb2aaee072")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public class AssociationEnd1AssociationEndNeighbourhood1Neighbourhood1
    {
    }

    [UmlElement("Association", Id = "abd92b27-9410-4161-97bc-a86448dc2ac9")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public class OwnedColumns1OwnedColumnsNesting1Nesting1
    {
    }

    [UmlElement("Association", Id = "c62f91aa-5cdb-4fa0-9805-56f851df131c")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public class VibeVMContentVibeVMContentNesting1Nesting
    {
    }

    [UmlElement("Association", Id = "c7918ce5-e0b6-49a1-b695-69a36760c9ca")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public class VibeVMContentVibeVMContentNeighbourhood1Neighbourhood
    {
    }

    [UmlElement("Association", Id = "de9facf6-b760-4e96-86f5-9baaf14e505c")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public class Neighbourhood1Neighbourhood1Attributes1Attributes
    {
    }

    [UmlElement("Association", Id = "fa089535-cc6b-4cdc-a451-d20264c4313d")]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("ECO", "7.2.0.0")]
    public class VibeVMContentVibeVMContentOwnedColumns1OwnedColumns
    {
    }
  }
}
