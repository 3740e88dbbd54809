using Eco.Handles;
using Eco.ObjectRepresentation;
using Eco.ObjectImplementation;
using Eco.UmlCodeAttributes;
using Newtonsoft.Json;
using System;
using System.Linq.Expressions;
using System.CodeDom.Compiler;
using System.ComponentModel.DataAnnotations;

namespace ASPNETIdentity
{
  /// <summary>
  /// Class SysUserClaim (Id = d463013a-d624-45c4-80fd-73d63fd488fa)
  /// </summary>
  [UmlElement(Id = "d463013a-d624-45c4-80fd-73d63fd488fa")]
  public class SysUserClaim : SysSuperClass
  {

    [GeneratedCode("ECO", "7.0.0.0")]
    public SysUserClaim(IEcoServiceProvider serviceProvider) : base(serviceProvider)
    {
      try
      {
      }
      catch (Exception eInitialize)
      {
        Deinitialize(serviceProvider);
        throw;
      }
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public SysUserClaim(IContent content) : base(content)
    {
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public SysUserClaim()
    {
      eco_Content = new EcoOfflineValues();
    }

    new public struct Eco_LoopbackIndices
    {
      public const int Eco_FirstMember = 3;
      public const int ClaimType = 3;
      public const int ClaimValue = 4;
      public const int OriginalIssuer = 5;
      public const int ValueType = 6;
      public const int Issuer = 7;
      public const int SysUser = 8;
      public const int Eco_MemberCount = 9;
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public override void set_MemberByIndex(int index, object value)
    {
      base.set_MemberByIndex(index, value);
    }

    [GeneratedCode("ECO", "7.0.0.0")]
    public override object get_MemberByIndex(int index)
    {
      return base.get_MemberByIndex(index);
    }

    #region Properties

    /// <summary>
    /// Gets/Sets CLaim Type (Id = 8dbb3aee-5e29-48c2-a7e8-deb982109222)
    /// </summary>
    [UmlElement(Id = "8dbb3aee-5e29-48c2-a7e8-deb982109222", Index = 3)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string ClaimType
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(3, typeof(String));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(3, value, "ClaimType");
      }
    }

    /// <summary>
    /// Gets/Sets Claim Value (Id = a98174fb-623a-4177-9191-f06c82330fd2)
    /// </summary>
    [UmlElement(Id = "a98174fb-623a-4177-9191-f06c82330fd2", Index = 4)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string ClaimValue
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(4, typeof(String));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(4, value, "ClaimValue");
      }
    }

    /// <summary>
    /// Gets/Sets Original Issuer (Id = b040b369-b8a5-4a40-bece-f3e8b3904071)
    /// </summary>
    [UmlElement(Id = "b040b369-b8a5-4a40-bece-f3e8b3904071", Index = 5)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string OriginalIssuer
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(5, typeof(String));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(5, value, "OriginalIssuer");
      }
    }

    /// <summary>
    /// Gets/Sets Value Type (Id = c2e1a1fc-12fa-49e2-9c7d-0d96530bde2a)
    /// </summary>
    [UmlElement(Id = "c2e1a1fc-12fa-49e2-9c7d-0d96530bde2a", Index = 6)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string ValueType
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(6, typeof(String));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(6, value, "ValueType");
      }
    }

    /// <summary>
    /// Gets/Sets Issuer (Id = d2c02585-f187-40de-a32d-6682b908712d)
    /// </summary>
    [UmlElement(Id = "d2c02585-f187-40de-a32d-6682b908712d", Index = 7)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public string Issuer
    {
      get
      {
        return (string)eco_Content.get_MemberByIndex_OfflineAware(7, typeof(String));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(7, value, "Issuer");
      }
    }

    #endregion

    #region Accessing associations

    /// <summary>
    /// Gets Gets a user that this claim is associated with (Id = 12532b0d-4a51-478d-aac8-906470b9eac5)
    /// </summary>
    [UmlElement("AssociationEnd", Id = "12532b0d-4a51-478d-aac8-906470b9eac5", Index = 8)]
    [UmlMetaAttribute("multiplicity", "0..1")]
    [UmlMetaAttribute("association", typeof(ASPNETIdentityPackage.SysUserClaimSysUserClaimsSysUserSysUser), Index = 0)]
    [GeneratedCode("ECO", "7.0.0.0")]
    public SysUser SysUser
    {
      get
      {
        return (SysUser)eco_Content.get_MemberByIndex_OfflineAware(8, typeof(SysUser));
      }
      set
      {
        eco_Content.set_MemberByIndex_OfflineAware(8, value, "SysUser");
      }
    }

    #endregion

  }

}
