namespace Eco.Web.AspProviders
{
  /// <summary>
  /// Contains direct references to the classes, associations, interfaces and structs in the UML model - 
  /// all other generated code uses string constants when referring to things in the UML model.
  /// </summary>
  [Eco.UmlCodeAttributes.ChecksumAttribute(2052482694)]
  [Eco.UmlCodeAttributes.UmlElementAttribute("Package", Id="44D78718-A88A-4740-A79F-D718373A6C2C")]
  [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("Eco.ModeledName","EcoAspProvider")]
  [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_PersonalizationUser))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_IntPropValue))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_PersonalizationShared))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_ProfilePropValue))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(SocialLoginUser))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_BlobPropValue))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_Profile))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_User))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_PersonalizationInfo))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_XmlPropValue))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_StringPropValue))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_Role))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_RoleUser))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_Session))]
  [Eco.UmlCodeAttributes.UmlMetaAttributeAttribute("ownedElement", typeof(ASP_WebEvent))]
  public abstract class EcoAspProviderPackage
  {
    [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="1639f6bf-8579-40d3-b9ee-cf86c28a0a6a")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived","True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public class ASP_RoleRolesASP_UserUsers
    {
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="28f30a3f-fdcf-4de2-b58c-b33ce74a1c5f")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived","True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public class ASP_ProfileProfileASP_UserUser
    {
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="41fa1687-73e2-43e3-951d-f45a6392f439")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public class ASP_ProfileProfileASP_ProfilePropValueValues
    {
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="826e9abf-083d-4e4a-bfce-7dc8a3fba033")]
    [Eco.UmlCodeAttributes.UmlTaggedValueAttribute("derived","True")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public class ASP_RoleUserRoleUserASP_UserUser
    {
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="8995c862-123a-4687-ac9c-07a30b8a2bc5")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public class ASP_UserLocalUserSocialLoginUserSocialLoginUsers
    {
    }
    
    [Eco.UmlCodeAttributes.UmlElementAttribute("Association", Id="f0a81e6b-cb11-4dd0-9271-53c23d6bf1a8")]
    [System.CodeDom.Compiler.GeneratedCode("ECO", "7.2.0.0")]
    public class ASP_RoleRolesASP_RoleUserRoleUsers
    {
    }
    
  }
  
  /// <Metadata key="Eco_ECO">True</Metadata>
  public static class OclVars
  {
    /// <Metadata key="Eco_ECO">True</Metadata>
    public const string ApplicationName = "vApplicationName";
    /// <Metadata key="Eco_ECO">True</Metadata>
    public const string Email = "vEmail";
    /// <Metadata key="Eco_ECO">True</Metadata>
    public const string Limit = "vLimit";
    /// <Metadata key="Eco_ECO">True</Metadata>
    public const string Name = "vName";
  }
}
